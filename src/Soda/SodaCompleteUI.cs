/*
 * Shows and hides the squeeze-complete confirm button when the squeeze-complete notification
 * arrives, and handles its press. Any sender other than "false" scales the button in and enables
 * clicks once the pop finishes; "false" disables clicks and scales it out. A press blocks input
 * through the manager's EventSystem, hides the button and starts the juice stage's closing
 * coroutine. After one second, showing and input are allowed again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Soda
{
    /// <summary>
    /// 压榨完成UI回调
    /// </summary>
    public class SodaCompleteUI : MonoBehaviour
    {
        /// <summary>
        /// UI对象
        /// </summary>
        public GameObject SodaCompleteUIElement;

        public void Awake()
        {
            // The Watch here is paired with the Unwatch in OnDestroy.
            IsCanShow = true;
            //UI
            EventTriggerListener.Get(SodaCompleteUIElement).onUp = SodaCompleteUIElementCallBack;
            //统一注册Show方法到压榨完成事件上  显示
            GNotify.GAME.Watch("压榨完成UI信号", ShowFruitMixCompleteUI);
        }
        public void OnDestroy()
        {
            //统一注销Show方法到压榨完成事件上
            GNotify.GAME.Unwatch("压榨完成UI信号", ShowFruitMixCompleteUI);
        }
        /// <summary>
        /// 显示完成UI  压榨中显示  非压榨中直接隐藏
        /// </summary>
        /// <param name="value"></param>
        public void ShowFruitMixCompleteUI(Notifier.Args value)
        {
            //可否显示UI
            if (!IsCanShow)
            {
                // While a press is being handled, IsCanShow is false and all show or hide signals
                // are dropped.
                return;
            }
            //此处不用object类型的broacasting 进行判断
            string signal = value.sender as string;
            //压榨
            if (signal != "false")
            {
                //若已经激活UI  直接跳出方法
                if (SodaCompleteUIElement.activeSelf)
                {
                    // If the button is already visible, a repeated show signal neither restarts
                    // the pop nor changes clicks.
                    return;
                }
                //显示
                SodaCompleteUIElement.transform.localScale = Vector3.zero;
                // Scale is set to zero before activation so the button does not flash at full size
                // before the OutBack pop.
                SodaCompleteUIElement.SetActive(true);
                //动画
                SodaCompleteUIElement.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    //能否点击按钮
                    CanClickButton = true;
                });
            }
            else
            {
                // Clicks are disabled at once, before the 0.2 s shrink, so the button cannot be
                // pressed while it hides.
                CanClickButton = false;
                //动画隐藏
                SodaCompleteUIElement.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SodaCompleteUIElement.SetActive(false);
                });
            }
        }
        public bool IsCanShow = true;//可否显示压榨完成UI
        public bool CanClickButton;//能否点击按钮
        /// <summary>
        /// 按钮时间
        /// </summary>
        /// <param name="obj"></param>
        public void SodaCompleteUIElementCallBack(GameObject obj)
        {
            if (!CanClickButton)
            {
                return;
            }
            // Both flags drop before any animation, so a second press or a new signal during the
            // hide is ignored.
            CanClickButton = false;
            IsCanShow = false;
            Singleton<SodaMainManager>.Instance.EventSystem.SetActive(false);
            //音效
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击打勾按钮);
            //隐藏UI动画
            SodaCompleteUIElement.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                //收起果汁机 收回三个水果
                StartCoroutine(Singleton<SodaSqueezeJuiceStage>.Instance.CloseUIAndCanBeOperatorSqueezeRobot());
                SodaCompleteUIElement.SetActive(false);
                // The true argument makes the delay ignore Time.timeScale; after one second,
                // showing and input are restored.
                DOVirtual.DelayedCall(1f, () =>
                {
                    IsCanShow = true;
                    Singleton<SodaMainManager>.Instance.EventSystem.SetActive(true);
                }, true);
            });
        }
    }
}
