/*
 * Times the squeeze hint. BeginGuide starts a five-second countdown, after which Update shows the
 * hint once. ExitGuide is reached from the "榨汁阶段引导" notification or called directly. It hides the
 * hint and reads the message to decide whether the countdown continues; on a player's first run it
 * instead stores the guide key and shows the hint at once.
 */
using UnityEngine;

namespace Soda {
    public class SqueezeGuide : MonoBehaviour {

        public bool isGuide = false;

        public float waitTime = 5;

        public void Start () {
            GNotify.GAME.Watch ("榨汁阶段引导", this.ExitGuide);
        }

        public void OnDestroy () {
            GNotify.GAME.Unwatch ("榨汁阶段引导", this.ExitGuide);
        }

        public void BeginGuide () {
            waitTime = 5;
            isGuide = true;
        }

        public void ExitGuide (Notifier.Args data) {
            // The first call ever only records the guide key and shows the hint, skipping the
            // message handling below.
            if (ShowFirstEnterGuide ()) {
                return;
            }
            string message = null;
            if (data != null) {
                message = data.sender as string;
            }
            if (message == "引导成功") {
                isGuide = false;
            } else if (message == "引导失败") {
                isGuide = true;
            } else if (message == "榨汁") {
                Singleton<GuideControl>.Instance.SqueezeGuide.SetActive (false);
            } else {
                isGuide = false;
            }
            // Restarts the countdown just above five seconds. This only matters while isGuide
            // stays true, as after "引导失败" with fewer than two fruit types.
            waitTime = 5.2f;
            // Two or more fruit types stop the countdown, whatever the message said.
            if (Singleton<SodaSqueezeJuiceStage>.Instance.FruitType.Count >= 2) {
                isGuide = false;
            }
            Singleton<GuideControl>.Instance.SqueezeGuide.SetActive (false);
        }

        void Update () {
            if (isGuide == true) {
                waitTime -= Time.deltaTime;
                if (waitTime <= 0) {
                    Singleton<GuideControl>.Instance.SqueezeGuide.SetActive (true);
                    // isGuide is cleared here, so the hint appears once per countdown.
                    isGuide = false;
                    waitTime = 5;
                }
            }
        }
        public bool ShowFirstEnterGuide () {
            if (PlayerStorageData.GetHasGuide (SodaCommon.ZhaZhiGuide) == false) {
                PlayerStorageData.SetGuideKey (SodaCommon.ZhaZhiGuide);
                Singleton<GuideControl>.Instance.SqueezeGuide.SetActive (true);
                return true;
            }
            return false;
        }
    }

}
