/*
 * Drives the shared pot through the syrup steps. It animates the liquid shader's "_high" level and
 * colour properties with DOTween, starts and stops the attached effect items, follows stirring
 * input, and moves the pot along per-machine paths. Other classes reach it through the singleton
 * instance; each water-wheel scoop, for example, takes the level tween from AddWater and plays it
 * in pieces. Boiling keeps one tween in _liquidTweener, which InitPot clears and
 * StopBoilSugerWater pauses, so a boil can be resumed across calls.
 */
using UnityEngine;
using DG.Tweening;

namespace Soda {
    public class SodaFactoryPotController : Singleton<SodaFactoryPotController> {
        public SodaRotateObject StirObject;
        public Transform IngredientsParent;
        public Renderer LiquidRenderer;
        public PotPathData[] PathData;
        public Renderer StirEffect;
        public SodaFactoryEffectItem CompleteEffect; //做完的特效
        public SodaFactoryEffectItem BoilSmokeEffect;
        public SodaFactoryEffectItem BoilBubblesEffect;
        public SodaFactoryEffectItem StirMachineEffect;
        public SodaFactoryEffectItem AddItemEffect;
        public SodaFactoryEffectItem PourWaterEffect;
        public DynamicWater StirWaterPlane;
        public SodaFactoryEffectItem EssenceEffect; //加入精华的特效

        public SodaFactoryEffectItem ImpurityEffect; //加水倒下去的水花特效

        public SodaFactoryEffectItem StirWaterEffect; //搅拌时冒出来的粉色特效

        /// <summary>
        /// Captured in Start; ResetParent relies on it, so a call made before Start would detach
        /// the pot from any parent.
        /// </summary>
        private Transform _originalParent;
        /// <summary>
        /// Boil level tween: null makes the next BoilSugerWater build a fresh one, otherwise that
        /// call resumes this one.
        /// </summary>
        private Tweener _liquidTweener;
        private System.Action _boilSugerWaterCompleteCallback;
        private float _lastPlayStirSoundTime;
        /// <summary>
        /// Colour that every stirred colour property blends toward, read from "_Color5" when a stir
        /// starts.
        /// </summary>
        private Color _targetTweenColor;

        private void Start() {
            _originalParent = transform.parent;
        }

        public void SetParent(Transform parent, bool needReset = true) {
            transform.SetParent(parent);

            if (needReset) {
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
            }
        }

        public void ResetParent() {
            transform.SetParent(_originalParent);
        }

        public void InitPot() {
            // Sets the level back to zero and drops the old boil tween reference, so the next boil
            // builds a new tween from zero.
            LiquidRenderer.material.SetFloat("_high", 0);
            LiquidRenderer.material.color = new Color32(255, 239, 118, 190);
            _liquidTweener = null;
        }

        public void SetBoilSugerWaterCallback(System.Action callback) {
            _boilSugerWaterCompleteCallback = callback;
        }

        public void BoilSugerWater(float boilTime) {
            BoilSmokeEffect.Play(0f);
            BoilBubblesEffect.Play(0f);

            // The first call builds a linear tween from the current "_high" to 0.09 over boilTime;
            // later calls only resume that tween, so boilTime is ignored then.
            if (_liquidTweener == null) {
                _liquidTweener = LiquidRenderer.material.DOFloat(0.09f, "_high", boilTime).SetEase(Ease.Linear)
                    .OnComplete(() => {
                        BoilSmokeEffect.Stop(1);
                        BoilBubblesEffect.Stop(1);

                        CompleteEffect.Play(0f);
                        CompleteEffect.Stop(1f, 1);

                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆做完时的闪亮);

                        if (_boilSugerWaterCompleteCallback != null) {
                            _boilSugerWaterCompleteCallback();
                        }
                    });
            }
            else {
                _liquidTweener.Play();
            }
        }

        /// <summary>
        /// Pauses _liquidTweener, so BoilSugerWater must have run since the last InitPot, or the
        /// tweener is null.
        /// </summary>
        public void StopBoilSugerWater() {
            BoilSmokeEffect.Stop(1);
            BoilBubblesEffect.Stop(1);
            _liquidTweener.Pause();
        }

        /// <summary>
        /// Adds 0.022 to whatever "_high" is when the tween starts (relative), then fades "_Color"
        /// to "_Color1". Playback is left to the caller; a scoop pauses it at once and plays it
        /// only while pouring.
        /// </summary>
        public Tweener AddWater(float duration, float delay) {
            return LiquidRenderer.material.DOFloat(0.022f, "_high", duration).SetDelay(delay).SetEase(Ease.Linear)
                .SetRelative()
                .OnComplete(() => {
                    LiquidRenderer.material.DOColor(LiquidRenderer.material.GetColor("_Color1"), "_Color", 0.5f);
                });
        }

        public void PourWater(float duration, float delay) {
            // Drains to an absolute level of -0.23 rather than by a relative step, so the result
            // does not depend on how full the pot was.
            LiquidRenderer.material.DOFloat(-0.23f, "_high", duration).SetDelay(delay).SetEase(Ease.Linear);
            PourWaterEffect.Play(delay);

            PourWaterEffect.Stop(duration + delay + 3f, 3f);
            //杂质
            ImpurityEffect.Play(delay);
            ImpurityEffect.Stop(duration + delay, 0.5f);
        }



