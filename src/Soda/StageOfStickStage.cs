using System;
using UnityEngine;
using UnityEngine.Events;

namespace Soda
{
    /// <summary>
    /// The small upper label (sticker): one dropped from its panel on the "StickUpperTag" zone
    /// sets BrandType and is then put on the current bottle by SetTextureOnBottle, which then
    /// runs CallBack.
    /// </summary>
    public class StageOfStickStage : Singleton<StageOfStickStage>
    {
        /// <summary>
        /// The upper label chosen last.
        /// </summary>
        public SodaBottleUpponTag BrandType;

        /// <summary>
        /// Picture of each upper label, indexed by the SodaBottleUpponTag value.
        /// </summary>
        public Texture2D[] TagImage;

        /// <summary>
        /// Runs once a sticker is on the bottle.
        /// </summary>
        public UnityAction CallBack;

        /// <summary>
        /// Shows the chosen upper label on the current bottle's upper-label material
        /// ("pingbiao") and records it in the bottle's data.
        /// </summary>
        public void SetTextureOnBottle()
        {
            SodaProductObject bottle = Singleton<SodaMainManager>.Instance.SodaManage.GetBottle(false);
            Material tagMaterial = Array.Find(bottle.GetComponent<SkinnedMeshRenderer>().materials, x => x.name.Contains("pingbiao"));
            tagMaterial.color = Color.white;
            tagMaterial.mainTexture = TagImage[(int)BrandType];
            bottle.SodaData.SodaBottleUpperTag = BrandType;
            if (CallBack != null)
            {
                CallBack();
            }
        }
    }
}
