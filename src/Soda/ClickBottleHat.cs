/*
 * Empty component with no startup or per-frame behaviour.
 */
using UnityEngine;

namespace Soda
{
    public class ClickBottleHat : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
