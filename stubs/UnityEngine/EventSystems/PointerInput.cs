// Stand-in for the pointer part of Unity's input module (no Unity on this machine): a host or a
// test presses, moves and releases one pointer (a finger) at screen points, and the events reach
// the objects under it through ExecuteEvents as the module would send them. The finger also moves
// and holds the mouse, as a touch does on a phone. Run frames between the calls as real input
// would. While no event system is enabled, no event is sent and a press in progress is dropped.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>Presses at position: pointer down on the top object under it (or its nearest handling parent).</summary>
        public static PointerEventData Down(Vector2 position)
        {
            Input.SetMouse(position, true);
            EventSystem system = EventSystem.current;
            PointerEventData data = new PointerEventData(system) { position = position, pressPosition = position };
            if (system == null) return data;
            data.pointerCurrentRaycast = TopHit(system, data);
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            data.eligibleForClick = true;
            GameObject over = data.pointerCurrentRaycast.gameObject;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = pressed != null ? pressed : ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            return data;
        }

        /// <summary>
        /// Moves the pressed pointer to position (delta is the step). Once it is pixelDragThreshold
        /// from where it went down the drag begins; from then each move sends drag, and a pressed
        /// object that is not the dragged one gets pointer up and no click.
        /// </summary>
        public static void Move(PointerEventData data, Vector2 position)
        {
            Input.SetMouse(position, true);
            EventSystem system = EventSystem.current;
            if (system == null)
            {
                Drop(data);
                return;
            }
            data.delta = position - data.position;
            data.position = position;
            data.pointerCurrentRaycast = TopHit(system, data);
            if (data.pointerDrag == null || data.delta == Vector2.zero) return;
            float threshold = system.pixelDragThreshold;
            if (!data.dragging && (data.position - data.pressPosition).sqrMagnitude >= threshold * threshold)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (!data.dragging) return;
            if (data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        /// <summary>
        /// Releases the pointer where it is: pointer up on the pressed object, a click when it is
        /// still the click handler under the pointer, and end drag when a drag began.
        /// </summary>
        public static void Up(PointerEventData data)
        {
            Input.SetMouse(data.position, false);
            EventSystem system = EventSystem.current;
            if (system == null)
            {
                Drop(data);
                return;
            }
            data.delta = Vector2.zero;
            data.pointerCurrentRaycast = TopHit(system, data);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(data.pointerCurrentRaycast.gameObject);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            if (data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            Drop(data);
        }

        /// <summary>Down then Up at position, within one frame.</summary>
        public static PointerEventData Tap(Vector2 position)
        {
            PointerEventData data = Down(position);
            Up(data);
            return data;
        }

        private static RaycastResult TopHit(EventSystem system, PointerEventData data)
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            system.RaycastAll(data, hits);
            return hits.Count > 0 ? hits[0] : default(RaycastResult);
        }

        private static void Drop(PointerEventData data)
        {
            data.pointerPress = null;
            data.pointerDrag = null;
            data.dragging = false;
            data.eligibleForClick = false;
        }
    }
}
