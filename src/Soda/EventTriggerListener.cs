/*
 * Lets code subscribe to a GameObject's pointer and drag events by setting delegate fields instead
 * of writing a handler class. Unity's EventSystem calls the interface methods on this component.
 * Each method forwards to its delegate, if set, with the GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
    /// <summary>
    /// Turns the pointer and drag events a GameObject receives into plain callbacks. Get adds the
    /// component on first use; each callback is called only when set.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Click, down and up pass only the GameObject and drop the event data. The three drag
        /// callbacks also receive the PointerEventData.
        /// </summary>
        public Action<GameObject> onClick;
        public Action<GameObject> onDown;
        public Action<GameObject> onUp;
        /// <summary>
        /// The component implements all three drag interfaces, so the EventSystem picks this object
        /// as the drag target even when no drag callback is set. A drag on it then no longer
        /// reaches a parent handler such as a ScrollRect.
        /// </summary>
        public Action<GameObject, PointerEventData> onBeginDrag;
        public Action<GameObject, PointerEventData> onDrag;
        public Action<GameObject, PointerEventData> onEndDrag;

        /// <summary>
        /// The listener on go, added if go has none yet.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            // Repeated calls return the one component on go. Assigning a callback with = replaces
            // whatever an earlier caller set.
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(gameObject);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
            {
                onDown(gameObject);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
            {
                onUp(gameObject);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (onBeginDrag != null)
            {
                onBeginDrag(gameObject, eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null)
            {
                onDrag(gameObject, eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (onEndDrag != null)
            {
                onEndDrag(gameObject, eventData);
            }
        }
    }
}
