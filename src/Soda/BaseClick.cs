/*
 * Gives a pressed object a squash-and-release scale animation and then fires a callback. A pointer
 * press shrinks the transform to 0.85 over 0.3 s, restores it to 1 over 0.2 s, and only then
 * invokes m_beginCallBack. The drag and release handlers are empty virtual hooks that subclasses
 * override.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Soda
{
    public class BaseClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
    {

        public UnityAction m_beginCallBack;
        public UnityAction m_endCakkBack;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void ClickScale()
        {
            // The second tween starts from the first one's completion, so the begin callback fires
            // about 0.5 s after the press and is skipped when nothing is assigned.
            transform.DOScale(0.85f, 0.3f).OnComplete(
                () =>
                {
                    transform.DOScale(1f, 0.2f).OnComplete(() =>
                    {
                        if (m_beginCallBack != null)
                        {
                            m_beginCallBack();
                        }
                    });
                });
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            ClickScale();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
