using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the checkout of the main scene: Qiqi's cart, the customers, the soda box and the register.
    /// </summary>
    public static class CheckoutScene
    {
        public static void Build(Transform root, SodaFactoryGameManager game)
        {
        }
    }
}
