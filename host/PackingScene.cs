using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the cap, label and packing stages of the juice line.
    /// </summary>
    public static class PackingScene
    {
    }
}
