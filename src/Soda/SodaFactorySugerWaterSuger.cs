/*
 * A draggable sugar lump built on SodaDragObject's drag hooks. Starting a drag hides its shadow,
 * plays the burst effect and disables its collider. Releasing it over an object tagged as the pot
 * hides the lump and reports success. In every case the drag-end callback then fires and the
 * collider is switched back on.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda {
    public class SodaFactorySugerWaterSuger : SodaDragObject {
        /// <summary>
        /// 拖拽开始的回调
        /// </summary>
        public Action OnDragStart;
        /// <summary>
        /// 拖拽糖糖结束
        /// </summary>
        public Action OnDragSugerEnd;
        /// <summary>
        /// 投糖成功
        /// </summary>
        public Action OnAddSugerSuccess;
        /// <summary>
        /// 影子
        /// </summary>
        public GameObject ShadowObject;
        /// <summary>
        /// 掉落糖爆炸特效
        /// </summary>
        public SodaFactoryEffectItem SugerClasticEffect;

        private Collider _sugerCollider;

        protected override void Start() {
            base.Start();
            //初始化按太开始拖动和拖动结束
            _onDragBegin = OnStartDrag;
            _onDragEnd = OnEndDrag;

            // The collider is off for the whole drag, so the release raycast cannot hit the lump
            // itself.
            _sugerCollider = GetComponent<Collider>();
        }

        /// <summary>
        /// 开始拖动
        /// </summary>
        private void OnStartDrag(PointerEventData eventData) {
            //回调
            if (OnDragStart != null) {
                OnDragStart();
            }

            //影子消失
            ShadowObject.SetActive(false);

            //播放爆炸
            SugerClasticEffect.Play(0f);

            //碰撞体失效
            _sugerCollider.enabled = false;
        }

        /// <summary>
        /// 结束拖动
        /// </summary>
        private void OnEndDrag(PointerEventData eventData) {
            //扔入玻璃杯
            Ray ray = Singleton<SodaFactoryCameraController>.Instance.MainCamera.ScreenPointToRay(eventData.position);
            // RaycastAll is used so the glass can still be found behind other colliders. The
            // first hit that carries the tag takes the lump, once.
            RaycastHit[] hits = Physics.RaycastAll(ray);
            // Records whether a pot hit took the lump. RaycastAll returns hits in no set distance
            // order, so the first matching entry need not be the nearest.
            bool added = false;
            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].transform.tag == ProjectTags.Pot) {
                    //开启动画
                    transform.DOKill(false);
                    // Running tweens are killed first, so the restored scale and start position
                    // are not overwritten while the lump is hidden.
                    transform.localScale = Vector3.one;
                    transform.localPosition = _originalPosition;

                    // Moves the lump to the EventTrigger layer and deactivates it before the
                    // success callback runs.
                    Utility.ChangeLayer(gameObject, ProjectLayers.EventTrigger);
                    gameObject.SetActive(false);

                    if (OnAddSugerSuccess != null) {
                        OnAddSugerSuccess();
                    }

                    added = true;

                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖块掉落);
                    break;
                }
            }

            SugerClasticEffect.gameObject.SetActive(false);

            // Only a miss brings the shadow back, since a lump that landed is hidden.
            if (!added) {
                ShadowObject.SetActive(true);
            }

            //回调
            if (OnDragSugerEnd != null) {
                OnDragSugerEnd();
            }

            // Re-enabled on both paths, even on a lump that has just been deactivated.
            _sugerCollider.enabled = true;
        }

        /// <summary>
        /// Adds a click sound on top of the base press handling.
        /// </summary>
        protected override void OnFingerDown(PointerEventData eventData) {
            base.OnFingerDown(eventData);

            SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击糖块);
        }
    }
}
