/*
 * Loads a scene by passing the name of a ProjectScene enum value to UnoSceneLoader.
 */
using UnityEngine;
using Talmenix.Uno;
using Talmenix.ScriptablesNS;

namespace Soda
{
	public class LoadingScene : MonoBehaviour
	{
		public static void Load(ProjectScene sceneName)
		{
			UnoSceneLoader.LoadScene(sceneName.ToString());
		}
	}
}
