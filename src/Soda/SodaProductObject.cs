using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Soda
{
    /// <summary>
    /// The bottle on the juice line. It is filled in six coloured layers, gets fruits, a cap and a
    /// label, and records all of it in SodaData, which the crate hands to the checkout.
    /// Its one SkinnedMeshRenderer carries the liquid material ("yeti") and the label material
    /// ("biaoqian" or "pingtie"), found by name as the checkout finds them.
    /// </summary>
    public class SodaProductObject : MonoBehaviour
    {
        /// <summary>
        /// Number of layers that make a full bottle.
        /// </summary>
        private const int LAYER_COUNT = 6;

        /// <summary>
        /// Which bottle this prefab is; set on the prefab.
        /// </summary>
        public SodaBottleType BottleType;

        /// <summary>
        /// What this bottle was made of; a fresh record per bottle, made in Awake.
        /// </summary>
        public SodaConfigData SodaData;

        /// <summary>
        /// Liquid level ("_high") after each layer, one entry per layer (at least six).
        /// </summary>
        public float[] WaterTankHeightLayer;

        private int _heightLayerIndex;
        private Material _liquidMaterial;
        private Material _brandMaterial;
        private List<Color> _colors = new List<Color>();

        private void Awake()
        {
            Material[] materials = GetComponent<SkinnedMeshRenderer>().materials;
            _liquidMaterial = Array.Find(materials, x => x.name.Contains("yeti"));
            _brandMaterial = Array.Find(materials, x => x.name.Contains("biaoqian") || x.name.Contains("pingtie"));
            SodaData = new SodaConfigData();
            SodaData.BottleType = BottleType;
            SodaData.SodaMixFruitList = new List<SodaFruitType>();
        }

        /// <summary>
        /// Pours one layer of the given colour: the layer's colour ("_Color" + layer number) is
        /// set and the level rises to the layer's height in 0.48 s. Input comes back when the
        /// layer is in; after the sixth layer the number of distinct colours is reported and
        /// CallBack runs.
        /// </summary>
        public void SetLayerColorSoda(Color color, UnityAction CallBack)
        {
            if (!_colors.Contains(color))
            {
                _colors.Add(color);
            }
            _liquidMaterial.SetColor("_Color", color);
            _liquidMaterial.SetColor("_Color" + (_heightLayerIndex + 1).ToString(), color);
            _liquidMaterial.DOFloat(WaterTankHeightLayer[_heightLayerIndex], "_high", 0.48f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Singleton<BeverageManager>.Instance.EventSystem.SetActive(true);
                _heightLayerIndex += 1;
                if (_heightLayerIndex >= LAYER_COUNT)
                {
                    DataCollection.SendCompleteBottleMixNun(_colors.Count);
                    CallBack();
                }
            });
        }

        /// <summary>
        /// Finishes the filling with the given top colour and stores the liquid's look (level,
        /// layer colours and the rest of the material) in SodaData.SodaMaterial.
        /// </summary>
        public void FillingSoda(Color color)
        {
            _liquidMaterial.SetColor("_Color", color);
            SodaData.SodaMaterial = new SodaLiquidData(_liquidMaterial);
        }

        /// <summary>
        /// Records a fruit in the mix; a fruit already recorded is not added again.
        /// </summary>
        public void SetSodaFruitMix(SodaFruitType type)
        {
            if (!SodaData.SodaMixFruitList.Contains(type))
            {
                SodaData.SodaMixFruitList.Add(type);
            }
        }

        /// <summary>
        /// Puts the label picture on the bottle's label material.
        /// </summary>
        public void SetBrand(Texture2D texture)
        {
            _brandMaterial.color = Color.white;
            _brandMaterial.mainTexture = texture;
        }

        /// <summary>
        /// Records which label the bottle wears.
        /// </summary>
        public void SetBottleBrandTag(SodaBottleBrandTag tag)
        {
            SodaData.SodaBottleBrandTag = tag;
        }
    }
}
