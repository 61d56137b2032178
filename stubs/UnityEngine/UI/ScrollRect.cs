// Stand-in for Unity's UI ScrollRect (no Unity on this machine): the game only keeps a reference to
// one and scrolls its lists itself (DragLoopSlider, DragSlider), so no member is used.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
    }
}
