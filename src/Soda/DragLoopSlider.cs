/*
 * Scrolls two stacked RectTransforms vertically with the pointer and wraps either one to the other
 * end when it passes ±640, so the pair scrolls as an endless loop. SetCallBack assigns both and
 * places them 640 apart. OnBeginDrag accepts only mostly vertical drags and records the start
 * cursor and both start positions. OnDrag moves both by the cursor's total offset, then Judge
 * wraps.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Soda
{
    /// <summary>
    /// 滑动物体接口  全局唯一、、Script only one
    /// </summary>
    public class DragLoopSlider : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform Content;
        public RectTransform Content1;
        [SerializeField]
        private RectTransform m_Viewport;
        public float m_ScrollSensitivity = 1f;
        private Vector2 m_PointerStartLocalCursor = Vector2.zero;
        private Vector2 m_ContentStartPosition = Vector2.zero;
        private Vector2 m_ContentStartPosition1 = Vector3.zero;
        private RectTransform m_ViewRect;
        private bool IsClickSlider;

        public void SetCallBack(RectTransform Content, RectTransform Content1)
        {
            this.Content = Content;
            this.Content1 = Content1;
            // Content1 sits exactly 640 below Content, one loop step, which matches the ±640
            // bounds in Judge.
            Content.anchoredPosition = new Vector2(-235.1f, 0f);
            Content1.anchoredPosition = new Vector2(-235.1f, -640f);
        }
        /// <summary>
        /// Resolves the view rect once and caches it: the serialized viewport if set, otherwise
        /// this object's own RectTransform.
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
            // A drag starts only when vertical movement is more than 2.5 times horizontal. With dx
            // 4 and dy 12, 10 < 12 and the drag starts. With dx 5 and dy 12, 12.5 is not less than
            // 12, so later OnDrag calls do nothing.
            if (Mathf.Abs(eventData.delta.x * 2.5f) < Mathf.Abs(eventData.delta.y))
            {
                IsClickSlider = true;
                m_PointerStartLocalCursor = Vector3.zero;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
                m_ContentStartPosition = Content.anchoredPosition;
                m_ContentStartPosition1 = Content1.anchoredPosition;
            }
            else
            {
                return;
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (!IsClickSlider)
            {
                return;
            }
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
                return;

            // The offset is measured from the drag start, not the last event, so both panels keep
            // their starting gap. CalculateOffset returns zero, so the offset adds nothing.
            var pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;
            Vector2 position1 = m_ContentStartPosition1 + pointerDelta;
            Vector2 offset = CalculateOffset(position - Content.anchoredPosition);
            position += offset;
            position1 += offset;
            SetContentAnchoredPosition(position, position1, pointerDelta.y);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (!IsClickSlider)
            {
                return;
            }
            IsClickSlider = false;
        }
        /// <summary>
        /// 内容位置调整
        /// </summary>
        /// <param name="position"></param>
        protected virtual void SetContentAnchoredPosition(Vector2 position, Vector2 position1, float deltaY)
        {
            // Only y follows the pointer and x keeps its current value. When Content would not
            // move, nothing is written and Judge is skipped.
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
            // Example: Content at y 650 becomes -640 + 10 = -630 and re-enters from the bottom; y
            // -650 becomes 640 - 10 = 630. Only the first matching case runs per call, and every
            // wrapped panel gets x -235.1.
            if (Content.anchoredPosition.y > 640)
            {
                Content.anchoredPosition = new Vector2(-235.1f, -640f + (Content.anchoredPosition.y - 640));
            }
            else if (Content1.anchoredPosition.y > 640)
            {
               Content1.anchoredPosition = new Vector2(-235.1f, -640f + (Content1.anchoredPosition.y - 640));
            }
            else if (Content.anchoredPosition.y < -640)
            {
                 Content.anchoredPosition = new Vector2(-235.1f, 640f + (Content.anchoredPosition.y + 640));
            }
            else if (Content1.anchoredPosition.y < -640)
            {
                 Content1.anchoredPosition = new Vector2(-235.1f, 640f + (Content1.anchoredPosition.y + 640));
            }
        }
        private Vector2 CalculateOffset(Vector2 delta)
        {
            return Vector2.zero;
        }
    }
}
