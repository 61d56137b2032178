/*
 * Positions a guide effect on the next can-placement point when a box drag starts, until the lid
 * guide key is stored. InstallationBoxManager hides the effect and advances TotalGuideNum after
 * each placed box.
 */
using UnityEngine;

namespace Soda
{
    public class PutCansGuide : MonoBehaviour
    {
        bool IsGuide = false;
        bool isGuideOver = false;
        public float WaiteTime = 0;
        public Transform[] GuidePosition;
        public GameObject Effect;
        public GameObject FirstGuideEffect;
        /// <summary>
        /// Index into GuidePosition that advances once per placed box.
        /// </summary>
        int TotalGuideNum = 0;

        public void Start()
        {
            GNotify.GAME.Watch("水桶引导箭头", ShowPutCansHatGuide, false);
        }

        public void OnDestroy()
        {
            GNotify.GAME.Unwatch("水桶引导箭头", ShowPutCansHatGuide);
        }

        public void Update()
        {
        }

        public void ShowPutCansHatGuide()
        {
            if (!PlayerStorageData.GetHasGuide(SodaCommon.GuanGaiGuide))
            {
                // Turning the effect off before moving it and turning it back on restarts it at
                // the new point. TotalGuideNum must be below the length of GuidePosition.
                FirstGuideEffect.SetActive(false);
                FirstGuideEffect.transform.position = GuidePosition[TotalGuideNum].transform.position;
                FirstGuideEffect.SetActive(true);
            }
        }

        public void AddGuidePoition()
        {
            TotalGuideNum++;
        }
        public void Hide()
        {
            FirstGuideEffect.SetActive(false);
        }

        public void SetGuideKey()
        {
        }
    }
}
