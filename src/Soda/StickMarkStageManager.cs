/*
 * Runs the labelling stage. EnterStickStage takes a bottle from SodaManage, sets the slider to
 * labelling and moves the bottle to the middle while the conveyor runs, passing StarrInteractive
 * to stop it and open the panel. PutTagOnBottle runs PouringStage, which applies the brand
 * texture, attaches a fresh PutOnTag and waits for the swipe. Each finished bottle raises PourTime
 * and sets IsStageComplete, which WaitToStageEnd polls and clears; at the PourTime limit, the
 * stage instead stops the factory and invokes CallBack.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.Events;

namespace Soda {

	public class StickMarkStageManager : Singleton<StickMarkStageManager> {

		/// <summary>
		/// The pour time.
		/// </summary>
		public int PourTime;

		/// <summary>
		/// The type of the brand.
		/// </summary>
		public SodaBottleBrandTag BrandType;

		/// <summary>
		/// 贴标签时待操作的瓶子
		/// </summary>
		public SodaProductObject TargetBottle;

		/// <summary>
		/// The event system.
		/// </summary>
		public GameObject EventSystem;

		/// <summary>
		/// The end position.
		/// </summary>
		public GameObject EndPosition;

		public GameObject ColliderTarget;

		public Texture2D[] BrandImage;

		/// <summary>
		/// The soda factory.
		/// </summary>
		public SodaFactoryConveyorController SodaFactory;

		/// <summary>
		/// The soda manage.
		/// </summary>
		public SodaManager SodaManage;

		public Transform TargetPotion;

		/// <summary>
		/// The call back.
		/// </summary>
		public UnityAction CallBack;

		public PuHatOnBottle PutHatBottles;

		public MoveBottle MoveBottles;

		public IEnumerator EnterStickStage() {
			TargetBottle = Singleton<SodaMainManager>.Instance.SodaManage.GetBottle(false);
			Singleton<SolaSubManager>.Instance.SetScrollType(SliderUIType.贴标签);
			// StarrInteractive() only creates the iterator here; none of its body runs until
			// MoveToMiddlePositon iterates it.
			MoveBottles.MoveToMiddlePositon(TargetBottle.gameObject, StarrInteractive());
			SodaFactory.Run(0.2f, true);
			yield return null;
		}

		private void Start() {
			OnInit();
		}

		/// <summary>
		/// StarrInteractive calls this again, so the shared references are set even if it runs
		/// before Start.
		/// </summary>
		internal void OnInit() {
			SodaManage = Singleton<SodaMainManager>.Instance.SodaManage;
			SodaFactory = Singleton<SodaMainManager>.Instance.SodaFactoryControl;
			MoveBottles = Singleton<SodaMainManager>.Instance.MoveBottles;
			EventSystem = Singleton<SodaMainManager>.Instance.EventSystem;
		}

		public IEnumerator StarrInteractive() {
			OnInit();
			SodaFactory.Stop();
			Debug.LogError("贴标签");
			Singleton<SolaSubManager>.Instance.GeneratorSliderUiPrefabs(SliderUIType.贴标签);
			Singleton<SolaSubManager>.Instance.ShowOrHidePanel(true);
			yield return new WaitForSeconds(0.3f);
			Singleton<SolaSubManager>.Instance.BlockPlane.SetActive(false);

		}

		public void PutTagOnBottle() {
			StartCoroutine(PouringStage());
		}

		/// <summary>
		/// Sets the target bottle.
		/// </summary>
		/// <param name="TargetBottle">Target bottle.</param>
		public void SetTargetBottle(SodaProductObject TargetBottle) {

			this.TargetBottle = TargetBottle;

		}

		/// <summary>
		/// 是否引导结束
		/// </summary>
		/// <returns>The is guide over.</returns>
		public IEnumerator WaitToStageEnd() {

			// Polls each frame. Clearing the flag afterwards lets the next bottle wait on it
			// again.
			while (!IsStageComplete) {
				yield return null;
			}
			IsStageComplete = false;
		}

		public bool HasGuideOver = false;

		public bool IsStageComplete = false;

		public IEnumerator IEenumCallBack;

		public IEnumerator PouringStage() {

			// CloseCollider(true) deactivates ColliderTarget for the swipe.
			CloseCollider(true);
			Singleton<SolaSubManager>.Instance.ShowOrHidePanel(false);
			PutOnTag putOnTag = TargetBottle.GetComponent<PutOnTag>();

			// Any previous PutOnTag is removed at once, so the new component starts with TurnRight
			// false and a zero blend-shape weight.
			if (putOnTag != null) {
				DestroyImmediate(putOnTag);
			}
			putOnTag = TargetBottle.gameObject.AddComponent<PutOnTag>();
			// BrandType's enum value indexes BrandImage, so the array must follow the enum's
			// order.
			TargetBottle.SetBrand(BrandImage[(int)(BrandType)]);
			TargetBottle.SetBottleBrandTag(BrandType);
			TargetBottle.GetComponent<PutOnTag>().IsGuideBegin = true;
			// Waits until the swipe sets TurnRight; IsPutOnOver then stops the guide countdown.
			yield return TargetBottle.GetComponent<PutOnTag>().IsPutOnOver();
			yield return new WaitForSeconds(0.5f);
			EventSystem.SetActive(false);
			PourTime++;
			yield return new WaitForSeconds(1);
			EventSystem.SetActive(true);
			Singleton<SolaSubManager>.Instance.BlockPlane.SetActive(false);
			// The ending branch hides the bottles and leaves the block plane active; the other
			// branch releases a waiting WaitToStageEnd.
			if (PourTime >= 6000) {

				SodaFactory.Stop();
				Singleton<SolaSubManager>.Instance.BlockPlane.SetActive(true);
				SodaManage.ParentNode.SetActive(false);
				if (CallBack != null) {
					CallBack();
				}
				Debug.LogError("endcallback");
			} else {
				IsStageComplete = true;
			}

		}

		public void CloseCollider(bool IsClose) {
			// The flag is inverted: passing true deactivates ColliderTarget.
			ColliderTarget.SetActive(!IsClose);
		}
	}
}
