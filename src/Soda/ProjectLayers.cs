  /*
   * Layer indices used by the project; 0, 1, 2, 4 and 5 match Unity's built-in layers, and 8 to 11
   * are user layers.
   */
  using UnityEngine;

namespace Soda
{
	public class ProjectLayers
	{
		/// <summary>
		/// 默认层。按照职责分的话瓶子水机台静态层。一直被动输出。
		/// </summary>
		public const int Default = 0;
		/// <summary>
		/// UI层。按照职责分的话UI。一直被动输出。
		/// </summary>
		public const int UI = 5;

		public const int TransparentFX = 1;
		/// <summary>
		/// 单纯的水波层，一直被动输出。
		/// </summary>
		public const int Water = 4;
		public const int IgnoreRaycast = 2;
		public const int UIDragObject = 10;
		public const int DragObject = 9;
		public const int EventTrigger = 8;
		public const int DynamicWaterPlaneCollider = 11;

     

	}

}
