/*
 * Drives the labelling-stage hints. ExitGuide, reached through the "贴标签引导" notification, marks a
 * left or right swipe as guided and shows the matching slider hint. Update counts waitTime down
 * while either swipe is still unmarked and shows the squeeze hint each time the count reaches
 * zero. Once both swipes are marked, Update disables the component.
 */
using UnityEngine;

namespace Soda {
    public class ShowTip : MonoBehaviour {

        public bool isGuide = false;

        public bool isHasGuideLeftSlider;

        public bool isHasGuideRightSlider;

        /// <summary>
        /// The wait time.
        /// </summary>
        public float waitTime = 5;

        public void OnEnable () {
            // Subscribes on enable and unsubscribes in OnDisable, so notifications only reach an
            // enabled component.
            GNotify.GAME.Watch ("贴标签引导", this.ExitGuide);

    }

    public void OnDisable () {
            GNotify.GAME.Unwatch ("贴标签引导", this.ExitGuide);
        }

        public void BeginGuide () {
            waitTime = 5;
            isGuide = true;
        }

        public void ExitGuide (Notifier.Args data) {
            string direction = null;
            if (data != null) {
                // The direction comes from the notification's sender. A null argument or a
                // non-string sender leaves it null, and then no slider hint is shown.
                direction = data.sender as string;
            }
            if (direction == "左滑") {
                isHasGuideLeftSlider=true;
                Singleton<GuideControl>.Instance.SliderLeftGuide.SetActive (true);
            } else if (direction == "右滑") {
                isHasGuideRightSlider = true;
                Singleton<GuideControl>.Instance.SliderRightGuide.SetActive (true);
            }
            // Every notification restarts the countdown at 6 seconds, which delays the next
            // squeeze hint.
            waitTime = 6;
        }

        void Update () {
            if (isHasGuideLeftSlider==false) {
                waitTime -= Time.deltaTime;
                // After the hint fires, the timer restarts at 5, so the hint is re-activated about
                // every five seconds.
                if (waitTime <= 0) {
                    Singleton<GuideControl>.Instance.SqueezeGuide.SetActive(true);
                    waitTime = 5;
                }
            } 
            else if(isHasGuideRightSlider == false ){
                waitTime -= Time.deltaTime;
               if (waitTime <= 0) {
                    Singleton<GuideControl>.Instance.SqueezeGuide.SetActive(true);
                    waitTime = 5;
                }
            }
            else if(isHasGuideLeftSlider == true && isHasGuideRightSlider == true){
                enabled = false;
            }
        }
    }

}
