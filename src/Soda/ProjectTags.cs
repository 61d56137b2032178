  /*
   * Maps the pot tag onto Unity's built-in "Respawn" tag.
   */
  using UnityEngine;

namespace Soda
{
	public class ProjectTags
	{
		public const string Pot = "Respawn";
	}

}
