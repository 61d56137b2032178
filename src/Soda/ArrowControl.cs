/*
 * Scrolls a column of 128-unit rows by tweening a content RectTransform while moving rows from one
 * end of OutList to the other, so the column never runs out. MoveUIPlane turns a direction into a
 * three-row UpSlider or DownSlider step. isMoveState stops a new step from starting while one is
 * still running. OnInitialData collects the rows and can play an intro that scrolls five rows up
 * and back with input off.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

namespace Soda
{
    public class ArrowControl : MonoBehaviour
    {
        public Direction DirectionType;

        public float AutoMoveTime;
        public float UnOperatorTime;
        public float m_originTransformY;
        public float DefaultY;
        public RectTransform parentTransform;
        public RectTransform m_rectTransform;
        public List<RectTransform> OutList;
        public List<RectTransform> InnerList;
        public ScrollRect ScrollRectContent;
        public bool IsShow;
        public DragUiPlane DragUIPlane;
        private bool isMoveState = false;
        private float Height;
        /// <summary>
        /// Records the panel's current y so the show and hide tweens keep it and move only along x.
        /// </summary>
        public void OnEnable()
        {
            Height = parentTransform.anchoredPosition.y;
        }

        public void Awake()
        {
        }

        /// <summary>
        /// Resets the tracked y to DefaultY and refills OutList with every child of Content in
        /// sibling order, top row first as the recycling steps expect.
        /// </summary>
        public void OnInitialData(GameObject Content)
        {
            AutoMoveTime = 5.2f; 
            UnOperatorTime = 6;
            isMoveState = false;
            m_rectTransform = Content.GetComponent<RectTransform>();
            InnerList.Clear();
            OutList.Clear();
            m_originTransformY = DefaultY;
            for (var i = 0; i < Content.transform.childCount; i++)
            {
                OutList.Add(Content.transform.GetChild(i).GetComponent<RectTransform>());
            }
            // The intro runs when MixStageManager is not active and enabled, or when it is and
            // UnScroll is false; only an enabled manager with UnScroll true skips it.
            if (Singleton<SodaMainManager>.Instance.MixStageManager.isActiveAndEnabled!=true)
            {
                StartCoroutine(SliderToDownAndUp());
            }
            else
            {
                if (Singleton<SodaMainManager>.Instance.MixStageManager.UnScroll==false)
                {
                    StartCoroutine(SliderToDownAndUp());
                }
            }
        }

        public void MoveUIPlane(Direction direction)
        {
            // Any direction other than Down scrolls up.
            if (direction == Direction.Down)
            {
                OnDownCallBack();
            }
            else
            {
                OnUpCallBack();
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
            // Tweens 384 units (three rows) over 0.3s; the loop below runs while the tween plays,
            // not after it.
            m_rectTransform.DOAnchorPosY(m_originTransformY + 128 * 3, 0.3f).SetEase(Ease.Linear);
            for (var i = 0; i < 3; i++)
            {
                var element = OutList[0];
                yield return new WaitForSeconds(0.09f);
                OutList.RemoveAt(0);
                OutList.Add(element);
                // The row that left the top goes 128 below the old last row. Example: last row at
                // y -512, so the moved row lands at -640.
                element.anchoredPosition = OutList[OutList.Count - 2].anchoredPosition - new Vector2(0, 128);
            }
            // The waits add up to 0.28s before the origin moves by 384 and new steps are allowed.
            yield return new WaitForSeconds(0.01f);
            m_originTransformY += 128 * 3;
            isMoveState = false;
        }
        IEnumerator DownSlider()
        {
            isMoveState = true;
            m_rectTransform.DOAnchorPosY(m_originTransformY - 128 * 3, 0.3f).SetEase(Ease.Linear);
            for (var i = 0; i < 3; i++)
            {
                var element = OutList[OutList.Count - 1];
                // The bottom row is placed 128 above the current top row and then moved to the
                // front of OutList.
                element.anchoredPosition = OutList[0].anchoredPosition + new Vector2(0, 128);
                yield return new WaitForSeconds(0.01f);
                OutList.RemoveAt(OutList.Count - 1);
                OutList.Insert(0, element);
            }
            // This 0.27s plus three 0.01s waits matches the 0.3s tween.
            yield return new WaitForSeconds(0.27f);
            m_originTransformY -= 128 * 3;
            isMoveState = false;
        }

        /// <summary>
        /// 游戏开始的时候弹上下引导线
        /// </summary>
        /// <returns></returns>
        public IEnumerator SliderToDownAndUp()
        {
            isMoveState = true;
            Singleton<SodaMainManager>.Instance.EventSystem.SetActive(false);
            yield return new WaitForSeconds(1.0f);
            // Five rows (640 units) over 0.6s, moving one row every 0.12s so the five waits match
            // the tween.
            m_rectTransform.DOAnchorPosY(m_originTransformY + 128 * 5, 0.6f).SetEase(Ease.Linear);
            for (var i = 0; i < 5; i++)
            {
                var element = OutList[0];
                yield return new WaitForSeconds(0.12f);
                OutList.RemoveAt(0);
                OutList.Add(element);
                element.anchoredPosition = OutList[OutList.Count - 2].anchoredPosition - new Vector2(0, 128);
            }
            m_originTransformY += 128 * 5;

            // After the +640 above, this tweens back to the starting y. The five moves to the
            // front undo the earlier rotation, so OutList and m_originTransformY end as they
            // began.
            m_rectTransform.DOAnchorPosY(m_originTransformY - 128 * 5, 0.6f).SetEase(Ease.Linear);
            for (var i = 0; i < 5; i++)
            {
                var element = OutList[OutList.Count - 1];
                element.anchoredPosition = OutList[0].anchoredPosition + new Vector2(0, 128);
                yield return new WaitForSeconds(0.01f);
                OutList.RemoveAt(OutList.Count - 1);
                OutList.Insert(0, element);
            }
            yield return new WaitForSeconds(0.55f);
            Singleton<SodaMainManager>.Instance.EventSystem.SetActive(true);
            m_originTransformY -= 128 * 5;
            isMoveState = false;
        }

        void Update()
        {
        }

        public void ShowOrHideUiSlider(bool isShow)
        {
            IsShow = isShow;
            if (isShow)
            {
                // Shown at x -80 with an overshooting ease, hidden at x 104.
                parentTransform.DOAnchorPos(new Vector2(-80, Height), 0.3f).SetEase(Ease.OutBack);

            }
            else
            {
                parentTransform.DOAnchorPos(new Vector2(104, Height), 0.3f).SetEase(Ease.InCirc);
            }
        }
    }
}
