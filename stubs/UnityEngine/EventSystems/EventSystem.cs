// Stand-in for Unity's EventSystem (no Unity on this machine): the enabled event system, and what
// lies under a screen point. UI is a screen-space overlay: a RectTransform's world x/y are screen
// pixels and its rect (sizeDelta around the pivot, scaled) is what a pointer hits. 3D objects are
// hit through the main camera, as a physics raycaster on it would.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> _enabled = new List<EventSystem>();

        /// <summary>Pixels a pressed pointer must move before a drag begins.</summary>
        public int pixelDragThreshold = 10;

        /// <summary>The first enabled event system on an active object, or null (input is then ignored).</summary>
        public static EventSystem current
        {
            get
            {
                _enabled.RemoveAll(s => s == null);
                return _enabled.Count > 0 ? _enabled[0] : null;
            }
        }

        private void OnEnable()
        {
            _enabled.Add(this);
        }

        private void OnDisable()
        {
            _enabled.Remove(this);
        }

        /// <summary>
        /// Fills raycastResults with what is under eventData.position: the raycast-target UI
        /// graphics, topmost (last drawn) first, then the colliders on the main camera's ray,
        /// nearest first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<Graphic> graphics = new List<Graphic>();
            foreach (Graphic graphic in FindObjectsOfType<Graphic>())
            {
                if (!graphic.isActiveAndEnabled || !graphic.raycastTarget) continue;
                RectTransform rect = graphic.rectTransform;
                Vector2 local;
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, null, out local) && rect.rect.Contains(local))
                {
                    graphics.Add(graphic);
                }
            }
            graphics.Sort((a, b) => CompareDrawOrder(b.transform, a.transform));
            foreach (Graphic graphic in graphics)
            {
                raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
            Camera camera = Camera.main;
            if (camera == null) return;
            foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(eventData.position)))
            {
                raycastResults.Add(new RaycastResult { gameObject = hit.collider.gameObject, distance = hit.distance, _eventCamera = camera });
            }
        }

        // Draw order: roots in creation order, a parent before its children, siblings in order.
        private static int CompareDrawOrder(Transform a, Transform b)
        {
            List<int> pa = DrawPath(a), pb = DrawPath(b);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
            {
                if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
            }
            return pa.Count.CompareTo(pb.Count);
        }

        private static List<int> DrawPath(Transform t)
        {
            List<int> path = new List<int>();
            for (; t.parent != null; t = t.parent) path.Insert(0, t.parent.Children.IndexOf(t));
            path.Insert(0, GameObject.All.IndexOf(t.gameObject));
            return path;
        }
    }
}
