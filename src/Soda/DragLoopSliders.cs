/*
 * Scrolls two stacked RectTransforms vertically with the pointer and wraps one to the other end
 * when it leaves the range -998 to 1570, giving an endless loop, and also measures drag speed.
 * SetCallBack places the panels. OnBeginDrag accepts mostly vertical drags and stamps the time.
 * OnDrag moves both panels by the cursor's total offset, records speed, then Judge wraps.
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
    public class DragLoopSliders : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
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
        private float Speed;
        private float LastTime;
        private bool IsCanDamp;

        public void SetCallBack(RectTransform Content, RectTransform Content1)
        {
            this.Content = Content;
            this.Content1 = Content1;
            // Content starts at 288 and Content1 at -998, which is the lower bound of the range in
            // Judge.
            Content.anchoredPosition = new Vector2(-235.1f, 288f);
            Content1.anchoredPosition = new Vector2(-235.1f, -998f);
        }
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
            // Only a drag whose vertical delta is more than 2.5 times its horizontal one starts
            // scrolling. LastTime is set here so the first speed sample is measured from the drag
            // start.
            if (Mathf.Abs(eventData.delta.x * 2.5f) < Mathf.Abs(eventData.delta.y))
            {
                IsClickSlider = true;
                m_PointerStartLocalCursor = Vector3.zero;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
                m_ContentStartPosition = Content.anchoredPosition;
                m_ContentStartPosition1 = Content1.anchoredPosition;
                LastTime = Time.time;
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

            // Positions are the start positions plus the cursor's total offset since OnBeginDrag,
            // so the panels keep their gap; CalculateOffset returns zero.
            var pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;
            Vector2 position1 = m_ContentStartPosition1 + pointerDelta;
            Vector2 offset = CalculateOffset(position - Content.anchoredPosition);
            position += offset;
            position1 += offset;
            SetContentAnchoredPosition(position, position1, pointerDelta.y);
            // Speed is this event's y delta divided by the time since the previous drag event; 20
            // units after 0.05 s gives 400.
            Speed=eventData.delta.y/(Time.time-LastTime);
            LastTime=Time.time;
        }
        /// <summary>
        /// Sets IsCanDamp only while a vertical drag is active; otherwise the call has no effect.
        /// </summary>
        public void DownAndUpSlider()
        {
            if (!IsClickSlider)
            {
                return;
            }
            IsCanDamp = true;
        }
        public void DescreaseSpeed()
        {
            if (IsCanDamp)
            {

            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            // The drag flag is cleared on every end drag, accepted or not; Speed and IsCanDamp
            // keep their values.
            IsClickSlider = false;
        }
        /// <summary>
        /// 内容位置调整
        /// </summary>
        /// <param name="position"></param>
        protected virtual void SetContentAnchoredPosition(Vector2 position, Vector2 position1, float deltaY)
        {
            // x keeps its current value, so only vertical motion applies. When Content would not
            // move, nothing changes and Judge is skipped.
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
            // Example: Content at 1580 moves to -998 + 10 = -988, and at -1008 it moves to 1570 -
            // 10 = 1560. Only the first match runs per call, and x is reset to -235.1.
            if (Content.anchoredPosition.y > 1570)
            {
                Content.anchoredPosition = new Vector2(-235.1f, -998f + (Content.anchoredPosition.y - 1570));
            }
            else if (Content1.anchoredPosition.y > 1570)
            {
                Content1.anchoredPosition = new Vector2(-235.1f, -998f + (Content1.anchoredPosition.y - 1570));
            }
            else if (Content.anchoredPosition.y < -998)
            {
                Content.anchoredPosition = new Vector2(-235.1f, 1570f + (Content.anchoredPosition.y + 998));
            }
            else if (Content1.anchoredPosition.y < -998)
            {
                Content1.anchoredPosition = new Vector2(-235.1f, 1570f + (Content1.anchoredPosition.y + 998));
            }
        }
        private Vector2 CalculateOffset(Vector2 delta)
        {
            return Vector2.zero;
        }
    }
}
