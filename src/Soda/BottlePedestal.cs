/*
 * Holds one light effect object set in the inspector and has no behavior of its own.
 */
using UnityEngine;

namespace Soda
{
    public class BottlePedestal : MonoBehaviour
    {
        public GameObject lightEffect;
    }
}
