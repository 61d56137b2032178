using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the juice line of the main scene: SodaMainManager with the squeeze, can and pour stages.
    /// </summary>
    public static class JuiceLineScene
    {
        public static SodaMainManager Build(Transform root)
        {
            return null;
        }
    }
}
