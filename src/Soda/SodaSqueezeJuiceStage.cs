/*
 * Runs the juicing stage over three rounds. Start wires the press and cart callbacks and sends in
 * the first cart; when it arrives, BeginInteractive moves the camera and opens the fruit slider.
 * Each placed fruit passes through ThrowFruitIntoRobot, and the fifth one closes the UI and
 * enables the press. Each squeeze runs SqueezeStageBegin, which colors the juice from FruitType
 * and fills one tank level. Every third squeeze ends the round and swaps carts, and after the
 * third round CallBack is invoked.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Soda {

    public class SodaSqueezeJuiceStage : Singleton<SodaSqueezeJuiceStage> {

        /// <summary>
        /// The time scale.
        /// </summary>
        public float TimeScale;

        /// <summary>
        /// The complete time.
        /// </summary>
        public int CompleteTime;

        public SodaSqueezeControl SqueezeControl;

        public FruitMixStage FruitMix;

        public int PutFruitTime;

        public int ClickRobotTime;

        public SodaCarManager CarManager;

        /// <summary>
        /// The robot.
        /// </summary>
        public Animator Robot;

        /// <summary>
        /// The call back.
        /// </summary>
        public UnityAction CallBack;

        public GameObject EventSytem;

        public GameObject TargetObject;

        private bool IsFirstCarEnter;

        public GameObject JuiceEffect;

        private ParticleSystem JuiceParticle;

        private SkinCamera SkinCameraManager;

        public GameObject ExitJuiceEffect;

        public ColorConfigure ColorMixResult;

        public List<SodaFruitType> FruitType;

        public SqueezeGuide SqueezeGuideManager;

        public SqueezeGuide1 SqueezeGuide1Manager;

        public void Start () {
            TimeScale = 1f;
            IsFirstCarEnter = true;
            // These callbacks are set before the first cart is sent, because its arrival invokes
            // CarManager.CallBack without a null check.
            SqueezeControl.DragBegin = HideGuide;
            SqueezeControl.m_callBack = SqueezeStage;
            CarManager.CallBack = BeginInteractive;
            CarManager.CarEnterFruitMixStage ();
            EventSytem = Singleton<SodaMainManager>.Instance.EventSystem;
            JuiceParticle = JuiceEffect.GetComponent<ParticleSystem> ();
            SkinCameraManager = Singleton<SodaMainManager>.Instance.SkinCameraControl;
        }

        public void BeginInteractive () {

            // Only the first arrival opens the lid and plays the intro sounds here. In later
            // rounds the lid is opened when the previous round ends, and the camera move uses the
            // 0.45 TimeScale set there.
            if (IsFirstCarEnter == true) {
                SkinCameraManager.FruitMixCamera (() => {
                    Robot.Play ("打开");
                    SoundPlayManager.PlayEffectSound (SodaEffectSounds.榨汁机开盖);
                    Singleton<SolaSubManager>.Instance.GeneratorSliderUiPrefabs (SliderUIType.水果混合汽水);
                    Singleton<SolaSubManager>.Instance.SliderControl.ShowOrHideUiSlider (true);
                    SoundPlayManager.PlayGuideSound (SodaGuideSounds.加入你喜欢的水果就是美味的果汁啦);
                }, TimeScale);
                IsFirstCarEnter = false;
            } else {
                SkinCameraManager.FruitMixCamera (() => {
                    Singleton<SolaSubManager>.Instance.GeneratorSliderUiPrefabs (SliderUIType.水果混合汽水);
                    Singleton<SolaSubManager>.Instance.SliderControl.ShowOrHideUiSlider (true);
                    Robot.Play ("打开");
                    Singleton<SolaSubManager>.Instance.SliderControl.ShowOrHideUiSlider (true);
                }, TimeScale);
            }
        }


        /// <summary>
        /// 将一个果肉之后放在压榨小车所有果肉之后
        /// </summary>
        public void PutOnFruitInSodaBin () {
            StartCoroutine (ThrowFruitIntoRobot ());
        }

        /// <summary>
        /// 将水果放置到小车水果列表中
        /// </summary>
        /// <returns>The fruit into robot.</returns>
        public IEnumerator ThrowFruitIntoRobot () {
            yield return null;
            // PutFruitTime counts the fruits placed this round and goes back to 0 when the cart is
            // carried away.
            PutFruitTime++;
            // The first fruit starts the squeeze-hint countdown in SqueezeGuide.
            if (PutFruitTime == 1) {
                Singleton<SolaSubManager>.Instance.BlockPlane.SetActive (false);
                SqueezeGuideManager.BeginGuide();
            }
            // From the second fruit on, SqueezeGuide is told to exit and the UI signal carries
            // "null". From the fifth fruit on, the signal carries "false", and the UI is locked
            // while control passes to the press.
            if (PutFruitTime >= 2) {
                SqueezeGuideManager.ExitGuide(null);
                Singleton<SolaSubManager>.Instance.BlockPlane.SetActive (false);
                string proString = "null";
                if (PutFruitTime >= 5) {
                    proString = "false";
                    StartCoroutine(CloseUIAndCanBeOperatorSqueezeRobot());
                }
                GNotify.GAME.Send("压榨完成UI信号", proString);
            }

        }

        public void SqueezeStage () {
            StartCoroutine (SqueezeStageBegin ());
        }

        /// <summary>
        ///进行一次压榨操作
        /// </summary>
        /// <returns>The stage begin.</returns>
        public IEnumerator SqueezeStageBegin () {
            JuiceEffect.SetActive (false);
            Robot.Play ("完全封闭");
            Singleton<SodaMainManager>.Instance.SodaManage.ScaleSmallFruit ();
            yield return new WaitForSeconds (0.02f);
            ClickRobotTime++;
            // Disabling the press also resets it through its OnDisable. It is re-enabled before
            // the next squeeze can be detected.
            SqueezeControl.enabled = false;
            Color JuiceEffectColor = Color.yellow;
            // With fewer than three fruit types, the first two are paired; otherwise the whole
            // list is mixed. Both branches replace the yellow starting value.
            if (FruitType.Count < 3) {

                JuiceEffectColor = ColorMixResult.InteractiveFruitColor (FruitType[0], FruitType[1]);
            } else {

                JuiceEffectColor = ColorMixResult.MixColor (FruitType);
            }
            // CompleteTime is the round number (0 to 2), so each round's color goes into its own
            // ColorList slot, and the particles below read it from there.
            Singleton<SodaMainManager>.Instance.ColorList[CompleteTime] = JuiceEffectColor;

            ExitJuiceEffect.SetActive (false);
            // The effect is toggled off and on so its particle systems are re-enabled for this
            // squeeze before they are recolored.
            ExitJuiceEffect.SetActive (true);
            JuiceEffect.SetActive (true);
            foreach (var particle in ExitJuiceEffect.GetComponentsInChildren<ParticleSystem> ()) {
                particle.startColor = Singleton<SodaMainManager>.Instance.ColorList[CompleteTime];
            }
            JuiceParticle.startColor = Singleton<SodaMainManager>.Instance.ColorList[CompleteTime];
            SoundPlayManager.PlayEffectSound (SodaEffectSounds.压榨);
            // ClickRobotTime % 3 is the squeeze number within the round. For example, the 4th
            // squeeze gives 1 and a scale of 1.2, and the 5th gives 2.4; the third squeeze of a
            // round skips scaling.
            if (ClickRobotTime % 3 != 0) {
                Singleton<SodaMainManager>.Instance.SodaManage.ScaleFruitNode (ClickRobotTime % 3 * 1.2f);
            }
            // Waits for the tank-fill coroutine, about two thirds of a second, before deciding
            // whether the round is over.
            yield return StartCoroutine (FruitMix.FruitMixProcess (JuiceEffectColor));
            if (ClickRobotTime % 3 == 0) {
                // Records the current SodaFruitTypeList count as the point where this round ends.
                Singleton<SodaMainManager>.Instance.SodaFruitRoundEnd.Add (Singleton<SodaMainManager>.Instance.SodaFruitTypeList.Count);
                FruitType.Clear ();
                // A new empty list replaces the old one, so the next round starts with no fruit
                // types.
                FruitType = new List<SodaFruitType> ();
                Singleton<SodaMainManager>.Instance.SodaManage.ClearFruitNode ();
                yield return new WaitForSeconds (0.35f);
                yield return CarManager.CarryAwaySodaBin ();
                Singleton<SolaSubManager>.Instance.BlockPlane.SetActive (false);
                PutFruitTime = 0;
                CompleteTime++;
                // After the third round the stage ends. Otherwise the lid reopens, later camera
                // moves use a TimeScale of 0.45, and the next cart is sent; its arrival calls
                // BeginInteractive again.
                if (CompleteTime >= 3) {
                    CallBack();
                    DataCollection.SendSqueezeComplete();
                } else {
                    SoundPlayManager.PlayEffectSound (SodaEffectSounds.榨汁机开盖);
                    Robot.Play ("打开");
                    TimeScale = 0.45f;
                    CarManager.CarEnterFruitMixStage ();
                    yield return new WaitForSeconds (5);
                }
            } else {
                Robot.Play ("反向半封闭");
                // Input is off during the 0.8-second lid animation, and then the press is enabled
                // for the next squeeze of this round.
                EventSytem.SetActive (false);
                yield return new WaitForSeconds (0.8f);
                SqueezeGuide1Manager.ShowGuide (true);
                EventSytem.SetActive (true);
                SqueezeControl.enabled = true; //压榨
            }
        }


        /// <summary>
        /// 关闭UI界面，并且可以操作压榨机器人
        /// </summary>
        /// <returns>The UI and can be operator squeeze robot.</returns>
        public IEnumerator CloseUIAndCanBeOperatorSqueezeRobot () {
            // Runs once per round, from the fifth fruit. Input is blocked while the panel hides
            // and the lid lowers, then the camera moves and the press and its hint are enabled.
            EventSytem.SetActive (false);
            Singleton<SolaSubManager>.Instance.ShowOrHidePanel (false);
            Singleton<SolaSubManager>.Instance.BlockPlane.SetActive (true);
            yield return new WaitForSeconds (0.2f);
            SoundPlayManager.PlayEffectSound (SodaEffectSounds.盖子盖下);
            Robot.Play ("半封闭");
            yield return new WaitForSeconds (1.0f);
            EventSytem.SetActive (true);
            SkinCameraManager.FruitMixTwoCamera (null);
            yield return new WaitForSeconds (1.0f);
            SqueezeControl.enabled = true; //压榨
            SqueezeGuide1Manager.ShowGuide (true);
            DataCollection.SendCompeteFruitNum(FruitType.Count);
        }

        /// <summary>
        /// 隐藏引导信号
        /// </summary>
        public void HideGuide () {
            SqueezeGuide1Manager.ShowGuide (false);
        }

    }

}
