  /*
   * Serializable record of one soda: bottle, cap, liquid material values, fruit list and two
   * bottle tags. SodaDataTool's loader accepts it.
   */
  using UnityEngine;
using System.Collections.Generic;

namespace Soda
{
	/// <summary>
	/// Soda config data.
	/// </summary>
	[System.Serializable]
	public class SodaConfigData
	{
		//瓶子类型
        public SodaBottleType BottleType;
		public SodaBottleHatType BottleCap;
		//汽水材质参数类型
        public SodaLiquidData SodaMaterial;
		public List<SodaFruitType> SodaMixFruitList;
		public SodaBottleBrandTag SodaBottleBrandTag;
		public SodaBottleUpponTag SodaBottleUpperTag;
	}
}
