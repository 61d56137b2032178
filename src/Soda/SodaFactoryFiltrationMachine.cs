/*
 * Runs the filtration machine through four camera stages. At stage 0 the player stirs until 1800
 * degrees have built up, at stage 1 the pot goes into the machine, at stage 2 an upward swipe
 * pours, and at stage 3 the button is held for 3 seconds in total across releases. Animator state
 * callbacks move the camera between stages. Update turns the total hold time into the index of the
 * next indicator light, and lighting the last one starts FullAllWater, which moves the camera
 * twice and hands over to the next machine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

namespace Soda
{
    public class SodaFactoryFiltrationMachine : SodaMachineBase
    {
        /// <summary>
        /// Total hold time in seconds needed to finish filtering, summed over all holds.
        /// </summary>
        private const float PRESS_BUTTON_TIME = 3f;
        /// <summary>
        /// Stirring needed, in degrees, counted in either direction.
        /// </summary>
        private const float STIR_TOTAL_ANGLE = 1800f;

        public Transform PotParent;        
        public SodaFactoryFiltrationMachineAnimatorController MachineAnimator;
        public SodaFactoryFiltrationMachineWater Water;
        public GameObject DragControlObject;
        public GameObject ButtonObject;
        public GameObject TipDragObject;
        public SodaFactoryEffectItem PourEffect;
        public SodaFactoryEffectItem ButtonEffect;

        public GameObject TipStirObject;

        public SodaFactoryEffectItem[] IndicatorLight;
        public SodaFactoryEffectItem FullEffect;

        private Vector2 _dragStartPosition;

        private bool _canPressButton = false;
        /// <summary>
        /// Limits the wait-to-push callback's camera move and pot reparenting to the first entry
        /// after InitMachine.
        /// </summary>
        private bool _isFirstCanPressButton = true;

        private bool _isPressing = false;
        /// <summary>
        /// Time.time when the current hold began; it applies only while _isPressing is true.
        /// </summary>
        private float _buttonPressStartTime = 0f;
        private float _pressTotalTime = 0f;//按下按钮总时间预计为3秒左右

        private float _totalStirAngle = 0;

        private Coroutine _tipToStirCoroutine = null;

        /// <summary>
        /// Seconds per light. With N lights there are N-1 gaps across 3 seconds, so 4 lights give 1
        /// second each: light 0 on press, then one light at each of 1, 2 and 3 seconds.
        /// </summary>
        private float _lightTimeSpen;
        /// <summary>
        /// Time of the last counted release; a new press needs 1.5 seconds after it.
        /// </summary>
        private float _lastClickTime = 0;

        void Start()
        {
            EventTriggerListener.Get(DragControlObject).onBeginDrag = StartDragControl;
            EventTriggerListener.Get(DragControlObject).onEndDrag = EndDragControl;
            EventTriggerListener.Get(ButtonObject).onDown = ButtonOnDown;
            EventTriggerListener.Get(ButtonObject).onUp = ButtonOnUp;

            // Entering the wait-to-pour state moves the camera on to the pour stage.
            MachineAnimator.SetWaitToPourCallback(() =>
            {
                TweenCameraToNextPosition();
            });

            MachineAnimator.SetWatiToPushButtonCallback(() =>
            {
                if (_isFirstCanPressButton)
                {
                    TweenCameraToNextPosition();
                    Singleton<SodaFactoryPotController>.Instance.ResetParent();
                    _isFirstCanPressButton = false;

                    SoundPlayManager.PlayGuideSound(SodaGuideSounds.糖浆做好啦);
                }
            });

            // Worked out once here, from the light count set in the Inspector.
            _lightTimeSpen = PRESS_BUTTON_TIME / (IndicatorLight.Length - 1);
        }

        void Update()
        {
            if (_isPressing)
            {
                // Index from total hold time: earlier holds of 1.2 seconds plus a current 0.9
                // seconds is 2.1 seconds, which with 1-second spacing gives index 2.
                int lightIndex = (int)((Time.time - _buttonPressStartTime + _pressTotalTime) / _lightTimeSpen);
                if (lightIndex < IndicatorLight.Length)
                {
                    // Lights whose object is already active are skipped, so each one triggers its
                    // sound and logic only once.
                    if (!IndicatorLight[lightIndex].gameObject.activeSelf)
                    {
                        IndicatorLight[lightIndex].Play();

                        if (lightIndex < IndicatorLight.Length - 1)
                        {
                            SoundPlayManager.PlayEffectSound(SodaEffectSounds.过滤机进度指示灯);
                        }
                        else
                        {
                            // The last light finishes filtering: it disables the button, ends the
                            // press, sets the complete trigger, stops the loop sound and starts
                            // FullAllWater.
                            SoundPlayManager.PlayEffectSound(SodaEffectSounds.过滤机进度指示灯特效灯亮起);
                            FullEffect.Play();
                            _canPressButton = false;
                            MachineAnimator.PlayComplete();
                            StartCoroutine(FullAllWater());
                            DataCollection.SendCompleteFiltration();
                            _isPressing = false;

                            SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机按钮关);
                            SoundPlayManager.StopLoopEffectSound();
                        }
                    }
                }
            }
        }

        public override void InitMachine()
        {
            base.InitMachine();
            // Hold progress and the first-entry flag are reset; the stir total is reset instead on
            // arrival at camera point 0.
            _pressTotalTime = 0f;

            _canPressButton = false;
            _isFirstCanPressButton = true;

            Water.InitWater();
        }



        public override void StartMachine()
        {
            base.StartMachine();
        }

        public override void StopMachine()
        {
            base.StopMachine();
            StopDragTip();
            for (int i = 0; i < IndicatorLight.Length; i++)
            {
                IndicatorLight[i].Stop(1f);
            }
            FullEffect.Stop(1f);
        }

        protected override void TweenCameraEnd()
        {
            base.TweenCameraEnd();

            if (_currentCameraPointIndex == 0)
            {
                // Resets the stir total for each visit to this point, then starts stirring toward
                // 1800 degrees with the progress and end callbacks.
                _totalStirAngle = 0;
                Singleton<SodaFactoryPotController>.Instance.StirWater(STIR_TOTAL_ANGLE, OnStiringWater, OnStirWaterEnd);
                TipStirObject.SetActive(true);
            }
            else if (_currentCameraPointIndex == 1)
            {
                Singleton<SodaFactoryPotController>.Instance.SetParent(PotParent, false);
                MachineAnimator.PlayStart();
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.过滤机盖子打开及机械手动作);
            }
            else if (_currentCameraPointIndex == 2)
            {
                // The swipe target appears only at this stage and is hidden again after a valid
                // pour.
                DragControlObject.gameObject.SetActive(true);
                _tipAction = TipToDrag;
                _stopTipAction = StopDragTip;
                TipToDrag();

                SoundPlayManager.PlayGuideSound(SodaGuideSounds.把糖浆过滤一下);
            }
            else if (_currentCameraPointIndex == 3)
            {
                // The button works only from this stage on; finishing the fill turns it off again.
                _canPressButton = true;
                ButtonEffect.Play();

                SoundPlayManager.PlayEffectSound(SodaEffectSounds.按钮闪亮提示);
            }
        }

        private void OnStiringWater(float delta)
        {
            // Stirring either way adds to the total. Any stir cancels a pending hint and hides the
            // visible one.
            _totalStirAngle += Mathf.Abs(delta);

            if (_tipToStirCoroutine != null)
            {
                StopCoroutine(_tipToStirCoroutine);
            }

            if (TipStirObject.activeSelf)
            {
                TipStirObject.SetActive(false);
            }
        }

        private void OnStirWaterEnd()
        {
            // Falling short brings the stir hint back one second after the gesture, unless
            // stirring starts again first.
            if (_totalStirAngle >= STIR_TOTAL_ANGLE)
            {
                Singleton<SodaFactoryPotController>.Instance.StopStirWater();
                TweenCameraToNextPosition();
                DataCollection.SendCompleteStirWater();
            }
            else
            {
                _tipToStirCoroutine = StartCoroutine(DelayToTipStir());
            }
        }

        IEnumerator DelayToTipStir()
        {
            yield return new WaitForSeconds(1);
            TipStirObject.SetActive(true);
        }

        private void StartDragControl(GameObject target, PointerEventData eventData)
        {
            _dragStartPosition = eventData.position;
        }

        private void EndDragControl(GameObject target, PointerEventData eventData)
        {
            Vector2 dragVector = eventData.position - _dragStartPosition;
            // Counts only an upward swipe that is more vertical than horizontal: (10, 50) counts
            // and (60, 50) does not.
            if (dragVector.y > 0 && dragVector.y > Mathf.Abs(dragVector.x))
            {
                DragControlObject.gameObject.SetActive(false);
                MachineAnimator.PlayPour();
                PourEffect.Play(0.5f);
                Singleton<SodaFactoryPotController>.Instance.PourWater(2f, 0.5f);
                StopTip();
                PourEffect.Stop(2f, 1f);
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.液体倒入过滤机及关上过滤机);
            }
        }


        private void ButtonOnDown(GameObject target)
        {
            // A press counts only while the button is enabled and at least 1.5 seconds after the
            // last counted release.
            if (_canPressButton && Time.time - _lastClickTime > 1.5f)
            {
                MachineAnimator.PlayPushButton();
                _buttonPressStartTime = Time.time;
                Water.FullWater1();
                ButtonEffect.Stop(1f);
                _isPressing = true;

                SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机按钮开);
                SoundPlayManager.PlayLoopEffectSound(SodaEffectSounds.过滤机过滤);

                // Light 0 comes on as soon as the button goes down, if it isn't already on.
                if (!IndicatorLight[0].gameObject.activeSelf)
                {
                    IndicatorLight[0].Play();
                }
            }
        }

        private void ButtonOnUp(GameObject target)
        {
            // The animator's push bool is cleared on every release, even one that doesn't count.
            MachineAnimator.PlayButtonUp();
            if (_canPressButton && _isPressing)
            {
                _lastClickTime = Time.time;
                // Only a hold shorter than the time left is added: with 1.2 seconds done,
                // releasing after 1.0 (less than 1.8) brings the total to 2.2. A hold that reached
                // the end has already been finished by Update.
                if (Time.time - _buttonPressStartTime < PRESS_BUTTON_TIME - _pressTotalTime)
                {
                    _pressTotalTime += Time.time - _buttonPressStartTime;
                    Water.StopTweenWater();
                }
                _isPressing = false;

                SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机按钮关);
                SoundPlayManager.StopLoopEffectSound();
            }
        }

        IEnumerator FullAllWater()
        {
            // The camera moves at 0.5 seconds and again 4 seconds later; the next machine takes
            // over 3 seconds after that, 7.5 seconds after the fill.
            yield return new WaitForSeconds(0.5f);
            Water.FullOtherWater();

            SoundPlayManager.PlayEffectSound(SodaEffectSounds.过滤机液体流向制冷机到制冷设备接好);

            TweenCameraToNextPosition();
            yield return new WaitForSeconds(4f);
            TweenCameraToNextPosition();
            yield return new WaitForSeconds(3f);
            Singleton<SodaFactoryGameManager>.Instance.MoveToNextMachine();
        }

        private void TipToDrag()
        {
            TipDragObject.gameObject.SetActive(true);
        }

        private void StopDragTip()
        {
            TipDragObject.gameObject.SetActive(false);
        }
    }
}
