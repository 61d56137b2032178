/*
 * Handles a draggable bottle in the sell area. Init dresses it from saved soda data by finding the
 * liquid, brand and tag materials by name and attaching a cap. Dragging shows a cold-air effect
 * and forwards begin and end events to the box. On drop, DragEnd raycasts for a
 * SodaFactorySellCharacter and hands the bottle over. PlayDrink animates the liquid draining, and
 * GetPrice derives the sale price from the bottle, cap and brand tag.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Soda
{
	public class SodaFactorySellSodaItem : SodaDragObject {
		
		public SodaBottleType BottleType;
		public SkinnedMeshRenderer SodaRenderer;
		public Transform CapParent;
		public SodaFactoryEffectItem ColdAirEffect;
		public SodaFactoryEffectItem DrinkEffect;

		private Material _sodaMaterial;
		private Material _brandMaterial;
		private Material _tagMaterial;
		private GameObject _cap;
		private SodaBottleHatType _capType;
		private SodaBottleBrandTag _brandTag;

		private List<SodaFruitType> _fruits;

		public Action<Transform> OnDragBegin;
		public Action<PointerEventData>OnDraging;
		public Action<PointerEventData> OnDragEnd;
		public Action<SodaFactorySellSodaItem> OnGetSodaSuccess;

		protected override void Start ()
		{
			
			base.Start();

			// Hooks the base class's drag delegates to this item's handlers once base.Start has
			// run.
			_onDragBegin = DragBegin;

			_onDragEnd = DragEnd;
		}


		void Update () 
		{
			// Stays null until Init runs. Keeps the liquid shader's _Scale proportional to the
			// bottle's x scale: an original of 0.5 at scale 1.2 gives 0.6.
			if (_sodaMaterial != null)
			{
				_sodaMaterial.SetFloat("_Scale", _originalSodaScale * transform.localScale.x);
			}
		}

		public void Init(SodaConfigData sodaData, SodaCapObject cap, Texture background, Texture tagTexture)
		{
			// Materials are matched by substrings of their names, so renaming them in the model
			// breaks these lookups.
			_sodaMaterial = Array.Find(SodaRenderer.materials,(x)=>{return x.name.Contains("yeti");});
			_brandMaterial  = Array.Find(SodaRenderer.materials,(x)=>{return x.name.Contains("biaoqian") || x.name.Contains("pingtie");});
			_tagMaterial  = Array.Find(SodaRenderer.materials,(x)=>{return x.name.Contains("pingbiao");});

			// The liquid material is replaced by what SetMaterial returns. The fruit list is kept
			// so DragEnd can check it.
			_sodaMaterial = sodaData.SodaMaterial.SetMaterial(_sodaMaterial);
			_fruits = sodaData.SodaMixFruitList;

			_brandMaterial.color = Color.white;
			_brandMaterial.mainTexture = background;
			_tagMaterial.color = Color.white;
			_tagMaterial.mainTexture = tagTexture;

			_capType = cap.CapType;
			_cap = Utility.InstantiateGO(cap.gameObject,CapParent);
			_brandTag = sodaData.SodaBottleBrandTag;


			// Read after SetMaterial, so the baseline that Update multiplies is the configured
			// liquid's scale.
			_originalSodaScale = _sodaMaterial.GetFloat("_Scale") ;
		}

		float _originalSodaScale;
		/// <summary>
		/// The box's callback runs before the cold-air effect starts.
		/// </summary>
		void DragBegin(PointerEventData eventData)
		{
			if (OnDragBegin != null)
			{
				OnDragBegin(transform);
			}
			ColdAirEffect.Play();
		}
										
		void DragEnd(PointerEventData eventData)
		{
			if (OnDragEnd != null)
			{
				OnDragEnd(eventData);
			}
		
			// RaycastAll tests every collider under the drop point; the first customer collider
			// hit takes the bottle, and the drop ends there.
			Ray ray = Camera.main.ScreenPointToRay(eventData.position);	

			RaycastHit[] hits = Physics.RaycastAll(ray);

			// On a hit, the drag tween is killed and the scale restored before the handover, and
			// the bottle moves to the Default layer. The third PlayDrink argument is true only
			// when the mix contains 辣椒.
			foreach(RaycastHit hit in hits)
			{
				if (hit.transform.GetComponent<SodaFactorySellCharacter>() != null)
				{

					transform.DOKill();
					transform.localScale = _originalScale;
					Utility.ChangeLayer(gameObject,ProjectLayers.Default);
					if (_fruits.Contains(SodaFruitType.辣椒))
					{
						hit.transform.GetComponent<SodaFactorySellCharacter>().PlayDrink(this,_cap,true);
					}
					else
					{
						hit.transform.GetComponent<SodaFactorySellCharacter>().PlayDrink(this,_cap,false);
					}

					// Reports the sale so the box drops this item from its remaining count.
					if (OnGetSodaSuccess != null)
					{
						OnGetSodaSuccess(this);
					}
					break;


				}
			}		
			// Runs on every drop, hit or miss: the cold air stops now and its object hides 1 s
			// later.
			ColdAirEffect.Stop(1f);
		}

		protected override void OnFingerDown (PointerEventData eventData)
		{
			base.OnFingerDown (eventData);
			SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击汽水);
		}

		/// <summary>
		/// The drink particles take the liquid's color, and Play must precede Stop because Play
		/// cancels any pending stop. Example: effectTime 0.5 and duration 2 start the particles at
		/// 0.5 s, stop them at 2.5 s and hide them at 3.5 s, while _high falls to 0 between 0.5 s
		/// and 2.5 s.
		/// </summary>
		public void PlayDrink(float effectTime, float duration)
		{
			for (int i = 0; i < DrinkEffect.Particles.Length; i++) 
			{
				DrinkEffect.Particles[i].startColor = _sodaMaterial.color;
			}
			DrinkEffect.Play(effectTime);
			DrinkEffect.Stop(effectTime+duration,1f);

			_sodaMaterial.DOFloat(0f,"_high",duration).SetDelay(effectTime);
		}

		public int GetPrice()
		{
			// Base price 2, plus 0 to 3 from each of the bottle, cap and brand tag, for a range of
			// 2 to 11. Example: 瓶子5 adds 1, 盖子8 adds 2 and 标签1 adds 0, giving 5. A value not
			// listed in a switch adds nothing.
			int price = 2;

			switch(BottleType)
			{
			case SodaBottleType.瓶子1:
			case SodaBottleType.瓶子2:
			case SodaBottleType.瓶子3:
				break;
			case SodaBottleType.瓶子4:
			case SodaBottleType.瓶子5:
			case SodaBottleType.瓶子6:
				price ++;
				break;
			case SodaBottleType.瓶子7:
			case SodaBottleType.瓶子8:
				price +=2 ;
				break;
			case SodaBottleType.瓶子9:
			case SodaBottleType.瓶子10:
				price +=3 ;
				break;
			}

			switch(_capType)
			{
			case SodaBottleHatType.盖子1:
			case SodaBottleHatType.盖子2:
			case SodaBottleHatType.盖子3:
				break;
			case SodaBottleHatType.盖子4:
			case SodaBottleHatType.盖子5:
			case SodaBottleHatType.盖子6:
				price ++;
				break;
			case SodaBottleHatType.盖子7:
			case SodaBottleHatType.盖子8:
				price +=2 ;
				break;
			case SodaBottleHatType.盖子9:
			case SodaBottleHatType.盖子10:
				price +=3 ;
				break;
			}

			switch(_brandTag)
			{
			case SodaBottleBrandTag.标签1:
			case SodaBottleBrandTag.标签2:
			case SodaBottleBrandTag.标签3:
				break;
			case SodaBottleBrandTag.标签4:
			case SodaBottleBrandTag.标签5:
			case SodaBottleBrandTag.标签6:
				price ++;
				break;
			case SodaBottleBrandTag.标签7:
			case SodaBottleBrandTag.标签8:
				price +=2 ;
				break;
			case SodaBottleBrandTag.标签9:
			case SodaBottleBrandTag.标签10:
				price +=3 ;
				break;
			}

			return price;
		}
	}
}
