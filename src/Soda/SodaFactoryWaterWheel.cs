/*
 * Runs the wheel of scoops that fills the pot. Only the scoop at _bailerIndex can be pressed; when
 * its recover animation ends, the index advances, the wheel turns one 45-degree cell and the next
 * scoop reaches out. OnPressEndCallback carries true after a short press and after each recovery
 * while scoops remain, and false once MAX_POUR_WATER_NUMBER scoops are done. Scoops report back
 * through the recover callback linked in Start and the press handlers given in Init.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Soda {
    public class SodaFactoryWaterWheel : MonoBehaviour {
        /// <summary>
        /// Bailers needs at least this many entries, since _bailerIndex reaches one less than this
        /// value before the step ends.
        /// </summary>
        private const int MAX_POUR_WATER_NUMBER = 5;
        
        public Action OnStartPressCallback;
        public Action<bool> OnPressEndCallback;
        public SodaFactoryWaterWheelSkeet[] Bailers; //五个勺子

        private Vector2 _totalDrag;
        /// <summary>
        /// Degrees turned per scoop; at 45, eight cells make a full turn.
        /// </summary>
        private float _anglePreCell = 45;
        private int _cellIndex;
        private int _bailerIndex;
        private bool _isDraging;
        private Tween _tipTweener;

        private void Start() {
            for (int i = 0; i < Bailers.Length; i++) {
                Bailers[i].SetRecoverTheBailerCallback(RecoverTheBailerCallback);
            }
        }

        private void Update() {
        }

        public void Init() {
            _bailerIndex = 0;
            Bailers[_bailerIndex].PlayReachOut();

            for (int i = 0; i < Bailers.Length; i++) {
                Bailers[i].Init(OnPressBegin, OnPressEnd);
            }
        }

        /// <summary>
        /// Enabling arms only the current scoop and locks every other one.
        /// </summary>
        public void SetCanPress(bool canPress) {
            if (canPress) {
                Bailers[_bailerIndex].SetCanPress(true);

                //其他的勺子不可按
                for (int i = 0; i < Bailers.Length; i++) {
                    if (i != _bailerIndex) {
                        Bailers[i].SetCanPress(false);
                    }
                }
            }
            else {
                for (int i = 0; i < Bailers.Length; i++) {
                    Bailers[i].SetCanPress(false);
                }
            }
        }

        /// <summary>
        /// Returns the wheel to zero Z rotation and the first scoop, then re-levels the scoops.
        /// </summary>
        public void ResetWaterWheel() {
            Vector3 euler = transform.localEulerAngles;
            euler.z = 0;
            transform.localEulerAngles = euler;

            _cellIndex = 0;
            _bailerIndex = 0;
            UpdateBailersRotation();
        }

        #region 按压控制水注入

        private void OnPressBegin() {
            if (OnStartPressCallback != null) {
                OnStartPressCallback();
            }
        }

        private void OnPressEnd() {
            if (OnPressEndCallback != null) {
                // A short press also reports true, so the machine shows its tip again.
                OnPressEndCallback(true);
            }
        }
        #endregion

        /// <summary>
        /// After the delay, the wheel turns one cell on local Z over 0.5 s, re-levelling the scoops
        /// on each update. 0.6 s later the new current scoop reaches out, and 0.3 s after that it
        /// becomes pressable.
        /// </summary>
        private IEnumerator TurnNext(float delay) {
            yield return new WaitForSeconds(delay);
            transform.DOLocalRotate(new Vector3(0, 0, _anglePreCell), 0.5f, RotateMode.FastBeyond360).SetRelative().OnUpdate(UpdateBailersRotation);

            SoundPlayManager.PlayEffectSound(SodaEffectSounds.摩天轮转动);
            yield return new WaitForSeconds(0.6f);
            Bailers[_bailerIndex].PlayReachOut();
            yield return new WaitForSeconds(0.3f);
            SetCanPress(true);
        }

        //保持Y轴朝向
        private void UpdateBailersRotation() {
            for (int i = 0; i < Bailers.Length; i++) {
                // World rotation is set directly, so the scoops keep a fixed orientation whatever
                // the wheel angle.
                Bailers[i].transform.eulerAngles = new Vector3(0, 90, 0);
            }
        }

        public void PourWater() {
            Bailers[_bailerIndex].PlayPourWater();
        }

        private void RecoverTheBailerCallback() {
            // Runs when a scoop's recover animation exits. With five scoops, recoveries one to
            // four give indexes 1 to 4 and turn the wheel; the fifth makes it 5 and reports false.
            _bailerIndex++;
            
            if (_bailerIndex < MAX_POUR_WATER_NUMBER) {
                //通知糖浆罐加水
                if (OnPressEndCallback != null) {
                    OnPressEndCallback(true);
                }

                //要勺子转动
                StartCoroutine(TurnNext(0));
            }
            else {
                //做完了
                if (OnPressEndCallback != null) {
                    OnPressEndCallback(false);
                }
            }
        }

        public void TipCurrentBailer() {
            if (_tipTweener != null) {
                _tipTweener.Kill(false);
            }
            // Four yoyo loops scale up to 1.4 and back twice, ending at the starting scale; any
            // earlier tip tween is killed first.
            _tipTweener = Bailers[_bailerIndex].transform.DOScale(1.4f, 0.2f).SetLoops(4, LoopType.Yoyo);
        }

        public void StopTip() {
            if (_tipTweener != null) {
                _tipTweener.Kill(false);
            }

            // Forces the scale back to one in case the tip was cut off mid-pulse.
            Bailers[_bailerIndex].transform.localScale = Vector3.one;
        }
    }
}
