/*
 * One scoop on the water wheel. Holding it plays the pour animation and advances the pot's
 * water-level tween, and releasing pauses both. A long enough pour, or a second press, finishes it
 * with the complete trigger. The pot tween starts 1.3 s after a press and pauses 1.3 s after a
 * release, so the pot fills for about as long as the scoop is held. When the animator leaves the
 * recover state, the wheel's callback runs so the wheel can turn to the next scoop.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Soda {
    public class SodaFactoryWaterWheelSkeet : MonoBehaviour {
        public Animator MachineAnimator;
        public SodaFactoryWaterWheelAnimatorHash MachineHash;
        public SodaFactoryEffectItem WaterEffect;
        public MeshRenderer WaterRenderer;
        public AudioSource WaterAudioSource;

        /// <summary>
        /// Seconds of pouring that count as full; also the duration given to the pot's AddWater
        /// tween, so two seconds of filling play it through.
        /// </summary>
        private float NEED_PRESS_TIME = 2f;
        /// <summary>
        /// Number of presses after which the scoop finishes on its own.
        /// </summary>
        private int MAX_CLICK_COUNT = 2;

        private System.Action _recoverTheBailerCallback;
        private bool _canPress;
        private bool _isDown;
        private float _totalPressTime;
        private Tweener _waterTweener;
        private float _pressStartTime;
        private int _clickCount;
        private float _lastReleaseTime;

        private System.Action _pressStart;
        private System.Action _pressEnd;
        private Tweener _skeetWaterTweener;

        private void Start() {
            // State-machine behaviours on the animator report entering and leaving states, which
            // drive the recover sound and the recover callback.
            AnimationStateMachine[] animationStateMachines =
                MachineAnimator.GetBehaviours<AnimationStateMachine>();
            for (int i = 0; i < animationStateMachines.Length; i++) {
                animationStateMachines[i].EnterStateCallback = SetCurrentAnimationState;
                animationStateMachines[i].ExitStateCallback = SetExitAnimationState;
            }

            EventTriggerListener.Get(gameObject).onDown = OnFingerDown;
            EventTriggerListener.Get(gameObject).onUp = OnFingerUp;
        }
        
        public void Init(System.Action start, System.Action end) {
            _pressStart = start;
            _pressEnd = end;

            // Resets the press counters only; water tweens created earlier are kept, so a reused
            // scoop resumes them instead of creating new ones.
            _clickCount = 0;
            _totalPressTime = 0;
        }

        protected virtual void SetCurrentAnimationState(int nameHash) {
            if (nameHash == MachineHash.RecoverTheBailer) {
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.篮子收回);
            }
        }

        protected virtual void SetExitAnimationState(int nameHash) {
            // Leaving the recover state means the scoop is back, so the wheel is told before the
            // water visuals are turned off.
            if (nameHash == MachineHash.RecoverTheBailer) {
                //播放动效，勺子回到固定盒状，上方水车向上转动
                if (_recoverTheBailerCallback != null) {
                    _recoverTheBailerCallback();
                }

                WaterEffect.Stop(1);
                WaterRenderer.gameObject.SetActive(false);
            }
        }

        public void SetCanPress(bool canPress) {
            _canPress = canPress;
        }

        #region 水车旋转

        private void OnFingerDown(GameObject target) {
            // Ignores presses while locked and presses within one second of the last release.
            if (_canPress && Time.time - _lastReleaseTime > 1f) {
                _isDown = true;
                PlayPourWater();
                _pressStartTime = Time.time;

                if (_pressStart != null) {
                    _pressStart();
                }

                _clickCount++;
                WaterAudioSource.Play();
            }
        }

        private void OnFingerUp(GameObject target) {
            // _isDown makes a release count only after an accepted press.
            if (_canPress && _isDown) {
                _isDown = false;
                _lastReleaseTime = Time.time;
                // A single press held longer than NEED_PRESS_TIME finishes the scoop and locks it.
                if (Time.time - _pressStartTime > NEED_PRESS_TIME) {
                    MachineAnimator.SetTrigger(MachineHash.PourCompleteTrigger);
                    StartCoroutine(DelayStopFullPotWater());

                    WaterEffect.Stop(1);
                    _skeetWaterTweener.Pause();

                    _canPress = false;
                    WaterAudioSource.Stop();
                }
                else {
                    // Short presses add up; on the second one the scoop locks and finishes after
                    // the remaining time. For example, 0.8 s then 0.5 s gives 1.3 s, so
                    // DelayComplete waits 0.7 s while the pot tween keeps playing.
                    _totalPressTime += Time.time - _pressStartTime;
                    if (_clickCount >= MAX_CLICK_COUNT) {
                        _canPress = false;
                        StartCoroutine(DelayComplete(NEED_PRESS_TIME - _totalPressTime));
                    }
                    else {
                        // Before the second press, the scoop goes back to not complete and the
                        // wheel hears that the press ended.
                        MachineAnimator.SetTrigger(MachineHash.PourNotCompleteTrigger);
                        StartCoroutine(DelayStopFullPotWater());

                        _skeetWaterTweener.Pause();

                        WaterEffect.Stop(1);

                        if (_pressEnd != null) {
                            _pressEnd();
                        }

                        WaterAudioSource.Stop();
                    }
                }
            }
        }

        private IEnumerator DelayComplete(float delay) {
            yield return new WaitForSeconds(delay);
            // Runs the same finishing steps as a long press, once the remaining time has passed.
            MachineAnimator.SetTrigger(MachineHash.PourCompleteTrigger);

            WaterEffect.Stop(1);
            StartCoroutine(DelayStopFullPotWater());
            _skeetWaterTweener.Pause();
            WaterAudioSource.Stop();
        }

        public void PlayReachOut() {
            MachineAnimator.SetTrigger(MachineHash.ReachOutTrigger);
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.篮子伸出);
        }
        
        public void PlayPourWater() {
            MachineAnimator.SetTrigger(MachineHash.PourWaterTrigger);
            WaterEffect.Play(0.4f);

            // The pot tween and this scoop's own water tween are created once per scoop. The pot
            // tween is paused at once, so only DelayFullPotWater starts it.
            if (_waterTweener == null) {
                _waterTweener = Singleton<SodaFactoryPotController>.Instance.AddWater(NEED_PRESS_TIME, 0);
                //丰富动画
                _skeetWaterTweener = WaterRenderer.material.DOFloat(-0.06f, "_high", NEED_PRESS_TIME + 1f).SetEase(Ease.Linear);
                _waterTweener.Pause();
            }

            StartCoroutine(DelayFullPotWater());
            _skeetWaterTweener.Play();
        }

        private IEnumerator DelayFullPotWater() {
            yield return new WaitForSeconds(1.3f);
            _waterTweener.Play();
        }

        private IEnumerator DelayStopFullPotWater() {
            yield return new WaitForSeconds(1.3f);
            _waterTweener.Pause();
        }

        #endregion

        public void SetRecoverTheBailerCallback(System.Action callback) {
            _recoverTheBailerCallback = callback;
        }
    }
}
