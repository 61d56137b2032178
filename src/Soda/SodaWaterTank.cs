/*
 * Lowers a tank's liquid in twelve steps. Each SetSodaWaterTank call sinks the fruit piece a
 * little, switches the bubble effects by how many steps have run, and animates the second
 * material's height to the next precomputed level. Calls after the twelfth step do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Soda
{
    public class SodaWaterTank : MonoBehaviour
    {
        float DefaultPositionY;
        private MeshRenderer WaterTank;
        private Material WaterMaterial;
        public int HeightLayerIndex = 0;
        public float[] WaterTankHeightLayer;
        public int TargetNum;
        public GameObject FruitMeat;
        public GameObject MaxHubble;
        public GameObject MiddleHubble;
        public GameObject LowHubble;
        public GameObject DefaultBubble;


        public void Awake()
        {
            HeightLayerIndex = 0;
            DefaultPositionY = FruitMeat.transform.position.y;
            WaterTank = GetComponent<MeshRenderer>();
            // Each level is 0.021 below the previous one, starting from 0.11. For example, i = 0
            // gives 0.089 and i = 10 gives -0.121. The last entry is then set to -0.14.
            WaterTankHeightLayer = new float[12];
            for (int i = 0; i < 12; i++)
            {
                WaterTankHeightLayer[i] = 0.11f - (i + 1) * 0.021f;
            }
            WaterTankHeightLayer[11] = -0.14f;
            // The tank starts at height 0.11, the level above the first entry.
            WaterTank.materials[1].SetFloat("_high", 0.11f);
        }

        /// <summary>
        /// 调制饮料
        /// </summary>
        public void SetSodaWaterTank(UnityEngine.Events.UnityAction CallBack)
        {
            // The current height is re-read on every call, so each step moves the fruit 0.0186
            // below where it is now.
            DefaultPositionY = FruitMeat.transform.position.y;
            // Once twelve steps have completed, the call returns without animating or invoking
            // CallBack.
            if (HeightLayerIndex < 12)
            {
                // The step count chooses the bubbles: 0 shows the large set, 1–4 the middle set,
                // 5–7 the low set, and 8 or more hides the default bubbles. Turning an effect off
                // before on restarts it.
                if (TargetNum == 0)
                {
                    MaxHubble.SetActive(true);

                }
                else if (TargetNum <= 4)
                {
                    MaxHubble.SetActive(false);
                    MiddleHubble.SetActive(false);
                    MiddleHubble.SetActive(true);
                }
                else if (TargetNum <= 7)
                {
                    LowHubble.SetActive(false);
                    LowHubble.SetActive(true);
                    MiddleHubble.SetActive(false);
                }
                else
                {
                    DefaultBubble.SetActive(false);
                }
                FruitMeat.transform.DOMoveY(DefaultPositionY - 0.0186f, 0.5f).SetEase(Ease.Linear);
                if (TargetNum >= 8)
                {
                    FruitMeat.SetActive(false);
                }
                // Both counters advance only when the tween completes, so a call made during a
                // running tween reuses the same level.
                WaterTank.materials[1].DOFloat(WaterTankHeightLayer[HeightLayerIndex], "_high", 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    HeightLayerIndex += 1;
                    TargetNum += 1;
                    if (CallBack != null) CallBack();
                });
            }
        }
    }
}
