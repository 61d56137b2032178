using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Holds the on-screen guide hints (hand and arrow objects, e.g. with ShowSqueezeGuideUI)
    /// that the guide scripts show and hide: SqueezeGuide, SqueezeGuide1, ShowTip and PutOnTag.
    /// </summary>
    public class GuideControl : Singleton<GuideControl>
    {
        /// <summary>
        /// Hint to drag fruit in and squeeze (SqueezeGuide, ShowTip).
        /// </summary>
        public GameObject SqueezeGuide;

        /// <summary>
        /// Hint to press the squeezer again (SqueezeGuide1).
        /// </summary>
        public GameObject SqueezeGuide1;

        /// <summary>
        /// Hint to swipe left (ShowTip).
        /// </summary>
        public GameObject SliderLeftGuide;

        /// <summary>
        /// Hint to swipe right to smooth the label on (PutOnTag, ShowTip).
        /// </summary>
        public GameObject SliderRightGuide;
    }
}
