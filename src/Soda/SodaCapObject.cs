using UnityEngine;

namespace Soda
{
    /// <summary>
    /// A cap prefab: the cap stage spawns it onto the bottle and the checkout spawns the same
    /// prefab onto the sold bottle, both picking it by CapType.
    /// </summary>
    public class SodaCapObject : MonoBehaviour
    {
        /// <summary>
        /// Which cap this prefab is; set on the prefab.
        /// </summary>
        public SodaBottleHatType CapType;
    }
}
