/*
 * Shows or hides the second squeeze hint until its guide key is stored. The key is stored on a
 * hide after at least three shows, and from then on calls do nothing.
 */
using UnityEngine;

namespace Soda {
    public class SqueezeGuide1 : MonoBehaviour {


        public int GuideClickNum;

        public void ShowGuide (bool IsShow) {
            if (PlayerStorageData.GetHasGuide (SodaCommon.ZhaZhiGuide1) == false) {
                if (IsShow == true) {
                    GuideClickNum++;
                } else {
                    if (GuideClickNum >= 3) {
                        PlayerStorageData.SetGuideKey (SodaCommon.ZhaZhiGuide1);
                    }
                }

                Singleton<GuideControl>.Instance.SqueezeGuide1.SetActive (IsShow);
            }
        }
    }

}
