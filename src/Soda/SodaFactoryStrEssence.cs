/*
 * Makes a flavouring bottle draggable. Dragging hides its shadow and plays a guide line. Releasing
 * it over a pot-tagged collider runs a timed pour, after which the bottle returns to its start
 * position and is hidden. Callers learn the outcome through the public delegates:
 * OnAddEssenceSuccess fires right on a hit, and OnDragEssenceEnd fires with null after a miss or
 * with the bottle's transform once the pour finishes, about 2.1 seconds later. Dragging is
 * switched off through the base class at the start of the pour.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
    public class SodaFactoryStrEssence:SodaDragObject
    {
        /// <summary>
        /// 开始拖动的回调函数，参数是开始拖动的物体
        /// </summary>
        public Action<GameObject> OnDragStart;
        /// <summary>
        /// 拖动结束，没有成功添加，将材料放回原位，参数是开始拖动的物体
        /// </summary>
        public Action<Transform> OnDragEssenceEnd;
        /// <summary>
        /// 添加材料成功的回调函数
        /// </summary>
        public Action<Seasoning> OnAddEssenceSuccess;
        /// <summary>
        /// 添加的材料类型
        /// </summary>
        public Seasoning SeasoningType;
        /// <summary>
        /// 若有特效播放跟随挤奶油一起播放
        /// </summary>
        public Animator EssencegAnimator;
        /// <summary>
        /// 阴影物体
        /// </summary>
        public GameObject ShadowObject;
        /// <summary>
        /// 果浆特效
        /// </summary>
        public SodaFactoryEffectItem EssenceEffect;       

        // Use this for initialization
        protected override void Start ()
        {
            // These are assigned after base.Start(), so anything base.Start() put in these fields
            // is overwritten by the handlers here.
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
            if (OnDragStart!=null)
            {
                OnDragStart(gameObject);
            }
            ShadowObject.gameObject.SetActive(false);
            // 语音 先滴入一点香料
            SoundPlayManager.PlayGuideSound(SodaGuideSounds.香料);
        }

        /// <summary>
        /// 拖动结束
        /// </summary>
        /// <param name="eventData"></param>
        void OnEndDrag(PointerEventData eventData)
        {

            // The ray goes from the main camera through the release point and collects every
            // collider along it, not just the nearest, so a pot behind another object still
            // counts.
            Ray ray = Singleton<SodaFactoryCameraController>.Instance.MainCamera.ScreenPointToRay(eventData.position);
            RaycastHit[] raycasthits = Physics.RaycastAll(ray);
            bool added = false;

            foreach (RaycastHit hitInfo in raycasthits)
            {
                // RaycastAll returns hits in no set order, so with several pot-tagged colliders
                // the first one listed wins. The return below means the success path never reaches
                // OnDragEssenceEnd(null) and never re-shows the shadow.
                if (hitInfo.transform.tag == ProjectTags.Pot)
                {
                    // Kills this transform's running tweens so they do not fight the scale,
                    // rotation and snap that the pour applies next.
                    transform.DOKill();
                    StartCoroutine(PourSeasoning());
                    if (OnAddEssenceSuccess!=null)
                    {
                        OnAddEssenceSuccess(SeasoningType);
                    }
                    return;
                }
            }
            // added is never set true in this method, so a miss always restores the shadow.
            if (!added)
            {
                ShadowObject.gameObject.SetActive(true);
            }
            if (OnDragEssenceEnd!=null)
            {
                OnDragEssenceEnd(null);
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

            transform.DOScale(1f, 0.3f);
            // The position snaps at once, with no tween, to a world point 0.07 up and 0.12 along z
            // from the pot's ingredient parent. Scale and rotation meanwhile ease over 0.3
            // seconds.
            transform.position = Singleton<SodaFactoryPotController>.Instance.IngredientsParent.position + new Vector3(0f, 0.07f, 0.12f);
            transform.DOLocalRotate(Vector3.zero, 0.3f);            
            // 播放倒的动画
            EssencegAnimator.SetTrigger("Pour");
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.甜味剂撒入);
            // 等待0.5秒，显示溢出特效
            yield return new WaitForSeconds(0.5f);
            EssenceEffect.Play();
            Singleton<SodaFactoryPotController>.Instance.PlayEssenceEffect();
            // Timeline from the pour trigger: effects start at 0.5s, the effect stops and the
            // pour-end trigger fires at 1.5s, and the bottle is put away at 2.1s.
            yield return new WaitForSeconds(1f);
            EssenceEffect.Stop(1f);
            // 播放倒完
            EssencegAnimator.SetTrigger("PourEnd");
            yield return new WaitForSeconds(0.6f);
            // The layer change and the end callback wait until the pour-end animation has had 0.6
            // seconds.
            Utility.ChangeLayer(gameObject,ProjectLayers.EventTrigger);
            if (OnDragEssenceEnd!=null)
            {
                OnDragEssenceEnd(transform);
            }
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.物品用完消失);
            // _originalPosition is restored before hiding, so the bottle is back in place if shown
            // again. Deactivation comes last because disabling the object halts this coroutine.
            gameObject.transform.localPosition = _originalPosition;
            gameObject.SetActive(false);
        }

        protected override void OnFingerDown(PointerEventData eventData)
        {
            base.OnFingerDown(eventData);
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击配料);
        }
    }
}
