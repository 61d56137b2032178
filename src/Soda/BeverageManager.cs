/*
 * Runs the bottle-filling stage of the soda flow. Begin prepares it: it plays the machine's hat
 * animation, moves the camera, shows the pour slider and caches the factory, input and particle
 * references that the later steps use, so it must run before any pour. Each pour enters through
 * ControlLiquid with a colour id. That call tints the effect and the target bottle, fills it,
 * records that round's fruits and then starts PouringStage. PouringStage counts pours in PourTime
 * and moves the bottle along the conveyor with input blocked. After the sixth pour it hides the
 * stage and starts the CallBack enumerator; otherwise it reopens the slider.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Soda
{
    public class BeverageManager : Singleton<BeverageManager>
    {
        //装饮料的流程
        public const string AnimatorDefault = "默认动作";
        public const string AnimatorPutHatOn = "盖子盖上";
        public const string AnimatorPourLiquid = "0DJ_guanzhuangji3喷出汽水";
        public Animator YinShuiJi;
        public SodaProductObject TargetObject;
        public GameObject BlockPlane;
        /// <summary>
        /// Number of pours started so far. PouringStage increments it and ends the stage once it
        /// reaches 6; nothing here resets it.
        /// </summary>
        public int PourTime;
        /// <summary>
        /// While true, Update forces the machine back to its default animation every frame. It is
        /// on only during the bottle move of the final pour.
        /// </summary>
        private bool isPlayDefaultAction = false;
        public GameObject EventSystem;
        public ClickBottle[] ClicKButtons;
        public SodaFactoryConveyorController SodaFactory;
        public SodaManager SodaManage;
        public ClickManager ClickManage;
        public Transform TargetPotion;
        /// <summary>
        /// Enumerator started when the final pour finishes. SodaMainManager.OnPourStage assigns it
        /// an enumerator created from OnPutTagOnBottleStage.
        /// </summary>
        public IEnumerator CallBack;

        /// <summary>
        /// 灌溉效果
        /// </summary>
        public GameObject LiquidEffect;
        public GameObject BottlePutGuideEffect;
        public SodaFactoryEffectItem EffectItem;
        /// <summary>
        /// Cached from LiquidEffect in Begin. SetEffectColor and StopEffect read it, so they need
        /// Begin to have run first.
        /// </summary>
        private ParticleSystem Particle;
        [Tooltip ("液体颜色")]
        private Color LiquidColor;

        public IEnumerator Begin ()
        {
            YinShuiJi.Play (AnimatorPutHatOn);
            SodaFactory = SodaMainManager.Instance.SodaFactoryControl;
            // Waits 1.2 s after starting the hat animation before moving the camera, then 0.6 s
            // more before the guide sound and slider appear.
            yield return new WaitForSeconds (1.2f);
            SodaMainManager.Instance.SkinCameraControl.SkipCameraToPourStage ();
            yield return new WaitForSeconds (0.6f);
            SoundPlayManager.PlayGuideSound (SodaGuideSounds.开始包装果汁啦);
            Singleton<SolaSubManager>.Instance.GeneratorSliderUiPrefabs (SliderUIType.装饮料);
            SodaManage = SodaMainManager.Instance.SodaManage;
            EventSystem = SodaMainManager.Instance.EventSystem;
            Particle = LiquidEffect.GetComponent<ParticleSystem> ();
            Singleton<SolaSubManager>.Instance.SliderControl.ShowOrHideUiSlider (true);
        }

        /// <summary>
        /// 一次倒果汁的阶段结束
        /// </summary>
        public void PourStageOver ()
        {
            StartCoroutine (PouringStage ());
        }


        /// <returns>The stage.</returns>
        public IEnumerator PouringStage ()
        {
            // Incremented first so the checks below see this pour's number. On the sixth call
            // PourTime becomes 6, and both the >5 and the >=6 branches apply.
            PourTime++;
            PlayRobotDefaultAction ();
            SodaFactory.Run (0.2f);
            // The 1.2 s linear move matches the wait below, so the conveyor stops as the bottle
            // reaches TargetPotion.
            TargetObject.transform.DOMove (TargetPotion.position, 1.2f).SetEase (Ease.Linear);
            EventSystem.SetActive (false);
            BlockPlane.gameObject.SetActive (true);
            GuideSound.Instance.PlayAfterPourIntoBottleSound ();
            if (PourTime > 5)
            {
                isPlayDefaultAction = true;
            }
            yield return new WaitForSeconds (1.2f);
            
            SodaFactory.Stop ();
            Singleton<SolaSubManager>.Instance.BlockPlane.SetActive (false);
            // Final pour: the animation hold is released, the panel and bottle parent are hidden,
            // and the next stage's enumerator is started.
            if (PourTime >= 6)
            {
                
                isPlayDefaultAction = false;
                EventSystem.SetActive (false);
                PlayRobotDefaultAction ();
                Singleton<SolaSubManager>.Instance.BlockPlane.SetActive (true);
                yield return new WaitForSeconds (0.6f);
                PlayRobotDefaultAction ();
                SodaFactory.Stop ();
                Singleton<SolaSubManager>.Instance.ShowOrHidePanel (false);
                SodaManage.ParentNode.SetActive (false);
                StartCoroutine (CallBack);
                DataCollection.SendPourJuiceComplete ();
            } else
            {
                // Not the last pour: a fresh slider is generated, and the panel and input are
                // restored for the next colour.
                PlayRobotDefaultAction ();
                Singleton<SolaSubManager>.Instance.GeneratorSliderUiPrefabs (SliderUIType.装饮料);
                Singleton<SolaSubManager>.Instance.ShowOrHidePanel (true);
                SodaMainManager.Instance.EventSystem.SetActive (true);
            }
        }

        /// <summary>
        /// 控制倒果汁
        /// </summary>
        /// <param name="clicktime">Clicktime.</param>
        /// <param name="id">Identifier.</param>
        public void ControlLiquid (int clicktime, int id)
        {
            // id indexes ColorList, which SodaMainManager.Start sizes to 3, so valid ids are 0 to
            // 2. The same id selects the fruit round in SetFruitMixType.
            SetEffectColor (SodaMainManager.Instance.ColorList [id]);
            // Filling, fruit recording and the next PouringStage all wait for SetLayerColorSoda to
            // invoke this delegate.
            Singleton<BeverageManager>.Instance.TargetObject.SetLayerColorSoda (SodaMainManager.Instance.ColorList [id], 
                delegate
                {
                    TargetObject.FillingSoda (SodaMainManager.Instance.ColorList [id]);
                    SetFruitMixType (id);
                    PourStageOver ();
                });
        }

        private void Update ()
        {
            if (isPlayDefaultAction)
            {
                PlayRobotDefaultAction ();
            }
        }

        public void SetFruitMixType (int id)
        {
            // Colour id is squeeze round id: its fruits run from the previous round's end to its own.
            List<int> roundEnd = SodaMainManager.Instance.SodaFruitRoundEnd;
            // Round id covers fruit indices from roundEnd[id-1] up to but not including
            // roundEnd[id]. Example: roundEnd [2, 5, 6] with id 1 gives indices 2, 3 and 4; id 0
            // gives 0 and 1.
            for (int i = id == 0 ? 0 : roundEnd [id - 1]; i < roundEnd [id]; i++)
            {
                TargetObject.SetSodaFruitMix (SodaMainManager.Instance.SodaFruitTypeList [i]);
            }
        }

        /// <summary>
        /// Sets the color of the effect.
        /// </summary>
        /// <param name="color">Color.</param>
        public void SetEffectColor (Color color)
        {
            Particle.startColor = color;
        }
        /// <summary>
        /// 动画机器人播放默认动画
        /// </summary>
        public void PlayRobotDefaultAction ()
        {
            // The state check keeps repeated calls, such as those from Update, from restarting the
            // default animation each frame.
            if (!YinShuiJi.GetCurrentAnimatorStateInfo(0).IsName(AnimatorDefault))
            {
                YinShuiJi.Play (AnimatorDefault);
            }
        }
        /// <summary>
        /// 动画机器人播放倒动画
        /// </summary>
        public void PlayRobotPourAction ()
        {
            YinShuiJi.Play (AnimatorPourLiquid);
        }


        /// <summary>
        /// Stops the effect.
        /// </summary>
        public void StopEffect ()
        {
            EffectItem.Stop (Particle.duration);
        }

        public void PlayEffect ()
        {
            EffectItem.Play (0);
        }
        /// <summary>
        /// 倒果汁之前指引
        /// </summary>
        /// <param name="IsShow">If set to <c>true</c> is show.</param>
        public void PutGuidePositionEffect (bool IsShow)
        {
            BottlePutGuideEffect.SetActive (IsShow);
            // Hiding the placement guide hands off to ClickManage's effect.
            if (IsShow == false) {
                ClickManage.ShowEffect ();
            }
        }

        public Color GetLiquipColor (int id)
        {
            return SodaMainManager.Instance.ColorList [id];
        }
    }
}
