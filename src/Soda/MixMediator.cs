using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Soda
{
    /// <summary>
    /// Runs the cap and label stage (GameMixStage) over the filled bottles: for each bottle in
    /// turn the conveyor brings it to the work spot, the child picks a cap and screws it on
    /// (StageOfHatManage), then picks a label and smooths it on (StickMarkStageManager), then
    /// picks a sticker for above it (StageOfStickStage). After the last bottle it reports the
    /// packaging done and calls the callback.
    /// </summary>
    public class MixMediator : MonoBehaviour
    {
        /// <summary>
        /// Seconds the camera takes to reach the cap and label view.
        /// </summary>
        private const float CAMERA_MOVE_TIME = 0.5f;

        /// <summary>
        /// Set once the first bottle is done, so the panels' intro scroll is not shown again.
        /// </summary>
        public bool UnScroll;

        /// <summary>
        /// The cap stage and the label stage.
        /// </summary>
        public GameMixStage MixStage;

        private UnityAction _callBack;
        private bool _isCapOn;
        private bool _isStickerOn;

        /// <summary>
        /// Starts the stage; CallBack runs once every bottle has its cap and label.
        /// </summary>
        public void SetCallBack(UnityAction CallBack)
        {
            _callBack = CallBack;
            StartCoroutine(RunStage());
        }

        private IEnumerator RunStage()
        {
            SodaMainManager main = Singleton<SodaMainManager>.Instance;
            main.SkinCameraControl.MoveCameraToPutHatStage();
            MixStage.PutHatStage.gameObject.SetActive(true);
            MixStage.StickStage.gameObject.SetActive(true);
            yield return new WaitForSeconds(CAMERA_MOVE_TIME);

            int bottleCount = main.SodaManage.ParentNode.transform.childCount;
            for (int i = 0; i < bottleCount; i++)
            {
                SodaProductObject bottle = main.SodaManage.GetBottle();

                main.CurrentSodaStage = SodaStage.压盖阶段;
                _isCapOn = false;
                MixStage.PutHatStage.CallBack = CapIsOn();
                main.MoveBottles.MoveToMiddlePositon(bottle.gameObject, ShowHatPanel());
                main.SodaFactoryControl.Run(0.2f, true);
                while (!_isCapOn)
                {
                    yield return null;
                }

                main.CurrentSodaStage = SodaStage.贴标阶段;
                MixStage.StickStage.CloseCollider(false);
                MixStage.StickStage.SetTargetBottle(bottle);
                yield return MixStage.StickStage.EnterStickStage();
                yield return MixStage.StickStage.WaitToStageEnd();

                main.CurrentSodaStage = SodaStage.上商标阶段;
                _isStickerOn = false;
                Singleton<StageOfStickStage>.Instance.CallBack = () => _isStickerOn = true;
                Singleton<SolaSubManager>.Instance.GeneratorSliderUiPrefabs(SliderUIType.上层商标);
                Singleton<SolaSubManager>.Instance.ShowOrHidePanel(true);
                yield return new WaitForSeconds(0.3f);
                Singleton<SolaSubManager>.Instance.BlockPlane.SetActive(false);
                while (!_isStickerOn)
                {
                    yield return null;
                }
                Singleton<SolaSubManager>.Instance.ShowOrHidePanel(false);
                UnScroll = true;
            }

            DataCollection.SendCompletePutTagOnBottle();
            _callBack();
        }

        /// <summary>
        /// Once the bottle is at the work spot: the conveyor stops, the cap drop zone opens and
        /// the cap panel slides in.
        /// </summary>
        private IEnumerator ShowHatPanel()
        {
            Singleton<SodaMainManager>.Instance.SodaFactoryControl.Stop();
            MixStage.PutHatStage.CloseCollider(false);
            Singleton<SolaSubManager>.Instance.GeneratorSliderUiPrefabs(SliderUIType.盖盖子);
            Singleton<SolaSubManager>.Instance.ShowOrHidePanel(true);
            yield return new WaitForSeconds(0.3f);
            Singleton<SolaSubManager>.Instance.BlockPlane.SetActive(false);
        }

        /// <summary>
        /// Started by the cap stage when the cap is on.
        /// </summary>
        private IEnumerator CapIsOn()
        {
            _isCapOn = true;
            yield break;
        }
    }
}
