/*
 * Runs the welcome screen: Start sets up a pulsing start button, audio and analytics timing, and
 * hides the banner ad. A click plays a scripted intro once: it shrinks the button, flies the main
 * camera through two target cameras, slides the title, triggers the character animators and pours
 * soda. Two coroutines started at the moment of the click drive the rest of the timeline. After
 * 10.5 seconds the main soda scene loads.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Soda
{
    public class WelcomeSceneManager : MonoBehaviour
    {
        public Button StartButton;
        public Camera MainCamera;
        public Camera TargetCamera1;
        public Camera TargetCamera2;
        public Image TitleImage;
        public GameObject TitleEffect;
        public WelcomeSceneSpecialAudio CharacterAudio;
        public Animator[] CharactorAnimator;
        public SodaFactoryEffectItem PourWaterEffect;
        public SodaFactoryEffectItem PourCompleteEffect;
        public Renderer SodaRenderer1;
        public Renderer SodaRenderer2;
        public GameObject[] OtherAPPButtons;

        private void Start()
        {
            StartButton.onClick.AddListener(StartButtonOnClick);
            // Grows the button to full size over one second, then pulses it between 1 and 0.8
            // forever.
            StartButton.transform.DOScale(1, 1).OnComplete(() =>
            {
                StartButton.transform.DOScale(0.8f, 1).SetLoops(-1, LoopType.Yoyo);
            });

            SoundPlayManager.PlayBackgroundSound();
            SoundPlayManager.PlayGuideSound(SodaGuideSounds.汽水工厂);
            HelperSingleton<DataCollection>.Instance.Init();
            DataCollection.SendEventBegin(DataCollection.DataCollectionConfig.场景时长宝宝果汁商店play页面);
            Talmenix.Product.BannerAD.Hide();
        }

        private void OnDestroy()
        {
            StartButton.onClick.RemoveAllListeners();
        }

        private void StartButtonOnClick()
        {
            Talmenix.Uno.LazyEasyAccess<Talmenix.Product.BBProductAppControl>.Ins.Hide();
            Talmenix.Soda.AppInit.EndWelcome();
            for (int i = 0; i < OtherAPPButtons.Length; i++)
            {
                if (OtherAPPButtons[i] != null)
                    OtherAPPButtons[i].SetActive(false);
            }
            // Disabling the button keeps a second click from starting the coroutines and tweens
            // again.
            StartButton.interactable = false;
            DataCollection.SendClickStartButton();
            // Closes the play-page timing event opened in Start and opens one for the intro
            // animation.
            DataCollection.SendEventEnd(DataCollection.DataCollectionConfig.场景时长宝宝果汁商店play页面);
            DataCollection.SendEventBegin(DataCollection.DataCollectionConfig.场景时长宝宝果汁商店开场动画);
            // Kills the endless pulse first so it cannot fight the shrink tween.
            StartButton.transform.DOKill();
            // The camera moves run after the one-second shrink: 1.5 seconds to TargetCamera1, then
            // 1 second to TargetCamera2, finishing about 3.5 seconds after the click.
            StartButton.transform.DOScale(0, 1).OnComplete(() =>
            {
                MainCamera.transform.DOMove(TargetCamera1.transform.position, 1.5f);
                MainCamera.transform.DORotate(TargetCamera1.transform.eulerAngles, 1.5f).OnComplete(() =>
                {
                    SoundPlayManager.PlayGuideSound(SodaGuideSounds.快来买汽水啦汽水来咯);
                    MainCamera.transform.DOMove(TargetCamera2.transform.position, 1);
                    MainCamera.transform.DORotate(TargetCamera2.transform.eulerAngles, 1);
                });
                TitleImage.rectTransform.DOAnchorPosY(633, 0.5f);
                TitleEffect.transform.DOLocalMoveY(6, 0.5f);
                CharacterAudio.Play();
            });

            for (int i = 0; i < CharactorAnimator.Length; i++)
            {
                CharactorAnimator[i].SetTrigger("Play");
            }

            StartCoroutine(DelayEnterScene());
            StartCoroutine(PlayPourWater());
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击右侧水果);

            Talmenix.Uno.LazyEasyAccess<Talmenix.Product.BBProductAppControl>.Ins.EndWelcomeScene();
        }

        IEnumerator PlayPourWater()
        {
            PourWaterEffect.Play(5.5f);
            PourCompleteEffect.Play(7);
            PourWaterEffect.Stop(6.5f, 1);
            PourCompleteEffect.Stop(8, 1);

            // The level changes below rely on each renderer carrying a material whose name
            // contains this text.
            var water1 = Array.Find(SodaRenderer1.materials, x => x.name.Contains("欢迎界面液体"));
            var water2 = Array.Find(SodaRenderer2.materials, x => x.name.Contains("欢迎界面液体"));
            water1.SetFloat("_high", 0.15f);
            water2.SetFloat("_high", -0.05f);
            // Liquid levels start at 0.15 and -0.05, then after 5.5 seconds both ease to 0.1 over
            // one second.
            yield return new WaitForSeconds(5.5f);
            water1.DOFloat(0.1f, "_high", 1);
            water2.DOFloat(0.1f, "_high", 1);
        }

        IEnumerator DelayEnterScene()
        {
            // 10.5 seconds leaves time for the camera moves and the liquid tweens to finish before
            // the scene changes.
            yield return new WaitForSeconds(10.5f);
            LoadingScene.Load(ProjectScene.汽水主场景);
            DataCollection.SendPlayWelcomeAnimationEnd();
        }
    }
}
