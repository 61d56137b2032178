using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the filtration and cool-and-press stations of the factory.
    /// </summary>
    public static class FactoryStations
    {
    }
}
