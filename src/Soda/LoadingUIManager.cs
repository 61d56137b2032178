using UnityEngine;
using UnityEngine.UI;

namespace Soda
{
	public class LoadingUIManager : MonoBehaviour
	{
		/// <summary>
		/// Widens the side images by the ratio of screen aspect to 16:9. A 2.0 aspect scales them
		/// by about 1.125.
		/// </summary>
		private void Awake()
		{
			float aspect = Camera.main.aspect;
			float num = aspect / this._standardAspect;
			for (int i = 0; i < this.LeftUI.Length; i++)
			{
				Vector2 sizeDelta = this.LeftUI[i].rectTransform.sizeDelta;
				sizeDelta.x *= num;
				this.LeftUI[i].rectTransform.sizeDelta = sizeDelta;
			}
			for (int j = 0; j < this.RightUI.Length; j++)
			{
				Vector2 sizeDelta2 = this.RightUI[j].rectTransform.sizeDelta;
				sizeDelta2.x *= num;
				this.RightUI[j].rectTransform.sizeDelta = sizeDelta2;
			}
		}

		private void Start()
		{
			Talmenix.Product.BannerAD.Show(Talmenix.Product.ADPosition.TOP_CENTER);
		}

		private void Update()
		{
		}

		public Image[] LeftUI;

		public Image[] RightUI;

		private float _standardAspect = 1.77777779f;
	}
}
