using UnityEngine;

namespace Soda {
    public class SqueezeGuide1 : MonoBehaviour {


        public int GuideClickNum;

        public void ShowGuide (bool IsShow) {
            if (PlayerStorageData.GetHasGuide ("榨汁次数引导") == false) {
                if (IsShow == true) {
                    GuideClickNum++;
                } else {
                    if (GuideClickNum >= 3) {
                        PlayerStorageData.SetGuideKey ("榨汁次数引导");
                    }
                }

                Singleton<GuideControl>.Instance.SqueezeGuide1.SetActive (IsShow);
            }
        }
    }

}
