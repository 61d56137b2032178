/*
 * Runs the cap-twisting step. SetTargetCap snaps a cap onto the bottle held by the
 * StageOfHatManage on this object, then attaches a SodaRotateObject whose drag deltas turn and
 * lower the cap. RotatedAngle builds up toward three full turns. When a drag ends, OneEndRotate
 * either finishes the cap or starts a five-second idle countdown, which Update uses to show the
 * hint effect. CompleteCallBack is called without a null check, so SetCallBack(UnityAction) must
 * run before the cap can finish.
 */
using UnityEngine;
using DG.Tweening;

namespace Soda
{
    public class Mediator : MonoBehaviour
    {
        float RotatedAngle;
        /// <summary>
        /// Three full turns, 1080 degrees, complete the cap.
        /// </summary>
        private float TargetRotateNum = 360 * 3;
        StageOfHatManage Stage;

        SodaRotateObject RotateObject;
        SodaCapObject TargetBottleCap;
       UnityEngine.Events.UnityAction CompleteCallBack;

        GameObject BottleHatPosition;

        /// <summary>
        /// Total drop of the cap at a full turn; the height offset grows linearly from 0 to this
        /// value.
        /// </summary>
        public float Heigh = -0.0135f;
        Vector3 DefaultPosotion;

        public void Start()
        {
            IsBeginGuide = false;
            IsGuideOver = false;

            Stage = GetComponent<StageOfHatManage>();
            // Stage and BottleHatPosition are assigned only here, so Start must have run before
            // SetTargetCap.
            BottleHatPosition = Stage.MoveEndPosition;

        }

      /// <summary>
      /// Sets up the call back.
      /// </summary>
      /// <param name="CallBack">Call back.</param>
        public void SetCallBack(UnityEngine.Events.UnityAction CallBack)
        {
            CompleteCallBack = CallBack;
        }

        bool IsBeginGuide = false;
        bool IsGuideOver = false;
        public float GuideTime;

        /// <summary>
        /// Sets the target cap.
        /// </summary>
        /// <param name="Cap">Cap.</param>
        public void SetTargetCap(GameObject Cap)
        {
            Stage.BeginGuide();
            GameObject Bottle =  Stage.GetTargetBottle(); 
            TargetBottleCap = Cap.GetComponent<SodaCapObject>();

            Stage.SetProductHatType(TargetBottleCap);

            Cap.transform.position = BottleHatPosition.transform.position;
            Cap.transform.SetParent(Bottle.transform);
            Cap.transform.localEulerAngles = Vector3.zero;

            // Captured after snapping, so every height offset and the final drop are measured from
            // the seated position.
            DefaultPosotion = Cap.transform.position;
            SetCallBack();
        }

        float _lastPlayStirSoundTime;



        public void SetCallBack()
        {

            Stage.CloseCollider(true);
            RotateObject = TargetBottleCap.gameObject.AddComponent<SodaRotateObject>();

            RotateObject.SetCanRotate(true);
            RotateObject.Init(Camera.main.WorldToScreenPoint(TargetBottleCap.transform.position), () =>
            {
                Stage.SetKeyValueGuide();
                IsBeginGuide = false;
            }, (float delta) =>
            {
                // Positive deltas are clamped to 0, so turning the other way neither rewinds the
                // angle nor spins the cap.
                delta = Mathf.Clamp(delta, float.NegativeInfinity, 0f);
                OnRotateStage(delta);
                // Example: at 540 degrees with Heigh of -0.0135, the cap sits 0.00675 below
                // DefaultPosotion.
                float heightOffset = RotatedAngle / TargetRotateNum * Heigh;
                RotateObject.transform.position = DefaultPosotion + new Vector3(0, heightOffset, 0);
                if (RotatedAngle >= TargetRotateNum)
                {
                    RotateObject.transform.DORotate(new Vector3(0, 180, 0), 0.1f).SetEase(Ease.Linear);
                }
                else
                {
                    // Plays the twist sound at most once every 0.75 seconds while the drag
                    // continues.
                    if ((Time.time - _lastPlayStirSoundTime) > 0.75f)
                    {
                        
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.旋转瓶塞);
                        _lastPlayStirSoundTime = Time.time;
                    }
                    RotateObject.transform.Rotate(new Vector3(0, -delta, 0));
                }
            }, OneEndRotate);


        }

        private void OnRotateStage(float delalt)
        {

            RotatedAngle -= delalt;
            // The cap of TargetRotateNum + 1 keeps the completion test reachable without letting
            // the angle grow without bound.
            RotatedAngle = Mathf.Clamp(RotatedAngle, 0, TargetRotateNum + 1);
        }



        private void OneEndRotate()
        {
            // Within the last tenth, 972 to 1080 degrees, the cap is finished with a 0.1 s tween,
            // and CompleteCallBack waits the same 0.1 s so it fires after the cap settles.
            if (RotatedAngle > TargetRotateNum * 0.9f && RotatedAngle < TargetRotateNum)
            {
                Stage.ShowEffect(false);
                RotateObject.transform.DOMove(DefaultPosotion + new Vector3(0, -0.0135f, 0), 0.1f, false).SetEase(Ease.Linear);
                RotateObject.transform.DORotate(new Vector3(0, 180, 0), 0.1f).SetEase(Ease.Linear);
                RotateObject.enabled = false;
                RotateObject = null;
                RotatedAngle = 0;
                DOVirtual.DelayedCall(0.1f, () =>
                 {

                     CompleteCallBack();
                 });

            }
            else if (RotatedAngle >= TargetRotateNum)
            {
                RotateObject.enabled = false;
                RotateObject = null;
               
                RotatedAngle = 0;
                CompleteCallBack();
                Stage.ShowEffect(false);
            }
            else
            {
                // Below 972 degrees the drag is left unfinished, and the idle countdown starts
                // from 5 seconds.
                IsBeginGuide = true;
                GuideTime = 5;
            }

        }

        public void Update()
        {
            // IsGuideOver is cleared only in Start, so the hint effect is shown at most once per
            // component.
            if (IsBeginGuide && !IsGuideOver)
            {
                GuideTime -= Time.deltaTime;
                if (GuideTime <= 0)
                {
                    GuideTime = 5;
                    IsBeginGuide = false;
                    IsGuideOver = true;
                    Stage.ShowEffect(true);
                }
            }
        }

    }
}
