  /*
   * Serializable pairing of a Machine value with its SodaFactoryPotPath.
   */
  using UnityEngine;

namespace Soda
{
	[System.Serializable]
	public class PotPathData
	{
		/// <summary>
		/// 制作机台类型
		/// </summary>
		public Machine MachinePathType;
		/// <summary>
		/// 机台制作路线
		/// </summary>
		public SodaFactoryPotPath Path;
	

	}

}
