// Stand-in for Unity's UI Graphic (no Unity on this machine): the base of the UI elements that
// EventSystem.RaycastAll finds under a screen point. Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        /// <summary>Whether pointer raycasts can hit this element.</summary>
        public bool raycastTarget = true;

        /// <summary>The element's RectTransform; a plain Transform is turned into one, as Unity requires one here.</summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }
    }
}
