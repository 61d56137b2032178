/*
 * Drives one press switch on a bottling machine. Pointer down sets blend shape id to 100, plays
 * the press sound and calls ClickDownCall with id. Pointer up resets the shape and calls
 * ClickUpCall. CanClick counts presses and on the twelfth one turns the switch off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Soda
{
    /// <summary>
    /// 按钮类，如果PC端允许多个按钮点击的话要注意
    /// </summary>
    public class ClickBottle : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
    {
        [Tooltip("点击按钮的控制位置")]
        public int id;  //点击按钮的ID 从1开始 
        bool IsClickDown;  //当前按钮是否正在按下状态 防止松开状态下继续触发
        [Tooltip("点击的水箱的次数")]
        public int ClickTime;    //水箱点击的次数
        public UnityAction<int> ClickUpCall;   //点击按钮松开所触发的回调函数
        public UnityAction<int> ClickDownCall;  //点击按钮按下所触发的回调函数
        public UnityAction<int> EffectCall;    //水箱用完自动触发的函数
        public SkinnedMeshRenderer MeshRenderShaper;  //角色的渲染器
        public GameObject Effect;  //特效
        /// <summary>
        /// 按下动画
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // With more than one active touch the press is ignored, so a second finger cannot
            // start it.
            if (Input.touchCount > 1)
            {
                return;
            }
            // This returns only when the button is already pressed and the component is disabled;
            // either condition alone still lets the press through.
            if (IsClickDown && !this.enabled)
            {
                return;
            }
            // The effect is switched off before ClickDownCall runs and on again after it, so it
            // ends up active whatever the callback set.
            Effect.SetActive(false);
            ClickDownCall(id);
            Effect.SetActive(true);
            MeshRenderShaper.SetBlendShapeWeight(id, 100f);
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击装瓶机开关按下);
            IsClickDown = true;
        }
        /// <summary>
        /// 松开动画
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (this.enabled)  
            {
                Effect.SetActive(false);
                MeshRenderShaper.SetBlendShapeWeight(id, 0f);
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击装瓶机开关放开);
                IsClickDown = false;
                ClickUpCall(id);
            }
        }
        /// <summary>
        /// 是否可以点击按钮
        /// </summary>
        /// <returns></returns>
        public bool CanClick()
        {
            ClickTime++;
            // Example: starting from 0, calls one to eleven return true. The twelfth makes
            // ClickTime 12, keeps the shape pressed, calls ClickUpCall, disables this component so
            // OnPointerUp does nothing more, stops the manager effect and calls EffectCall.
            if (ClickTime >= 12)
            {
                MeshRenderShaper.SetBlendShapeWeight(id, 100f);
                ClickUpCall(id);
                this.enabled = false;
                Singleton<BeverageManager>.Instance.StopEffect();
                EffectCall(id);

                return false;
            }
            return true;
        }

        /// <summary>
        /// 第二步教学显示特效  只有第一次点击的时候才显示
        /// </summary>
        /// <param name="show"></param>
        public void ShowGuideEffect(bool show = true)
        {
            Effect.SetActive(show);
        }
    }
}
