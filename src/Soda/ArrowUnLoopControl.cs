/*
 * Clears viewPort and fills it with one instance each of the lastContent and endContent prefabs,
 * whose RectTransforms go to DragUIPlane. It also slides the panel in or out on request, turning
 * input off until the slide-in completes.
 */
using UnityEngine;
using DG.Tweening;

namespace Soda
{
    public class ArrowUnLoopControl : MonoBehaviour
    {
        private GameObject LastContent;
        private GameObject NextContent;
        public GameObject lastContent;
        public GameObject endContent;
        public RectTransform viewPort;
        public RectTransform parentTransform;
        public bool IsShow;
        private float Height;
        public DragLoopSlider DragUIPlane;
        public void OnEnable()
        {
            // Read once on enable; show and hide keep this y and move only along x.
            Height = parentTransform.anchoredPosition.y;
        }

        public void Generator()
        {
            // Old children are destroyed at the end of the frame, after the new instances have
            // been created.
            for (int i = 0; i < viewPort.childCount; i++)
            {
                Destroy(viewPort.GetChild(i).gameObject);
            }
            LastContent = Utility.InstantiateDefaultGO(lastContent, viewPort.gameObject);
            NextContent = Utility.InstantiateDefaultGO(endContent, viewPort.gameObject);
            DragUIPlane.SetCallBack(LastContent.GetComponent<RectTransform>(), NextContent.GetComponent<RectTransform>());

        }

        public GameObject GetContent()
        {
            // Copies the slider's current Content into the private field before returning it.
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
