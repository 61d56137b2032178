/*
 * Builds two copies of one content prefab under viewPort and passes their RectTransforms to
 * DragUIPlane. It can also play a short intro that moves the first copy out and back with input
 * off. GetContent and GetContent1 copy the slider's current contents back into the private fields.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace Soda
{
    public class ArrowLoopControl : MonoBehaviour
    {
        private GameObject LastContent;
        private GameObject NextContent;
        public GameObject lastContent;
        public RectTransform viewPort;
        public RectTransform parentTransform;
        public bool IsShow;
        private float Height;
        public DragLoopSliders DragUIPlane;
        public void OnEnable()
        {
        }

        public void Generator(bool isSliderScroll)
        {
            // Destroy takes effect at the end of the frame, so the children stay in place and
            // indexing up to childCount reaches each old one.
            for (int i = 0; i < viewPort.childCount; i++)
            {
                Destroy(viewPort.GetChild(i).gameObject);
            }
            LastContent = Utility.InstantiateDefaultGO(lastContent, viewPort.gameObject);
            // Both copies come from the same prefab, lastContent.
            NextContent = Utility.InstantiateDefaultGO(lastContent, viewPort.gameObject);
            DragUIPlane.SetCallBack(LastContent.GetComponent<RectTransform>(), NextContent.GetComponent<RectTransform>());
            // Height is read here, not in OnEnable, so show and hide use the y the panel had at
            // the last generation.
            Height = parentTransform.anchoredPosition.y;
            if (isSliderScroll)
            {
                StartCoroutine(ShowOrHide());

            }
        }

        public IEnumerator ShowOrHide()
        {
            yield return new WaitForSeconds(0.3f);
            Singleton<SodaMainManager>.Instance.EventSystem.SetActive(false);
            yield return new WaitForSeconds(0.02f);
            Singleton<SodaMainManager>.Instance.EventSystem.SetActive(false);
            // Input is off from 0.3s onward: a 0.3s tween to y 993, then a 0.3s tween back to 288,
            // each followed by a 0.4s wait.
            LastContent.GetComponent<RectTransform>().DOAnchorPosY(993f, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.4f);
            LastContent.GetComponent<RectTransform>().DOAnchorPosY(288f, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.4f);
            Singleton<SodaMainManager>.Instance.EventSystem.SetActive(true);
        }

        public GameObject GetContent()
        {
            // Reads DragUIPlane's current Content, so the field matches what the slider holds at
            // call time.
            LastContent = DragUIPlane.Content.gameObject;
            return DragUIPlane.Content.gameObject;
        }

        public GameObject GetContent1()
        {
            NextContent = DragUIPlane.Content1.gameObject;
            return DragUIPlane.Content1.gameObject;
        }

        public void ShowOrHideUiSlider(bool isShow)
        {
            IsShow = isShow;
            if (isShow)
            {
                // On show, input is off until the slide-in finishes; hiding does not turn it off.
                Singleton<SodaMainManager>.Instance.EventSystem.SetActive(false);
                parentTransform.DOAnchorPos(new Vector2(-80, Height), 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    Singleton<SodaMainManager>.Instance.EventSystem.SetActive(true);
                });
            }
            else
            {
                parentTransform.DOAnchorPos(new Vector2(104, Height), 0.3f).SetEase(Ease.InCirc);
            }
        }
    }
}
