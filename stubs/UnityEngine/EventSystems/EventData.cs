// Stand-in for Unity's BaseEventData, PointerEventData and RaycastResult (no Unity on this machine):
// what a pointer event carries to its handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position in pixels (origin bottom left).</summary>
        public Vector2 position;

        /// <summary>Movement since the previous pointer update.</summary>
        public Vector2 delta;

        /// <summary>Where the pointer went down.</summary>
        public Vector2 pressPosition;

        /// <summary>The object that took the pointer down (receives up and click).</summary>
        public GameObject pointerPress;

        /// <summary>The object that receives the drag events of this press.</summary>
        public GameObject pointerDrag;

        /// <summary>Whether a drag has begun.</summary>
        public bool dragging;

        /// <summary>Whether releasing on pointerPress counts as a click.</summary>
        public bool eligibleForClick;

        /// <summary>The top hit under the pointer now.</summary>
        public RaycastResult pointerCurrentRaycast;

        /// <summary>The top hit when the pointer went down.</summary>
        public RaycastResult pointerPressRaycast;

        /// <summary>The camera of the press hit: none for the overlay UI, the main camera for a 3D object.</summary>
        public Camera pressEventCamera
        {
            get { return pointerPressRaycast._eventCamera; }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;

        /// <summary>Distance from the camera (0 for the overlay UI).</summary>
        public float distance;

        internal Camera _eventCamera;
    }
}
