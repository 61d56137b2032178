// Small stand-in replacement for the DOTween library (the real one is a Unity plug-in not served
// here): the path component of the editor add-on. Its path is scene data, which is not written, so
// the component carries nothing; the game only holds and destroys it.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A path set up in the editor on an object (type only: no scene data exists here).</summary>
    public class DOTweenPath : MonoBehaviour
    {
    }
}
