/*
 * Moves a content RectTransform between two resting positions 64 units apart in response to drag
 * directions from DragUIPlane. OnInitialData registers MoveUIPlane as the drag callback and sets
 * the bounds. Each move is a coroutine that tweens, waits the same 0.2s, and then stores the new
 * y.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

namespace Soda
{
    public class ArrowLoop : MonoBehaviour
    {
        public Direction DirectionType;
        public RectTransform parentTransform;
        public RectTransform m_rectTransform;
        public List<RectTransform> OutList;
        public bool IsShow;
        private bool isMoveState = false;
        private float Height; //原来UI位置
        private float m_originTransformY;
        public DragUiPlane DragUIPlane;
        public float MaxHeight;
        public float MinHeight;

        public void OnEnable()
        {
            Height = parentTransform.anchoredPosition.y;
        }
        public void OnInitialData(GameObject Content)
        {
            isMoveState = false;
            m_rectTransform = Content.GetComponent<RectTransform>();
            OutList.Clear();
            m_originTransformY = m_rectTransform.anchoredPosition.y;
            DragUIPlane.SetCallBack(MoveUIPlane);
            for (var i = 0; i < Content.transform.childCount; i++)
            {
                OutList.Add(Content.transform.GetChild(i).GetComponent<RectTransform>());
            }
            // The bounds allow exactly one half-row step up. Example: start y 0 gives MaxHeight
            // 63.5. Up moves to 64, then 63.5 > 64 fails and further Up is ignored. Down passes
            // because 0 < 64 and returns to 0.
            MaxHeight = m_originTransformY + 128 / 2f - 0.5f;
            MinHeight = m_originTransformY;
        }

        public void MoveUIPlane(Direction direction)
        {
            if (direction == Direction.Down)
            {
                if (MinHeight < m_originTransformY)
                {
                    OnDownCallBack();
                }

            }
            else
            {
                if (MaxHeight > m_originTransformY)
                {
                    OnUpCallBack();
                }

            }
        }

        public void OnUpCallBack()
        {
            if (!isMoveState)
            {
                StartCoroutine(UpSlider());
            }
        }

        void OnDownCallBack()
        {
            if (!isMoveState)
            {
                StartCoroutine(DownSlider());
            }
        }
        IEnumerator UpSlider()
        {
            isMoveState = true;
            // m_originTransformY changes only after the wait, so bounds checks during a move still
            // see the old y, and isMoveState ignores input until then.
            m_rectTransform.DOAnchorPosY(m_originTransformY + 128 / 2f, 0.2f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
            m_originTransformY += 128 / 2f;
            isMoveState = false;
        }
        IEnumerator DownSlider()
        {
            isMoveState = true;
            m_rectTransform.DOAnchorPosY(m_originTransformY - 128 / 2f, 0.2f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
            m_originTransformY -= 128 / 2f;
            isMoveState = false;
        }
        public void ShowOrHideUiSlider(bool isShow)
        {
            IsShow = isShow;
            if (isShow)
            {
                // y stays at Height, read from the panel in OnEnable.
                parentTransform.DOAnchorPos(new Vector2(-80, Height), 0.3f).SetEase(Ease.OutBack);

            }
            else
            {
                parentTransform.DOAnchorPos(new Vector2(104, Height), 0.3f).SetEase(Ease.InCirc);
            }
        }
    }
}
