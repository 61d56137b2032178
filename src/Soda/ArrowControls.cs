/*
 * Scrolls a strip of four visible cards by 128 units per step, pulling a hidden card from a pool
 * of six to fill the gap and sending the card that leaves back to the pool. Awake records the
 * content's starting y. OnInitialData splits Content's children into the two lists. Update scrolls
 * down on its own while the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace Soda
{

    public class ArrowControls : MonoBehaviour
    {
        public float AutoMoveTime;
        public float m_originTransformY;
        public float DefaultY;
        public RectTransform parentTransform;
        public RectTransform m_rectTransform;
        public List<RectTransform> OutList;
        public List<RectTransform> InnerList;
        public Button m_upArrow;
        public Button m_downArrow;
        private bool isMoveState = false;
        public bool IsShow;

        public void OnEnable()
        {
            m_upArrow.enabled = true;
        }

        public void Awake()
        {
            // DefaultY keeps this starting y so each OnInitialData puts the content back there.
            m_originTransformY = m_rectTransform.anchoredPosition.y;
            DefaultY = m_originTransformY;
        }

        /// <summary>
        /// Needs Content to have at least ten children: 0-3 are visible, 4-9 form the pool. Both
        /// lists are rebuilt, so calling this again starts afresh.
        /// </summary>
        public void OnInitialData(GameObject Content)
        {
            isMoveState = false;
            m_rectTransform = Content.GetComponent<RectTransform>();
            InnerList.Clear();
            OutList.Clear();
            m_originTransformY = DefaultY;
            for (int i = 0; i < 4; i++)
            {
                InnerList.Add(Content.transform.GetChild(i).GetComponent<RectTransform>());
            }
            for (int i = 4; i < 10; i++)
            {
                OutList.Add(Content.transform.GetChild(i).GetComponent<RectTransform>());
            }
        }
        //向上滑动
        public void OnUpCallBack()
        {
            if (!isMoveState)
            {
                isMoveState = true;
                var element = OutList[0];
                element.gameObject.SetActive(true);
                // The pooled card is shown and placed one step below the lowest visible card
                // before the tween starts, so it scrolls into view.
                element.anchoredPosition = InnerList[3].anchoredPosition - new Vector2(0, 128);
                OutList.RemoveAt(0);
                // Tweens a full card, as m_originTransformY advances by 128.
                m_rectTransform.DOAnchorPosY(m_originTransformY + 128, 0.2f).OnComplete(delegate
                {
                    // The lists change only when the tween ends: the top card is hidden and sent
                    // to the end of the pool, and the new card becomes the last visible one, so
                    // the lists hold four and six again.
                    isMoveState = false;
                    InnerList[0].gameObject.SetActive(false);
                    OutList.Add(InnerList[0]);
                    InnerList.RemoveAt(0);
                    InnerList.Add(element);
                    m_originTransformY += 128;
                });
            }
        }
        //向下滑动
        public void OnDownCallBack()
        {
            if (!isMoveState)
            {
                isMoveState = true;
                var element = OutList[OutList.Count - 1];
                element.gameObject.SetActive(true);
                element.anchoredPosition = InnerList[0].anchoredPosition + new Vector2(0, 128);
                OutList.RemoveAt(OutList.Count - 1);
                m_rectTransform.DOAnchorPosY(m_originTransformY - 128, 0.2f).OnComplete(delegate
                {
                    // The bottom visible card returns to the front of the pool, and the new card
                    // becomes the first visible one.
                    isMoveState = false;
                    InnerList[3].gameObject.SetActive(false);
                    OutList.Insert(0, InnerList[3]);
                    InnerList.RemoveAt(3);
                    InnerList.Insert(0, element);
                    m_originTransformY -= 128;
                });
            }
        }
        public void OnSlideNextNode()
        {
        }
        public void Update()
        {
            // While hidden or mid-move the countdown is held at 5.0, so an automatic move needs
            // five idle seconds on screen.
            if (!IsShow)
            {
                AutoMoveTime = 5.0f;
                return;
            }
            if (isMoveState)
            {
                AutoMoveTime = 5.0f;
            }
            else
            {
                AutoMoveTime -= Time.deltaTime;
                if (AutoMoveTime < 0)
                {
                    OnDownCallBack();
                    // On the next frame isMoveState resets this to 5.0. Automatic moves therefore
                    // come about every 5.2s: 0.2s of tween plus 5.0s idle.
                    AutoMoveTime = 5.2f;
                }
            }
        }

        public void ShowOrHideUiSlider(bool isShow)
        {
            IsShow = isShow;
            if (isShow)
            {
                // Y is always 0 here; only x changes, -80 when shown and 104 when hidden.
                parentTransform.DOAnchorPos(new Vector2(-80, 0), 0.3f).SetEase(Ease.OutBack);
            }
            else
            {
                parentTransform.DOAnchorPos(new Vector2(104, 0), 0.3f).SetEase(Ease.InCirc);
            }
        }
    }
}
