using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the factory part of the main scene: the game manager, the stations, the pot and the
    /// camera controller.
    /// </summary>
    public static class FactoryScene
    {
        public static SodaFactoryGameManager Build(Transform root)
        {
            return null;
        }
    }
}