        /// <summary>
        /// targetAngle is the total stirring, in the same units as the deltas, needed to reach the
        /// target colour fully; with zero, any positive stir jumps straight to it.
        /// </summary>
        public void StirWater(float targetAngle, System.Action<float> stiring, System.Action stirend) {
            StirObject.gameObject.SetActive(true);
            StirObject.SetCanRotate(true);

            StirWaterPlane.gameObject.SetActive(true);

            StirEffect.material.SetFloat("_BumpScale", 0);

            // Start colours are sampled once, so each update blends from the original values
            // instead of compounding on already blended ones.
            _targetTweenColor = LiquidRenderer.material.GetColor("_Color5");
            Color color = LiquidRenderer.material.GetColor("_Color");
            Color color1 = LiquidRenderer.material.GetColor("_Color1");
            Color color2 = LiquidRenderer.material.GetColor("_Color2");
            Color color3 = LiquidRenderer.material.GetColor("_Color3");
            Color color4 = LiquidRenderer.material.GetColor("_Color4");
            Color color6 = LiquidRenderer.material.GetColor("_Color6");

            float totalAngle = 0;
            // StirObject gets the stick's screen position and three callbacks: the first starts
            // the stir effect, the second runs per rotation delta, the last ends the stir.
            StirObject.Init(Singleton<SodaFactoryCameraController>.Instance.MainCamera.WorldToScreenPoint(StirObject.transform.position), () => {
                StirWaterEffect.Play(0f);
            }, (delta) => {
                if (stiring != null) {
                    stiring(delta);
                }

                // Ripple strength follows the size of this delta: a delta of 3 gives 1.5, while 10
                // would give 5 and is capped at 2.56.
                float stirDelta = Mathf.Abs(delta) * 0.5f;
                if (stirDelta > 2.56f) {
                    stirDelta = 2.56f;
                }

                // Direction is ignored, so stirring back and forth still counts toward
                // targetAngle.
                totalAngle += Mathf.Abs(delta);
                StirEffect.material.SetFloat("_BumpScale", stirDelta);
                StirObject.transform.Rotate(new Vector3(0, -delta, 0));

                // Limits the stir sound to at most one play per second, however often deltas
                // arrive.
                if (Time.time - _lastPlayStirSoundTime > 1f) {
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.木棒搅拌);

                    _lastPlayStirSoundTime = Time.time;
                }

                //颜色
                LiquidRenderer.material.SetColor("_Color", Color.Lerp(color, _targetTweenColor, totalAngle / targetAngle));
                LiquidRenderer.material.SetColor("_Color1", Color.Lerp(color1, _targetTweenColor, totalAngle / targetAngle));
                LiquidRenderer.material.SetColor("_Color2", Color.Lerp(color2, _targetTweenColor, totalAngle / targetAngle));
                LiquidRenderer.material.SetColor("_Color3", Color.Lerp(color3, _targetTweenColor, totalAngle / targetAngle));
                LiquidRenderer.material.SetColor("_Color4", Color.Lerp(color4, _targetTweenColor, totalAngle / targetAngle));
                LiquidRenderer.material.SetColor("_Color6", Color.Lerp(color6, _targetTweenColor, totalAngle / targetAngle));
            }, () => {
                if (stirend != null) {
                    stirend();
                }

                StirEffect.material.SetFloat("_BumpScale", 0);
                StirWaterEffect.Stop(2f);
            });
        }

        /// <summary>
        /// Hides the stick and the water plane but leaves the blended colours in place.
        /// </summary>
        public void StopStirWater() {
            StirObject.SetCanRotate(false);
            StirObject.gameObject.SetActive(false);

            StirWaterPlane.gameObject.SetActive(false);
        }

        public GameObject AddIngredient(GameObject ingredient) {
            return Utility.InstantiateGO(ingredient, IngredientsParent);
        }

        public void PlayAddIngredientEffect() {
            AddItemEffect.Play(0.5f);
            AddItemEffect.Stop(3f, 2f);
        }

        public void PlayStirMachineEffect() {
            StirMachineEffect.Play(0f);
        }

        public void StopStirMachineEffect() {
            StirMachineEffect.Stop(1);
        }

        public void PlayEssenceEffect() {
            EssenceEffect.Play(0f);
        }

        public void StopEssenceEffect() {
            EssenceEffect.Stop(1);
        }

        public void TweenPotToNextMachine(Machine machine, float duration, TweenCallback callback) {
            //旋转
            if (machine == Machine.搅拌机) {
                // Adds a 90-degree turn about Y to the current rotation while the pot travels, for
                // this one machine value only.
                transform.DORotate(new Vector3(0, 90, 0), 0.75f).SetRelative().SetEase(Ease.Linear);
            }

            // Picks the PathData entry whose MachinePathType matches, so every machine passed here
            // needs an entry.
            PotPathData pathData = System.Array.Find(PathData, (x) => { return x.MachinePathType == machine; });

            // Moves through the world positions of the path points along a Catmull-Rom curve, and
            // the callback runs on arrival.
            transform.DOPath(pathData.Path.GetPath(), duration, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).OnComplete(callback);
        }
    }
}
