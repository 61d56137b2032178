/*
 * Fills a bottle's liquid material in colour layers. Each call to SetSodaBottleHeight sets the
 * colour for the current layer and animates the liquid height to that layer's value. When the
 * animation completes, it re-enables the beverage manager's event system and advances the layer.
 * After the sixth layer it reports how many distinct colours were used and invokes the callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.Events;

namespace Soda
{
    public class SodaDrink : MonoBehaviour
    {
        private SkinnedMeshRenderer WaterTank;
        private Material LiquidMaterial;
        public int HeightLayerIndex = 0;
        public float[] WaterTankHeightLayer;
        public List<Color> ColorLists = new List<Color>();

        public void Awake()
        {
            HeightLayerIndex = 0;
            WaterTank = GetComponent<SkinnedMeshRenderer>();
            foreach (Material material in WaterTank.materials)
            {
                // Uses the first renderer material whose name contains the given text; later calls
                // fail if none matches.
                if (material.name.Contains("yeti"))
                {
                    LiquidMaterial = material;
                    break;
                }
            }
        }

        /// <summary>
        /// 调制饮料
        /// </summary>
        public void SetSodaBottleHeight(Color color, UnityAction CallBack)
        {
            // Keeps each colour once, so the count reported at the end is the number of distinct
            // colours.
            if (!ColorLists.Contains(color))
            {
                ColorLists.Add(color);
            }
            LiquidMaterial.SetColor("_Color", color);
            // The layer property is numbered from 1. For example, HeightLayerIndex 0 sets
            // "_Color1" and index 5 sets "_Color6".
            LiquidMaterial.SetColor("_Color" + (HeightLayerIndex + 1).ToString(), color);
            // The height tween runs for 0.48 s, and its completion is what re-enables the event
            // system and advances the layer. WaterTankHeightLayer needs an entry for every call
            // made.
            LiquidMaterial.DOFloat(WaterTankHeightLayer[HeightLayerIndex], "_high", 0.48f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Singleton<BeverageManager>.Instance.EventSystem.SetActive(true);
                HeightLayerIndex += 1;
                // The sixth completion raises the index to 6, which triggers the report and the
                // callback; CallBack must be non-null then.
                if (HeightLayerIndex > 5)
                {
                    DataCollection.SendCompleteBottleMixNun(ColorLists.Count);
                    CallBack();
                }
            });
        }

        public Material GetBottleMaterial()
        {
            return LiquidMaterial;
        }
    }
}
