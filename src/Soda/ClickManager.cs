/*
 * Drives the three-button pouring step. Bottle presses raise ClickNum, and Update polls it to run
 * one StartPourStage coroutine at a time. On the first presses of buttons 0 and 2, each step first
 * opens that side's pipe. Each step then pours into the matching SodaWaterTank, or drains the pipe
 * when that bottle can no longer be clicked. RemainCanBeClcik and the stored guide keys decide
 * when the per-button guide effects appear and when they stop for good. Releases stop the loop
 * sound and robot effect after a delay, and that delay depends on whether both pipes are open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    public class ClickManager : MonoBehaviour
    {
        /// <summary>
        /// Button ids whose bottles have not yet reported their effect; ids only leave the list,
        /// and an empty list stores the child guide key.
        /// </summary>
        private List<int> RemainCanBeClcik = new List<int>() { 0, 1, 2 };
        public GameObject LeftPipe;
        public GameObject RightPipe;
        public GameObject LeftReplace;
        public GameObject RightReplace;
        public SodaWaterTank[] SodaWaterTankAttribute;
        public ClickBottle[] ClickBottleList;
        /// <summary>
        /// Count of held presses; Update starts pour steps while it is above zero, and a release
        /// resets it to 0.
        /// </summary>
        public int ClickNum;
        /// <summary>
        /// Id of the most recently pressed bottle, used to index ClickBottleList and
        /// SodaWaterTankAttribute, so it must stay below both lengths.
        /// </summary>
        public int TargetNum;
        /// <summary>
        /// True while a StartPourStage coroutine runs; it stops Update from starting overlapping
        /// steps.
        /// </summary>
        public bool IsPourStage = false;
        private bool IsLeftPourOver = false;
        private bool IsRightPourOver = false;
        /// <summary>
        /// Stays true until a pour step starts after both side pipes have been opened.
        /// </summary>
        private bool isFirstPour = true;
        /// <summary>
        /// Pour steps counted across presses; it is not cleared on release, only when it reaches 6.
        /// </summary>
        public int Pourtime = 0;
        public GameObject AllEffect;

        private float WaitTime = 0;
        private Material LeftPipeMaterial;
        private Material RightPipeMaterial;
        private Material LeftReplaceMaterial;
        private Material RightReplaceMaterial;
        private bool IsGuideTrigger = false;

        private void Start()
        {
            // Each bottle reports press, release and effect completion back here with its own id.
            for (var i = 0; i < ClickBottleList.Length; i++)
            {
                ClickBottleList[i].ClickDownCall = ClickDownCallBack;
                ClickBottleList[i].ClickUpCall = ClickUpCallBack;
                ClickBottleList[i].EffectCall = RefreshCanBeClickList;
            }

            // Each pipe and its replacement must carry a material whose name contains the given
            // digits; Array.Find returns null otherwise, and the SetColor calls below would then
            // fail.
            LeftPipeMaterial = Array.Find(LeftPipe.GetComponent<SkinnedMeshRenderer>().materials, x => x.name.Contains("02"));
            RightPipeMaterial = Array.Find(RightPipe.GetComponent<SkinnedMeshRenderer>().materials, x => x.name.Contains("01"));
            LeftReplaceMaterial = Array.Find(LeftReplace.GetComponent<SkinnedMeshRenderer>().materials, x => x.name.Contains("02"));
            RightReplaceMaterial = Array.Find(RightReplace.GetComponent<SkinnedMeshRenderer>().materials, x => x.name.Contains("01"));

            // The left pipe takes liquid colour 0 and the right pipe takes colour 2; button 1 has
            // no pipe to tint.
            LeftPipeMaterial.SetColor("_Color", Singleton<BeverageManager>.Instance.GetLiquipColor(0));
            RightPipeMaterial.SetColor("_Color", Singleton<BeverageManager>.Instance.GetLiquipColor(2));
            LeftReplaceMaterial.SetColor("_Color", Singleton<BeverageManager>.Instance.GetLiquipColor(0));
            RightReplaceMaterial.SetColor("_Color", Singleton<BeverageManager>.Instance.GetLiquipColor(2));
        }

        public void ShowEffect()
        {
            if (!PlayerStorageData.GetHasGuide(SodaCommon.ButtonGuide))
            {
                AllEffect.SetActive(true);
            }
        }
        /// <summary>
        /// The first press anywhere hides the whole-button effect and stores the button guide key,
        /// so ShowEffect does nothing afterwards.
        /// </summary>
        public void ClickDownCallBack(int id)
        {
            CloseAllClickEffect();
            if (!PlayerStorageData.GetHasGuide(SodaCommon.ButtonGuide))
            {
                AllEffect.SetActive(false);
                PlayerStorageData.SetGuideKey(SodaCommon.ButtonGuide);
            }

            SoundPlayManager.PlayLoopEffectSound(SodaEffectSounds.饮料流出);
            TargetNum = id;
            // Update sees ClickNum above zero on the next frame and starts a pour step.
            ClickNum += 1;
        }

        public void ClickUpCallBack(int id)
        {
            if (ClickNum > 0) ClickNum -= 1;
            ClickNum = 0;
            // The short 0.01 s delay applies only when both pipes are open and either the
            // first-pour phase has ended or button 1 was released. Otherwise 0.51 s lets a running
            // 0.5 s pour step finish before the sound and effect stop.
            if (!(isFirstPour && TargetNum != 1) && IsLiquipOver()) WaitTime = 0.01f;
            else WaitTime = 0.51f;
            DOVirtual.DelayedCall(WaitTime, () =>
            {
                SoundPlayManager.StopLoopEffectSound();
                Singleton<BeverageManager>.Instance.PlayRobotDefaultAction();
                Singleton<BeverageManager>.Instance.StopEffect();
            });
        }

        public void ClickUpAllCallBack()
        {
            for (var i = 0; i < ClickBottleList.Length; i++)
            {
                // Releases every bottle with null event data.
                ClickBottleList[i].OnPointerUp(null);
            }
            if (ClickNum < 0) ClickNum = 0;
        }

        public void ShoweGuideEffect()
        {
            if (!PlayerStorageData.GetHasGuide(SodaCommon.ButtonChildGuide))
            {
                // Starts only after at least one id has left RemainCanBeClcik. Enabled bottles get
                // the guide effect and disabled ones have it hidden.
                if (RemainCanBeClcik.Count <= 2)
                {
                    for (var i = 0; i < ClickBottleList.Length; i++)
                    {
                        if (ClickBottleList[i].enabled)
                        {
                            Debug.LogError(i);

                            ClickBottleList[i].ShowGuideEffect(true);
                        }
                        else
                        {
                            ClickBottleList[i].ShowGuideEffect(false);
                        }
                    }
                }
            }
        }

        public void ShoweOneButtonGuideEffect()
        {
            if (!PlayerStorageData.GetHasGuide(SodaCommon.OneButtonChildGuide))
            {
                // Same check for the single-button guide, which applies once at most one id
                // remains; disabled bottles are left untouched.
                if (RemainCanBeClcik.Count <= 1)
                {
                    for (var i = 0; i < ClickBottleList.Length; i++)
                    {
                        if (ClickBottleList[i].enabled) ClickBottleList[i].ShowGuideEffect(true);
                    }
                }
            }
        }

        public void CloseAllClickEffect(bool isNoNeedKey = false)
        {
            // While the child guide key is unset, guide effects are hidden on enabled bottles
            // only. Passing true hides them on every bottle regardless of enabled state or key.
            if (!PlayerStorageData.GetHasGuide(SodaCommon.ButtonChildGuide))
            {
                for (var i = 0; i < ClickBottleList.Length; i++)
                {
                    if (ClickBottleList[i].enabled) ClickBottleList[i].ShowGuideEffect(false);
                }
            }
            if (isNoNeedKey)
            {
                for (var i = 0; i < ClickBottleList.Length; i++)
                {
                    ClickBottleList[i].ShowGuideEffect(false);
                }
            }
        }

        public void Update()
        {
            // Holding a button starts a new step on the first frame after the previous one clears
            // IsPourStage, so steps repeat about every 0.5 s, or 1 s when a pipe opens.
            if (ClickNum > 0 && !IsPourStage)
            {
                IsPourStage = true;
                StartCoroutine(StartPourStage());
            }
        }

        private IEnumerator StartPourStage()
        {
            // In the first-pour phase, the first step on button 0 or 2 sweeps that pipe's flow to
            // 0.5 over 0.5 s, then swaps the pipe for its replacement object. The flag is set at
            // once, so the sweep happens only once per side.
            if (isFirstPour)
            {
                if (!IsLeftPourOver && TargetNum == 0)
                {
                    LeftPipeMaterial.DOFloat(0.5f, "_flow", 0.5f).SetEase(Ease.Linear);
                    IsLeftPourOver = true;
                    LeftReplaceMaterial.DOFloat(0.5f, "_flow", 0.5f);
                    yield return new WaitForSeconds(0.5f);
                    LeftPipe.SetActive(false);
                    LeftReplace.SetActive(true);
                }
                else if (!IsRightPourOver && TargetNum == 2)
                {
                    RightPipeMaterial.DOFloat(0.5f, "_flow", 0.5f).SetEase(Ease.Linear);
                    IsRightPourOver = true;
                    RightReplaceMaterial.DOFloat(0.5f, "_flow", 0.5f);
                    yield return new WaitForSeconds(0.5f);
                    RightPipe.SetActive(false);
                    RightReplace.SetActive(true);
                }
                else if (IsLeftPourOver && IsRightPourOver)
                {
                    isFirstPour = false;
                }
            }
            // A bottle that can still be clicked pours. Otherwise the robot returns to idle, the
            // sound stops, that pipe drains and every guide effect is hidden.
            if (ClickBottleList[TargetNum].CanClick())
            {
                Singleton<BeverageManager>.Instance.PlayEffect();
                Singleton<BeverageManager>.Instance.PlayRobotPourAction();
            }
            else
            {
                Singleton<BeverageManager>.Instance.PlayRobotDefaultAction();
                SoundPlayManager.StopLoopEffectSound();
                IsGuideTrigger = true;
                ControlPipe(TargetNum);
                CloseAllClickEffect(true);
            }
            // These run on both branches. The tank ignores calls after its last layer, and the
            // null callback means nothing waits on its tween.
            Singleton<BeverageManager>.Instance.ControlLiquid(0, TargetNum);
            SodaWaterTankAttribute[TargetNum].SetSodaWaterTank(null);
            yield return new WaitForSeconds(0.5f);
            Pourtime++;
            // The sixth step forces a release of every bottle, stops the sound and liquid effect,
            // and replays the pour action. For example, six 0.5 s steps while holding one button
            // trigger this after about 3 s.
            if (Pourtime >= 6)
            {
                Pourtime = 0;
                ClickUpAllCallBack();
                Singleton<BeverageManager>.Instance.PlayRobotDefaultAction();
                SoundPlayManager.StopLoopEffectSound();
                Singleton<BeverageManager>.Instance.LiquidEffect.SetActive(false);
                Singleton<BeverageManager>.Instance.PlayRobotPourAction();
            }
            // The child guide reappears only after a step on a bottle that could no longer be
            // clicked.
            if (IsGuideTrigger && !PlayerStorageData.GetHasGuide(SodaCommon.ButtonChildGuide))
            {
                ShoweGuideEffect();
            }
            IsGuideTrigger = false;
            // Cleared last, so Update can start the next step only after this one has fully
            // finished.
            IsPourStage = false;
        }

        /// <summary>
        /// 控制管子
        /// </summary>
        /// <param name="buttonId"></param>
        public void ControlPipe(int buttonId)
        {
            // After 0.25 s, the replacement pipe's flow sweeps to -0.5 over 0.25 s. Button 1 has
            // no pipe, and other ids do nothing.
            DOVirtual.DelayedCall(0.25f, () =>
            {
                switch (buttonId)
                {
                    case 0:
                        LeftReplaceMaterial.DOFloat(-0.5f, "_flow", 0.25f).SetEase(Ease.Linear);
                        break;
                    case 1:
                        break;
                    case 2:
                        RightReplaceMaterial.DOFloat(-0.5f, "_flow", 0.25f).SetEase(Ease.Linear);
                        break;
                }
            });
        }

        private void RefreshCanBeClickList(int id)
        {
            // A repeated or unknown id is ignored. For example, after ids 0 and 2 report, one id
            // remains and the single-button guide can show. After all three report, the child
            // guide key is stored.
            if (RemainCanBeClcik.Contains(id))
            {
                RemainCanBeClcik.Remove(id);
            }
            if (RemainCanBeClcik.Count <= 0)
            {
                PlayerStorageData.SetGuideKey(SodaCommon.ButtonChildGuide);
            }
        }

        /// <summary>
        /// True once both side pipes have been opened in StartPourStage.
        /// </summary>
        private bool IsLiquipOver()
        {
            return IsLeftPourOver && IsRightPourOver;
        }
    }
}
