using UnityEngine;
using DG.Tweening;

namespace Soda
{
    /// <summary>
    /// The filtered syrup of the filtration station. The filter's tank fills while the button is
    /// held, and once it is full the pipes toward the cooler fill one after another.
    /// </summary>
    public class SodaFactoryFiltrationMachineWater : MonoBehaviour
    {
        /// <summary>
        /// Seconds of holding the button that fill the tank; the same 3 s the station asks for.
        /// </summary>
        private const float FULL_WATER1_TIME = 3f;
        /// <summary>
        /// Seconds each pipe takes to fill.
        /// </summary>
        private const float FULL_OTHER_WATER_TIME = 1.5f;

        /// <summary>
        /// Tank level ("_high") when empty and when full.
        /// </summary>
        private const float WATER1_EMPTY_HIGH = 0f;
        private const float WATER1_FULL_HIGH = 0.1f;
        /// <summary>
        /// Pipe flow ("_flow") when empty and when full, as the other pipes of the factory use.
        /// </summary>
        private const float OTHER_WATER_EMPTY_FLOW = -0.5f;
        private const float OTHER_WATER_FULL_FLOW = 0.5f;

        /// <summary>
        /// The filter's tank, filled by holding the button.
        /// </summary>
        public Renderer Water1;
        /// <summary>
        /// The pipes toward the cooler, in the order the syrup runs through them.
        /// </summary>
        public Renderer[] OtherWaters;

        private Tweener _water1Tweener;
        private Sequence _otherWaterSequence;

        /// <summary>
        /// Empties the tank and the pipes and drops any running fill.
        /// </summary>
        public void InitWater()
        {
            if (_water1Tweener != null)
            {
                _water1Tweener.Kill(false);
                _water1Tweener = null;
            }
            if (_otherWaterSequence != null)
            {
                _otherWaterSequence.Kill(false);
                _otherWaterSequence = null;
            }

            Water1.material.SetFloat("_high", WATER1_EMPTY_HIGH);
            for (int i = 0; i < OtherWaters.Length; i++)
            {
                OtherWaters[i].material.SetFloat("_flow", OTHER_WATER_EMPTY_FLOW);
            }
        }

        /// <summary>
        /// Fills the tank while the button is held. The first call starts the fill; later calls
        /// resume it, so the held times add up to FULL_WATER1_TIME.
        /// </summary>
        public void FullWater1()
        {
            if (_water1Tweener == null)
            {
                _water1Tweener = Water1.material.DOFloat(WATER1_FULL_HIGH, "_high", FULL_WATER1_TIME).SetEase(Ease.Linear);
            }
            else
            {
                _water1Tweener.Play();
            }
        }

        /// <summary>
        /// Holds the tank at its current level when the button is let go early.
        /// </summary>
        public void StopTweenWater()
        {
            if (_water1Tweener != null)
            {
                _water1Tweener.Pause();
            }
        }

        /// <summary>
        /// Runs the syrup on through the pipes toward the cooler, one pipe after another.
        /// </summary>
        public void FullOtherWater()
        {
            _otherWaterSequence = DOTween.Sequence();
            for (int i = 0; i < OtherWaters.Length; i++)
            {
                _otherWaterSequence.Append(OtherWaters[i].material.DOFloat(OTHER_WATER_FULL_FLOW, "_flow", FULL_OTHER_WATER_TIME).SetEase(Ease.Linear));
            }
        }
    }
}
