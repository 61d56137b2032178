/*
 * While enabled, moves the guide UI to y 90 and back forever. When disabled, it resets y to 140
 * and kills the tween through the id set on it.
 */
using UnityEngine;
using DG.Tweening;

namespace Soda
{
    /// <summary>
    /// 显示第一次教学压榨的提示
    /// </summary>
    public class ShowSqueezeGuideUI : MonoBehaviour
    {
        /// <summary>
        /// UI对象
        /// </summary>
        public RectTransform UI;
        //激活时
        public void OnEnable()
        {
            UI.DOAnchorPosY(90f, 0.6f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetId(transform);
        }
        //隐藏时
        public void OnDisable()
        {
            UI.anchoredPosition = new Vector2(UI.anchoredPosition.x, 140f);
            DOTween.Kill(transform);
        }
    }
}
