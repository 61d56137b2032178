/*
 * Turns vertical swipes into separate Up or Down callbacks. A mostly vertical drag is armed when
 * it begins. Each drag step larger than 10 units calls the callback in that direction, then a 0.31
 * s coroutine blocks further callbacks. The same direction cannot fire twice in one drag; the end
 * of the drag resets this.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
namespace Soda
{
    /// <summary>
    /// UIPlane 上滑下滑 包括调整杯子跟滑动条的滑动
    /// </summary>
    public class DragUiPlane : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public float DefaultY;
        public bool IsCanScroll;
        public UnityEngine.Events.UnityAction<Direction> OnEndDragCallBack;
        bool IsSliderStage;
        Direction MoveDirections;
        public void SetCallBack(UnityAction<Direction> callBack)
        {
            OnEndDragCallBack = callBack;
        }
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Only drags whose first vertical delta is larger than the horizontal one are tracked;
            // for others IsCanScroll stays false and they are ignored.
            if (Mathf.Abs(eventData.delta.y) > Mathf.Abs(eventData.delta.x))
            {
                IsCanScroll = true;
                DefaultY = eventData.position.y;
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (IsCanScroll)
            {
                if (!IsSliderStage)
                {
                    // DefaultY is updated on every event, so the 10-unit threshold applies to a
                    // single step: y 300 to 315 fires Up, while 300 to 308 does not.
                    if (eventData.position.y - DefaultY > 10 && MoveDirections != Direction.Up)
                    {
                        IsSliderStage = true;
                        MoveDirections = Direction.Up;
                        // The callback is invoked without a null check, so SetCallBack must be
                        // called before any drag.
                        OnEndDragCallBack(Direction.Up);
                        StartCoroutine(WaitToEndSlider());
                    }
                    else if (eventData.position.y - DefaultY < -10 && MoveDirections != Direction.Down)
                    {
                        IsSliderStage = true;
                        MoveDirections = Direction.Down;
                        OnEndDragCallBack(Direction.Down);
                        StartCoroutine(WaitToEndSlider());
                    }
                }
                DefaultY = eventData.position.y;
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (IsCanScroll)
            {
                MoveDirections = Direction.None;
                IsCanScroll = false;
            }
        }

        public void Update()
        {

        }
        IEnumerator WaitToEndSlider()
        {
            yield return new WaitForSeconds(0.31f);
            IsSliderStage = false;
        }
    }
}
