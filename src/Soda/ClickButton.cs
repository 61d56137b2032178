/*
 * Animates a pressable button and a liquid level on one SkinnedMeshRenderer. Pointer events set
 * the button weight and call the callbacks with m_index. LiquidFlow tweens the liquid level, and
 * Update writes both values to blend shapes every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Soda
{
    public class ClickButton : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
    {
        public int m_index;              //索引
        public int m_buttonId;           //按键ID
        public bool isPointerDown = false;//是否按下
        public SkinnedMeshRenderer m_meshRenderer;  //角色的渲染器
        private float buttonWeight;                   //播放动画的遥感数值
        public int ClickTime;            //点击按钮的次数
        private float waitTime;
        private float pressTime = 10000.0f;



        private float targetLiquidHeight;
        private float liquidHeight;
        

        /// <summary>
        /// 按下事件
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // A second pointer down while the button is held is ignored, so the down callback runs
            // once per press.
            if (isPointerDown)
            {
                return;
            }
            isPointerDown = true;
            buttonWeight = 100.0f;
            pressTime = Time.time;
            if (m_clickCallBack != null)
            {
                m_clickCallBack(m_index);//调用回调 传入序列Index
            }
        }
        public UnityAction<int> m_clickCallBack;    //点击回调函数
        public UnityAction<int> m_clickUpCallBack;  //点击回调函数
        
        public void OnPointerUp(PointerEventData eventData)
        {
            buttonWeight = 0f;
            isPointerDown = false;
            if (m_clickUpCallBack!=null)
            {
                m_clickUpCallBack(m_index);//调用回调 传入序列Index
            }
        }
        public float percent;
        /// <summary>
        /// 出饮料
        /// </summary>
        public void LiquidFlow()
        {
            // Each call raises the target by 7 and tweens from the current level over one second;
            // three calls reach 21.
            targetLiquidHeight += 7f;
            DOTween.To(() => liquidHeight, x => liquidHeight = x, targetLiquidHeight, 1f).SetEase(Ease.Linear);
        }
        void Update()
        {
            // The liquid blend shape index is three below the button's, so button shape 5 drives
            // liquid shape 2.
            m_meshRenderer.SetBlendShapeWeight(m_buttonId-3, liquidHeight);
          m_meshRenderer.SetBlendShapeWeight(m_buttonId, buttonWeight);
        }
    }
}
