/*
 * Runs a two-stage interactive machine. First the player turns a control to cool the water, then
 * pulls a handle down several times to pressurise it, then drags a valve to send the liquid on to
 * the next machine. When the camera reaches point 0, the rotate control is hooked up, but rotation
 * is enabled only when the animator enters its wait-to-cool state; entering the wait-to-press
 * state enables the handle. Gestures and tweens change only the fields _totalRotateAngle and
 * _pressControlAngle, and LateUpdate copies both onto the transforms while the machine runs. The
 * tip action pair is reassigned to the current stage's hint methods before StartTip is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Soda
{
    public class SodaFactoryCoolAndPressMachine : SodaMachineBase
    {
        /// <summary>
        /// Wrapper that sets the machine's animator parameters and reports when it enters the
        /// wait-to-cool and wait-to-press states.
        /// </summary>
        public SodaFactoryCoolAndPressMachineAnimatorController MachineAnimator;
        public SodaRotateObject RotateObject;

        public GameObject PressControl;
        public GameObject ValveObject;

        public Transform PressControlTransform;

        public Material WaterMaterial;
        public GameObject TipRotateObject;

        public SodaFactoryEffectItem ColdAirEffect;
        public Renderer FrostEffect;
        public Animator FrostAnimator;

        public SodaFactoryEffectItem PressEffect;
        public SodaFactoryEffectItem PressSmoke;
        /// <summary>
        /// One effect per press, played in order as indicator lamps, indexed by _pressCount.
        /// </summary>
        public SodaFactoryEffectItem[] PressCountEffect;

        public SodaFactoryEffectItem[] ColdEffect;
        public SodaFactoryEffectItem BubbleEffect;

        public SodaFactoryEffectItem ValveOpenEffect;
        public SodaFactoryEffectItem FlowBubbleEffect;
        /// <summary>
        /// Waypoints whose world positions form the path the flow bubble effect travels when the
        /// valve opens.
        /// </summary>
        public Transform[] FlowPath;

        public AudioSource GearWheelAudioSource;
        public AudioSource CoolAudioSource;

        public Animator WheelGearAnimator;

        public AudioSource CoolRotateControlAudioSource;

        /// <summary>
        /// Rotation needed to finish cooling: 1440 degrees is four full turns. _totalRotateAngle
        /// divided by this value is the frost clip's normalized time, so 720 degrees shows the
        /// frost at 0.5.
        /// </summary>
        private float ROTATE_CONTROL_ANGLE = 1440f;
        /// <summary>
        /// Number of presses needed; compared with _pressCount once each press's handle tween has
        /// reached 65.
        /// </summary>
        private float PRESS_TOTAL_NUMBER = 5;

        private bool _isRunning = false;
        /// <summary>
        /// Grows only from negative rotation deltas, so turning the other way never lowers it. It
        /// keeps its value across gestures until InitMachine.
        /// </summary>
        private float _totalRotateAngle = 0f;

        private bool _canPress = false;
        private bool _canOpenValve = false;
        private Vector2 _dragStartPos;
        /// <summary>
        /// Count of completed presses; also the index of the next lamp in PressCountEffect.
        /// </summary>
        private int _pressCount = 0;

        private Vector4 _frostVector;

        /// <summary>
        /// Time.time of the last rotate click sound, used to space those sounds at least 0.8
        /// seconds apart.
        /// </summary>
        private float _lastPlayRotateSoundTime = 0;

        /// <summary>
        /// Handle angle in degrees, written as the X rotation in LateUpdate. Dragging keeps it
        /// between 0 and 65, and tweens also set it.
        /// </summary>
        private float _pressControlAngle = 0;

        private Tweener _tipPressTweener;

        /// <summary>
        /// Set on the first counted delta of each rotate gesture so the cooling effects and sound
        /// start once per gesture; cleared when the gesture ends.
        /// </summary>
        private bool _hasRotateBefore = false;
        /// <summary>
        /// Marks a handle drag that began while pressing was allowed, so a drag begun earlier never
        /// counts.
        /// </summary>
        private bool _isPressing = false;

        void Start()
        {
            // Handlers are registered once; each one checks _canPress or _canOpenValve, so drags
            // made outside their stage do nothing.
            EventTriggerListener.Get(PressControl).onBeginDrag = OnBeginDragPressControl;
            EventTriggerListener.Get(PressControl).onDrag = OnDragPressControl;
            EventTriggerListener.Get(PressControl).onEndDrag = OnEndDragPressControl;

            EventTriggerListener.Get(ValveObject).onBeginDrag = OnBeginDragValveControl;
            EventTriggerListener.Get(ValveObject).onEndDrag = OnEndDragValveControl;

            // Runs when the animator enters its wait-to-cool state, which is what allows the
            // control to turn.
            MachineAnimator.SetWaitToCoolCallback(() =>
            {
                RotateObject.SetCanRotate(true);
            });

            // Runs on entering the wait-to-press state: it enables the handle and switches the
            // hint to the wobbling handle.
            MachineAnimator.SetWaitToPressCallback(() =>
            {
                _canPress = true;
                _tipAction = TipToPress;
                _stopTipAction = StopTipToPress;

                StartTip();
            });

            // The gear animation stays frozen until the first press sets its speed to 1.
            WheelGearAnimator.speed = 0;
        }

        void LateUpdate()
        {
            if (_isRunning)
            {
                // Rewriting both angles every frame keeps the transforms in step with the fields
                // whatever the animator does; once StopMachine clears _isRunning, they keep their
                // last pose.
                RotateObject.transform.localEulerAngles = new Vector3(0, 0, _totalRotateAngle);
                PressControlTransform.localEulerAngles = new Vector3(_pressControlAngle, 0, 0);
            }
        }

        public override void InitMachine()
        {
            base.InitMachine();
            // Clears the x, y and z of the frost mask and keeps w, so no frost shows at the start.
            _frostVector = FrostEffect.material.GetVector("_Mask");
            _frostVector.x = _frostVector.y = _frostVector.z = 0;
            FrostEffect.material.SetVector("_Mask", _frostVector);

            _totalRotateAngle = 0f;

            _hasRotateBefore = false;

            WheelGearAnimator.speed = 0;

            RotateObject.transform.localEulerAngles = Vector3.zero;

            _canPress = false;
            _pressCount = 0;
            _pressControlAngle = 0;

            // Puts the flow at -0.5, the value the valve tween runs from up to 0.6.
            WaterMaterial.SetFloat("_flow", -0.5f);

            // With speed 0 the frost clip plays no time of its own; it is a pose that
            // OnRotatingControl moves by calling Play with a normalized time.
            FrostAnimator.speed = 0;
            FrostAnimator.Play("冰冻", 0, 0);
        }

        public override void StartMachine()
        {
            base.StartMachine();

            MachineAnimator.PlayStartMachine();

            // Lets LateUpdate write the control and handle angles.
            _isRunning = true;

            SoundPlayManager.PlayGuideSound(SodaGuideSounds.现在开始做碳酸水啦先将水冷却, 1f);
        }

        public override void StopMachine()
        {
            base.StopMachine();
            PressEffect.Stop(1f);
            PressSmoke.Stop(1f);
            // Both hint stop methods are called, whichever stage was active.
            StopTipToPress();
            StopTipToRotate();
            _isRunning = false;
            GearWheelAudioSource.Stop();
            for (int i = 0; i < PressCountEffect.Length; i++)
            {
                PressCountEffect[i].Stop(1f);
            }
        }

        protected override void TweenCameraEnd()
        {
            base.TweenCameraEnd();
            if (_currentCameraPointIndex == 0)
            {
                // Passes the control's screen position from the main camera and the three gesture
                // callbacks; the control stays disabled until the wait-to-cool callback enables
                // it.
                RotateObject.Init(Singleton<SodaFactoryCameraController>.Instance.MainCamera.WorldToScreenPoint(RotateObject.transform.position),
                    OnRotateControlStart, OnRotatingControl, OnRotateControlEnd);

                _tipAction = TipToRotate;
                _stopTipAction = StopTipToRotate;

                TipToRotate();
            }
            else if (_currentCameraPointIndex == 1)
            {
                // The valve works only at camera point 1, which the camera moves to after the last
                // press.
                _canOpenValve = true;
            }
        }

        private void OnRotateControlStart()
        {
            StopTip();
        }

        private void OnRotatingControl(float deltaAngle)
        {
            // Only negative deltas count, and they are subtracted, so a delta of -10 adds 10
            // degrees.
            if (deltaAngle < 0)
            {
                _totalRotateAngle -= deltaAngle;

                FrostAnimator.Play("冰冻", 0, _totalRotateAngle / ROTATE_CONTROL_ANGLE);

                // The first counted delta of a gesture starts the cold air, cold effects, cooling
                // sound and the cooling bool.
                if (!_hasRotateBefore)
                {
                    _hasRotateBefore = true;
                    ColdAirEffect.Play();
                    CoolAudioSource.Play();
                    MachineAnimator.PlayCool();
                    for (int i = 0; i < ColdEffect.Length; i++)
                    {
                        ColdEffect[i].Play();
                    }
                }

                // A click plays at most once every 0.8 seconds, however many deltas arrive.
                if (Time.time - _lastPlayRotateSoundTime > 0.8f)
                {
                    CoolRotateControlAudioSource.Play();
                    _lastPlayRotateSoundTime = Time.time;
                }

                // Cooling completes only when the total reaches 1440 while the control can still
                // turn. This step disables it, sets the cool-complete trigger, clears the cooling
                // bool and starts the gear sound.
                if (_totalRotateAngle >= ROTATE_CONTROL_ANGLE && RotateObject.CanRotate)
                {
                    RotateObject.SetCanRotate(false);
                    MachineAnimator.PlayCoolComplete();
                    MachineAnimator.StopCool();
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.管道转换);
                    SoundPlayManager.PlayGuideSound(SodaGuideSounds.加入二氧化碳喝起来会凉凉的哦, 2f);
                    GearWheelAudioSource.Play();

                    DataCollection.SendCompleteCool();
                    CoolRotateControlAudioSource.Stop();
                }
            }
        }

        private void OnRotateControlEnd()
        {
            ColdAirEffect.Stop(1f);
            _hasRotateBefore = false;
            // If cooling stopped short, the cooling bool is cleared and the rotate hint restarts.
            // The angle is kept, so the next gesture carries on from it.
            if (_totalRotateAngle < ROTATE_CONTROL_ANGLE)
            {
                MachineAnimator.StopCool();
                _stopTipAction = StopTipToRotate;
                StartTip();
            }
            CoolRotateControlAudioSource.Stop();
        }

        private void OnBeginDragPressControl(GameObject target, PointerEventData eventData)
        {
            if (_canPress && !_isPressing)
            {
                // The start position lets OnEndDragPressControl tell whether the pointer ended
                // lower than it began.
                _dragStartPos = eventData.position;
                StopTip();

                SoundPlayManager.PlayEffectSound(SodaEffectSounds.加压把手);

                _isPressing = true;
            }
        }

        private void OnDragPressControl(GameObject target, PointerEventData eventData)
        {
            if (_canPress && _isPressing)
            {
                // Only downward pointer motion turns the handle: a delta.y of -20 adds 20 degrees,
                // and upward motion is ignored.
                if (eventData.delta.y < 0)
                {
                    _pressControlAngle -= eventData.delta.y;
                }
                if (_pressControlAngle < 0)
                {
                    _pressControlAngle = 0;
                }
                else if (_pressControlAngle > 65)
                {
                    _pressControlAngle = 65;
                    CompleteAPress();
                    _canPress = false;
                }
            }
        }

        private void OnEndDragPressControl(GameObject target, PointerEventData eventData)
        {
            if (_canPress && _isPressing)
            {
                // A drag that ends below where it started counts as a press even if the handle
                // never reached 65; CompleteAPress then tweens it the rest of the way.
                if ((eventData.position - _dragStartPos).y < 0)
                {
                    CompleteAPress();
                }
            }
            // Cleared on every drag end so that the next drag must start from
            // OnBeginDragPressControl.
            _isPressing = false;
        }

        private void CompleteAPress()
        {
            _isPressing = false;
            // Lamps light in press order; the last lamp gets a different sound.
            PressCountEffect[_pressCount].Play();
            _pressCount++;

            if (_pressCount < PressCountEffect.Length)
            {
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.过滤机进度指示灯);
            }
            else
            {
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.过滤机进度指示灯最后一个灯亮起);
            }
                

            PressEffect.Play();
            PressSmoke.Play();
            BubbleEffect.Play();
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.拉下加压手闸);          

            // The gear animation starts with the first press and keeps running.
            WheelGearAnimator.speed = 1f;

            // The handle tweens to 65 over 0.5 seconds. If presses remain it returns to 0 over
            // another 0.5 seconds, and only then does the animator get the not-complete trigger
            // and _canPress become true again.
            DOTween.To(() =>
            {
                return _pressControlAngle;
            }, (float x) =>
            {
                _pressControlAngle = x;
            }, 65, 0.5f).OnComplete(() =>
            {
                if (_pressCount < PRESS_TOTAL_NUMBER)
                {
                    DOTween.To(() =>
                    {
                        return _pressControlAngle;
                    }, (float x) =>
                    {
                        _pressControlAngle = x;
                    }, 0, 0.5f).OnComplete(() =>
                    {
                        MachineAnimator.PlayPressNotComplete();
                        _canPress = true;
                    });


                    _stopTipAction = StopTipToPress;

                    StartTip();
                }
                else
                {
                    // After the last press the camera moves on; at that point TweenCameraEnd
                    // enables the valve.
                    _canPress = false;

                    TweenCameraToNextPosition();

                    DataCollection.SendCompltetPress();
                }
            });

            MachineAnimator.PlayPress();
            // Cleared at once so that drags made during the tweens are ignored.
            _canPress = false;
        }

        private void OnBeginDragValveControl(GameObject target, PointerEventData eventData)
        {
            if (_canOpenValve)
            {
                // Reuses _dragStartPos; the valve is active only after pressing has ended, so the
                // two uses don't overlap.
                _dragStartPos = eventData.position;
            }
        }

        private void OnEndDragValveControl(GameObject target, PointerEventData eventData)
        {
            if (_canOpenValve)
            {
                Vector2 dragVector = eventData.position - _dragStartPos;
                // A drag counts if it moves left or up at all; (-5, -30) counts because x is
                // negative.
                if (dragVector.x < 0 || dragVector.y > 0)
                {
                    MachineAnimator.PlayPressComplete();
                    // The camera move is invoked by name one second later.
                    Invoke("TweenCameraToNextPosition", 1f);
                    // Flow tweens to 0.6 over 2.5 seconds. When it finishes, control passes to the
                    // next machine, the flow effects stop, and the animator resets 2.5 seconds
                    // after that.
                    WaterMaterial.DOFloat(0.6f, "_flow", 2.5f).OnComplete(() =>
                    {
                        Singleton<SodaFactoryGameManager>.Instance.MoveToNextMachine();
                        Invoke("ResetMachine", 2.5f);
                        FlowBubbleEffect.Stop(1f);
                        ValveOpenEffect.Stop(1f);
                    });
                    FlowBubbleEffect.Play();
                    ValveOpenEffect.Play();

                    Vector3[] flowArray = new Vector3[FlowPath.Length];

                    for (int i = 0; i < flowArray.Length; i++)
                    {
                        flowArray[i] = FlowPath[i].position;
                    }

                    // The bubble effect follows a Catmull-Rom curve through the waypoints in the
                    // same 2.5 seconds as the flow, facing a little ahead along the path.
                    FlowBubbleEffect.transform.DOPath(flowArray, 2.5f, PathType.CatmullRom).SetLookAt(0.01f);

                    // The valve opens once; InitMachine does not set this back, and only
                    // TweenCameraEnd does.
                    _canOpenValve = false;

                    StopTip();

                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.打开管道开关液体流向混合机);

                    DataCollection.SendCompltetOpenValve();
                }
            }
        }

        private void ResetMachine()
        {
            MachineAnimator.PlayReset();
        }

        private void TipToRotate()
        {
            TipRotateObject.gameObject.SetActive(true);
        }

        private void StopTipToRotate()
        {
            TipRotateObject.gameObject.SetActive(false);
        }

        private void TipToPress()
        {
            // Kills any earlier hint tween first, so only one tween wobbles the handle.
            if (_tipPressTweener != null)
            {
                _tipPressTweener.Kill(false);
            }

            // Goes to 35 degrees in 0.2 seconds and loops four times as a yoyo (out, back, out,
            // back), ending where it started after 0.8 seconds.
            _tipPressTweener = DOTween.To(() =>
            {
                return _pressControlAngle;
            }, (float x) =>
            {
                _pressControlAngle = x;
            }, 35, 0.2f).SetLoops(4, LoopType.Yoyo);
        }

        private void StopTipToPress()
        {
            if (_tipPressTweener != null)
            {
                // Kill with false leaves the angle where the tween was, without jumping to its
                // end.
                _tipPressTweener.Kill(false);
            }
        }
    }
}
