/*
 * Moves two RectTransforms vertically with the pointer and wraps one to the other end when its y
 * leaves ±250, so the pair scrolls in a loop. Every drag is accepted whatever its direction.
 * OnBeginDrag records the start cursor and both start positions. OnDrag places both at their start
 * plus the cursor's total offset, then Judge wraps at most one of them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Soda
{
    /// <summary>
    /// 滑动物体接口
    /// </summary>
    public class DragSlider : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public RectTransform Content;
        public RectTransform Content1;
        [SerializeField]
        private RectTransform m_Viewport;
        public enum MovementType
        {
            Unrestricted, // Unrestricted movement -- can scroll forever
            Elastic,      // Restricted but flexible -- can go past the edges, but springs back in place
            Clamped,      // Restricted movement where it's not possible to go past the edges
        }
        public float m_ScrollSensitivity = 1f;
        private Vector2 m_PointerStartLocalCursor = Vector2.zero;
        private Vector2 m_ContentStartPosition = Vector2.zero;
        private Vector2 m_ContentStartPosition1 = Vector3.zero;
        private Bounds m_ContentBounds;
        private Bounds m_ViewBounds;
        private RectTransform m_ViewRect;
        public MovementType type=MovementType.Unrestricted;
        [SerializeField]
        private bool m_Horizontal = true;
        [SerializeField]
        private bool m_Vertical = true;

        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        /// <summary>
        /// Resolved once and cached: the serialized viewport when assigned, otherwise this object's
        /// own RectTransform.
        /// </summary>
        protected RectTransform viewRect
        {
            get
            {
                if (m_ViewRect == null)
                {
                    m_ViewRect = m_Viewport;
                }
                if (m_ViewRect == null)
                {
                    m_ViewRect = (RectTransform)transform;
                }
                return m_ViewRect;
            }
        }
        public void OnBeginDrag(PointerEventData eventData)
        {
            // The start cursor and both start positions are taken together, so OnDrag can add one
            // total offset to both and keep their gap.
            m_PointerStartLocalCursor = Vector3.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = Content.anchoredPosition;
            m_ContentStartPosition1 = Content1.anchoredPosition;
        }
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 localCursor;
            // If the point cannot be mapped into the view rect, the event is dropped and the
            // content stays where it is.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
                return;

            var pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;
            Vector2 position1 = m_ContentStartPosition1 + pointerDelta;
            // CalculateOffset returns zero, so adding the offset leaves both positions as computed
            // from the pointer.
            Vector2 offset = CalculateOffset(position - Content.anchoredPosition);
            position += offset;
            position1 += offset;
            SetContentAnchoredPosition(position, position1, pointerDelta.y);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            
        }
        public void OnScroll(PointerEventData eventData)
        {

        }
        /// <summary>
        /// 内容位置调整
        /// </summary>
        /// <param name="position"></param>
        protected virtual void SetContentAnchoredPosition(Vector2 position, Vector2 position1, float deltaY)
        {
            // Horizontal drag is discarded by keeping the current x. Positions are written and
            // Judge runs only when Content's position actually changes.
            position.x = Content.anchoredPosition.x;
            position1.x = Content1.anchoredPosition.x;
            if (position != Content.anchoredPosition)
            {
                Content.anchoredPosition = position;
                Content1.anchoredPosition = position1;
                Judge(deltaY);
            }
        }

        public void Judge(float delta)
        {
            // Example: Content at 260 jumps to -250 + 10 = -240, and at -260 to 250 - 10 = 240.
            // Only the first matching case runs, and a wrapped panel's x is set to 0.
            if (Content.anchoredPosition.y > 250f)
            {
                Content.anchoredPosition =new  Vector2(0, -250f + (Content.anchoredPosition.y - 250));
            }
            else if (Content1.anchoredPosition.y > 250f)
            {
                Content1.anchoredPosition = new Vector2(0, -250f + (Content1.anchoredPosition.y - 250));
            }
            else if (Content.anchoredPosition.y < -250f)
            {
                 Content.anchoredPosition =new  Vector2(0, 250f + (Content.anchoredPosition.y + 250));
            }
            else if (Content1.anchoredPosition.y < -250f)
            {
                Content1.anchoredPosition = new Vector2(0, 250f + (Content1.anchoredPosition.y + 250));
            }
        }
        private Vector2 CalculateOffset(Vector2 delta)
        {
            return Vector2.zero;
        }
    }
}
