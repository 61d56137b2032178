/*
 * Makes the sweetener bottle draggable and pours it into the pot when released over a pot-tagged
 * collider. A hit reports the seasoning type right away through OnAddSweetenerSuccess. It then
 * starts a coroutine that snaps the bottle over the pot and plays its pour animation and effect.
 * About 2.2 seconds later the coroutine calls OnDragSweetenerEnd with the bottle's transform,
 * resets its position and hides it. A miss re-shows the shadow hidden at drag start and calls
 * OnDragSweetenerEnd with null. Unlike the flavouring bottle, this pour does not ask the pot to
 * play an effect.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
    public class SodaFactoryStrSweetener : SodaDragObject
    {
        /// <summary>
        /// 开始拖动的回调函数，参数是开始拖动的物体
        /// </summary>
        public Action<GameObject> OnDragStart;
        /// <summary>
        /// 拖动结束，没有成功添加，将材料放回原位，参数是开始拖动的物体
        /// </summary>
        public Action<Transform> OnDragSweetenerEnd;
        /// <summary>
        /// 添加材料成功的回调函数
        /// </summary>
        public Action<Seasoning> OnAddSweetenerSuccess;
        /// <summary>
        /// 添加的材料类型
        /// </summary>
        public Seasoning SeasoningType;
        /// <summary>
        /// 若有特效播放跟随挤奶油一起播放
        /// </summary>
        public Animator SweetenerAnimator;
        /// <summary>
        /// 阴影物体
        /// </summary>
        public GameObject ShadowObject;
        /// <summary>
        /// 甜味剂的特效
        /// </summary>
        public SodaFactoryEffectItem SweetenerEffect;

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            _onDragBegin = OnStartDrag;
            // These are assigned after base.Start(), so these handlers replace whatever the base
            // setup left in the fields.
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
            // 是甜味剂
            SoundPlayManager.PlayGuideSound(SodaGuideSounds.甜味剂);
        }
        /// <summary>
        /// 拖动结束
        /// </summary>
        /// <param name="eventData"></param>
        void OnEndDrag(PointerEventData eventData)
        {
            // The ray goes from the main camera through the release point, and every collider
            // along it is tested, so a pot behind other geometry is still found.
            Ray ray = Singleton<SodaFactoryCameraController>.Instance.MainCamera.ScreenPointToRay(eventData.position);
            RaycastHit[] raycasthits = Physics.RaycastAll(ray);
            bool added = false;
            foreach (RaycastHit hitInfo in raycasthits)
            {
                if (hitInfo.transform.tag == ProjectTags.Pot)
                {
                    transform.DOKill();
                    // 把材料放入
                    StartCoroutine(PourSeasoning());
                    if (OnAddSweetenerSuccess!=null)
                    {
                        OnAddSweetenerSuccess(SeasoningType);
                    }
                    // Returning here skips the miss handling, so on success OnDragSweetenerEnd is
                    // sent only later, from the coroutine, with a non-null transform. Listeners
                    // can use null versus non-null to tell a miss from a finished pour.
                    return;
                }
            }
            // added is never set true here, so any miss re-shows the shadow.
            if (!added)
            {
                ShadowObject.gameObject.SetActive(true);
            }
            if (OnDragSweetenerEnd != null)
            {
                OnDragSweetenerEnd(null);
            }
        }

        /// <summary>
        /// 把香料放入汽水中
        /// </summary>
        /// <returns></returns>
        IEnumerator PourSeasoning()
        {
            // 设置不能拖动
            SetCanDrag(false);

            // Scale and rotation ease over 0.3 seconds, but the position jumps at once to a world
            // point 0.07 up and 0.12 along z from the pot's ingredient parent.
            transform.DOScale(1f, 0.3f);
            transform.DOLocalRotate(Vector3.zero, 0.3f);
            transform.position = Singleton<SodaFactoryPotController>.Instance.IngredientsParent.position + new Vector3(0f, 0.07f, 0.12f);
            // 播放倒的动画
            SweetenerAnimator.SetTrigger("Pour");
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.香精撒入);
            // 等待0.5秒，显示溢出特效
            yield return new WaitForSeconds(0.5f);
            SweetenerEffect.Play();
            // Timeline from the pour trigger: the effect starts at 0.5s and begins stopping at
            // 1.5s, the pour-end trigger fires at 1.7s, and the bottle is put away at 2.2s.
            yield return new WaitForSeconds(1f);
            SweetenerEffect.Stop(1f);
            yield return new WaitForSeconds(0.2f);
            // 播放倒完
            SweetenerAnimator.SetTrigger("PourEnd");
            yield return new WaitForSeconds(0.5f);
            // This runs only after the pour-end animation has had 0.5 seconds.
            Utility.ChangeLayer(gameObject, ProjectLayers.EventTrigger);
            if (OnDragSweetenerEnd != null)
            {
                OnDragSweetenerEnd(transform);
            }
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.物品用完消失);
            gameObject.transform.localPosition = _originalPosition;
            // Deactivated last, because disabling the object halts this coroutine and any step
            // placed after it would not run.
            gameObject.SetActive(false);
        }

        protected override void OnFingerDown(PointerEventData eventData)
        {
            base.OnFingerDown(eventData);
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击配料);
        }
    }
}
