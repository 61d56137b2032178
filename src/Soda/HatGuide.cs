  /*
   * Controls the hat-guide hint. OnInitialized must hand over the effect node before ShowEffect or
   * BeginGuide is called. BeginGuide shows the node only while PlayerStorageData has no HatGuide
   * key, and SetKeyValue records that key, so later BeginGuide calls return false.
   */
  using UnityEngine;

namespace Soda
{
    public class HatGuide : MonoBehaviour
    {
        /// <summary>
        /// 展示特效粒子节点
        /// </summary>
        GameObject EffectNode;

        /// <summary>
        /// 接受指导者
        /// </summary>
        /// <param name="Node">Node.</param>
        public void OnInitialized(GameObject Node)
        {
            EffectNode = Node;
        }

        /// <summary>
        /// 显示粒子提示
        /// </summary>
        /// <param name="state">If set to <c>true</c> state.</param>
        public void ShowEffect(bool state)
        {
            EffectNode.SetActive(state);
        }

        public void SetKeyValue()
        {
            PlayerStorageData.SetGuideKey(SodaCommon.HatGuide);
        }

        /// <summary>
        /// True means the hint has just been shown.
        /// </summary>
        public bool BeginGuide()
        {
            if (!PlayerStorageData.GetHasGuide(SodaCommon.HatGuide))
            {
                EffectNode.SetActive(true);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
