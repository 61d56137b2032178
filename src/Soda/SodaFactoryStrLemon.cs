/*
 * Makes a lemon slice draggable. Dropping it over a pot-tagged collider adds it at once, with no
 * pour animation: the slice is reset, hidden, and its seasoning type is reported. The drag-start
 * delegate and guide line fire when the drag begins. The shadow hidden then is shown again only
 * when the drop misses. OnDragLemonEnd is called with null after every release, hit or miss, so
 * listeners cannot tell the two apart from it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
    public class SodaFactoryStrLemon : SodaDragObject
    {
        /// <summary>
        /// 开始拖动的回调函数，参数是开始拖动的物体
        /// </summary>
        public Action<GameObject> OnDragStart;
        /// <summary>
        /// 拖动结束，没有成功添加，将材料放回原位，参数是开始拖动的物体
        /// </summary>
        public Action<Transform> OnDragLemonEnd;
        /// <summary>
        /// 添加材料成功的回调函数
        /// </summary>
        public Action<Seasoning> OnAddLemonSuccess;
        /// <summary>
        /// 添加的材料类型
        /// </summary>
        public Seasoning SeasoningType;
        /// <summary>
        /// 阴影物体
        /// </summary>
        public GameObject ShadowObject;

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            _onDragBegin = OnStartDrag;
            _onDragEnd = OnEndDrag;
        }

        /// <summary>
        /// 开始拖动，循环点待机动画，放大缩小
        /// </summary>
        /// <param name="eventData"></param>
        void OnStartDrag(PointerEventData eventData)
        {
            if (OnDragStart != null)
            {
                OnDragStart(gameObject);
            }
            ShadowObject.gameObject.SetActive(false);
            // 柠檬切片
            SoundPlayManager.PlayGuideSound(SodaGuideSounds.柠檬);
        }
        /// <summary>
        /// 拖动结束
        /// </summary>
        /// <param name="eventData"></param>
        void OnEndDrag(PointerEventData eventData)
        {
            Ray ray = Singleton<SodaFactoryCameraController>.Instance.MainCamera.ScreenPointToRay(eventData.position);
            RaycastHit[] raycasthits = Physics.RaycastAll(ray);
            bool added = false;
            // The first "Respawn" hit on the ray takes the lemon, so the success callback and
            // sound fire once.
            foreach (RaycastHit hitInfo in raycasthits)
            {
                if (hitInfo.transform.tag == ProjectTags.Pot)
                {
                    // Tweens are killed first, then scale and local position go back to their rest
                    // values before hiding, so a reused slice reappears at its start pose.
                    transform.DOKill();
                    transform.localScale = Vector3.one;
                    transform.localPosition = _originalPosition;
                    gameObject.SetActive(false);
                    if (OnAddLemonSuccess != null)
                    {
                        OnAddLemonSuccess(SeasoningType);
                    }
                    // Marks the hit so the shadow below stays hidden.
                    added = true;
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.柠檬放入);
                    break;
                }
            }
            if (!added)
            {
                ShadowObject.gameObject.SetActive(true);
            }
            // Unlike the pouring ingredients, the lemon reaches this call on success too, because
            // the loop breaks instead of returning.
            if (OnDragLemonEnd != null)
            {
                OnDragLemonEnd(null);
            }
        }

        protected override void OnFingerDown(PointerEventData eventData)
        {
            base.OnFingerDown(eventData);
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击配料);
        }

    }
}
