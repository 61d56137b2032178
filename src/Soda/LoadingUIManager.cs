/*
 * Widens two groups of UI images by the ratio of the main camera's aspect to 16:9. This happens
 * once on Awake, before any layout work in Start. Start then shows a banner ad at the top centre.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soda
{
	public class LoadingUIManager : MonoBehaviour
	{
		private void Awake()
		{
			float aspect = Camera.main.aspect;
			// A 2.0 aspect gives 2 / 1.778 ≈ 1.125, so a 400-wide image becomes 450; heights are
			// not changed.
			float widthScale = aspect / this._standardAspect;
			for (int i = 0; i < this.LeftUI.Length; i++)
			{
				Vector2 sizeDelta = this.LeftUI[i].rectTransform.sizeDelta;
				sizeDelta.x *= widthScale;
				this.LeftUI[i].rectTransform.sizeDelta = sizeDelta;
			}
			for (int j = 0; j < this.RightUI.Length; j++)
			{
				Vector2 sizeDelta = this.RightUI[j].rectTransform.sizeDelta;
				sizeDelta.x *= widthScale;
				this.RightUI[j].rectTransform.sizeDelta = sizeDelta;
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

		private float _standardAspect = 16f / 9f;
	}
}
