/*
 * Exposes a SimpleTimer through Core, which only this class can set.
 */
using UnityEngine;

namespace Talmenix.Uno
{
    public class SimpleTimerMono : MonoBehaviour
    {

        public SimpleTimer Core { get; private set; }

    }
}
