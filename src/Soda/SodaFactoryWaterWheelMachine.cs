/*
 * The machine step that adds water to the syrup. It routes its tip effect through the base class's
 * tip actions and listens to the water wheel. Pressing a scoop stops the tip; a callback of true
 * restarts it for the next press, while false moves the game to the next machine and reports
 * completion through DataCollection. The wheel is only initialised and armed once the camera tween
 * ends.
 */
namespace Soda {
    public class SodaFactoryWaterWheelMachine : SodaMachineBase {
        public SodaFactoryWaterWheel WaterWheel; //水车
        public SodaFactoryEffectItem TipEffect; //提示特效

        private void Start() {
            _tipAction = TipToPress;
            _stopTipAction = StopToTip;

            WaterWheel.OnStartPressCallback = RotateWheelBegin;
            WaterWheel.OnPressEndCallback = RotateWheelEnd;
        }

        private void Update() {
        }

        public override void StartMachine() {
            base.StartMachine();

            StartTip();
        }

        protected override void TweenCameraEnd() {
            base.TweenCameraEnd();

            WaterWheel.Init();

            WaterWheel.SetCanPress(true);

            SoundPlayManager.PlayGuideSound(SodaGuideSounds.该给糖浆加点清水了);
        }

        public override void StopMachine() {
            base.StopMachine();
            // Resetting on stop puts the wheel back at its first scoop with zero rotation.
            WaterWheel.ResetWaterWheel();
            StopToTip();
        }

        // 提示膨胀
        private void TipToPress() {
            TipEffect.Play(0f);
        }

        // 结束提示 
        private void StopToTip() {
            TipEffect.Stop(1);
        }

        // 开始旋转 
        private void RotateWheelBegin() {
            StopTip();
        }

        // 旋转完毕
        private void RotateWheelEnd(bool needTip) {
            if (needTip) {
                _stopTipAction = StopToTip;
                StartTip();

            } else {
                //旋转完毕水满了，下一步煮糖浆
                Singleton<SodaFactoryGameManager>.Instance.MoveToNextMachine();

                StopTip();

                DataCollection.SendCompleteAddWater();
            }
        }
    }
}
