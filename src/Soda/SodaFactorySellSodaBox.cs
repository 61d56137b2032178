/*
 * Builds the sellable bottles from the saved sodas in CommonData.SodaData, one per slot in
 * SodaParents, and relays their drag events. Each item gets its matching bottle prefab, cap prefab
 * and tag textures. The box forwards drag start and end to the callbacks registered through
 * SetDragSodaCallback. It also drops an item from its list when that item is handed to a customer,
 * so RemainSodaNumber counts the bottles still unsold.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Xml.Linq;
using UnityEngine.EventSystems;
namespace Soda{
	public class SodaFactorySellSodaBox :MonoBehaviour {

		public SodaFactorySellSodaItem[] SodaItems;

		public SodaCapObject[] Caps;

		public Transform[] SodaParents;

		public Texture[] TagBackgroundTextures;

		public Texture[] TagTextures;

		/// <summary>
		/// Holds only bottles still on offer; ItemGetCharacter removes sold ones.
		/// </summary>
		private List<SodaFactorySellSodaItem> _createdItem;

		public int RemainSodaNumber
		{
			get{ return _createdItem.Count;}
		}

		private Action<Transform> _onStartDragSoda;

		private Action _onEndDragSoda;

		void Start () 
		{

		}

		// Update is called once per frame
		void Update () 
		{
		
		}

		public void Init()
		{
			// Destroys the previous set before rebuilding, so calling Init again refreshes the
			// shelf.
			if (_createdItem !=null && _createdItem.Count>0)
			{
				for (int i = 0; i < _createdItem.Count; i++) 
				{
					Destroy(_createdItem[i].gameObject);
				}
			}

			_createdItem = new List<SodaFactorySellSodaItem>();

            CreateItem();

		}

		private void CreateItem()
		{
			// Entry i goes under SodaParents[i], so SodaParents needs at least as many slots as
			// there are saved sodas. Each saved bottle and cap type also needs a matching prefab,
			// because Array.Find returns null when nothing matches.
			for (int i = 0; i < CommonData.SodaData.Count; i++) 
			{
				SodaFactorySellSodaItem matchItemPrefab = Array.Find(SodaItems,(x)=>{return x.BottleType == CommonData.SodaData[i].BottleType;});

				SodaCapObject capPrefab = Array.Find(Caps,(x)=>{return x.CapType == CommonData.SodaData[i].BottleCap;});

				GameObject item = Utility.InstantiateGO(matchItemPrefab.gameObject, SodaParents[i]);

				SodaFactorySellSodaItem sodaItem = item.GetComponent<SodaFactorySellSodaItem>();		

				// The brand tag and upper tag enum values serve directly as indexes into the two
				// texture arrays.
				sodaItem.Init(CommonData.SodaData[i],capPrefab,TagBackgroundTextures[(int)CommonData.SodaData[i].SodaBottleBrandTag],TagTextures[(int)CommonData.SodaData[i].SodaBottleUpperTag]);

				sodaItem.OnDragBegin = ItemStartDrag;

				sodaItem.OnDragEnd = ItemEndDrag;

				sodaItem.OnGetSodaSuccess = ItemGetCharacter;

				_createdItem.Add(sodaItem);

			}
		}

		public void SetCanDragSoda(bool canDrag)
		{
			for (int i = 0; i < _createdItem.Count; i++) 
			{
				_createdItem[i].SetCanDrag(canDrag);
			}
		}

		private void ItemStartDrag(Transform sodaTransform)
		{
			if (_onStartDragSoda != null)
			{
				_onStartDragSoda(sodaTransform);
			}
		}

		/// <summary>
		/// The pointer data is dropped because the registered end callback takes no arguments.
		/// </summary>
		private void ItemEndDrag(PointerEventData eventData)
		{
			if (_onEndDragSoda != null)
			{
				_onEndDragSoda();
			}
		}

		private void ItemGetCharacter(SodaFactorySellSodaItem item)
		{
			_createdItem.Remove(item);
		}


		public void SetDragSodaCallback(Action<Transform> startCallback, Action endCallback)
		{
			_onStartDragSoda = startCallback;
			_onEndDragSoda = endCallback;
		}
	}
}
