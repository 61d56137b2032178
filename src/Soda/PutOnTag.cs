/*
 * Handles the label-smoothing swipe on a bottle. A rightward drag of more than 25 pixels starts a
 * one-second tween of Number1 from 0 to 100, and Update copies Number1 into the first blend shape
 * weight every frame. StickMarkStageManager adds this component, sets IsGuideBegin and waits on
 * IsPutOnOver, which finishes once TurnRight is set. Update also counts down WaitForGuide while
 * IsGuideBegin is set and the stage's HasGuideOver is false.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Soda {

	public class PutOnTag : MonoBehaviour, IBeginDragHandler, IDragHandler {
		public UnityAction CallBack;

		public SkinnedMeshRenderer skinnedMeshRender;

		Material BackGroundMaterial;

		public bool TurnLeft;

		public bool TurnRight;

		public int Number = 0;

		public int Number1 = 0;

		public bool IsEnter;

		public float delta;

		public bool IsGuideBegin;

		public float WaitForGuide = 5;

        protected void Start () {
            // The right-slide hint shows at start only until the stick-tag guide key is stored,
            // and WaitToPutRight stores it.
            if(PlayerStorageData.GetHasGuide(SodaCommon.StickTagGuide) == false)
            {
               
                  Singleton<GuideControl>.Instance.SliderRightGuide.SetActive (true);
            }
			skinnedMeshRender = GetComponent<SkinnedMeshRenderer> ();
			skinnedMeshRender.SetBlendShapeWeight (0, 0);
			// The loop does not break, so the last material whose name contains "pingtie" is kept.
			foreach (var item in skinnedMeshRender.materials) {
				if (item.name.Contains ("pingtie")) {
					BackGroundMaterial = item;
				}
			}
		}



		public void Update () {

			if (IsGuideBegin == true && Singleton<StickMarkStageManager>.Instance.HasGuideOver == false) {
				WaitForGuide -= Time.deltaTime;
				if (WaitForGuide <= 0 && TurnRight == true) {
					Singleton<GuideControl>.Instance.SliderRightGuide.SetActive (true);
					WaitForGuide = 6;
				}
			}
			if (TurnRight == true) {
				// After the swipe, the blend shape follows the Number1 tween frame by frame.
				// Setting HasGuideOver stops the guide countdown above.
				skinnedMeshRender.SetBlendShapeWeight (0, Number1);
				Singleton<StickMarkStageManager>.Instance.HasGuideOver = true;
			}
		}

		void ResetGuide () {
			WaitForGuide = 6;
			IsGuideBegin = true;
			Singleton<GuideControl>.Instance.SliderRightGuide.SetActive (false);
		}

		public IEnumerator WaitToPutRight () {
			PlayerStorageData.SetGuideKey (SodaCommon.StickTagGuide);

			TurnRight = true;
			Number1 = 0;
			// The tween drives an int, so the weight steps in whole units from 0 to 100 over one
			// second.
			DOTween.To (() => Number1, (x) => {
				Number1 = x;
			}, 100, 1).SetEase (Ease.Linear);
			ResetGuide ();
			yield return new WaitForSeconds (1.0f);
		}

		public IEnumerator IsPutOnOver () {

			// Polls once per frame until the drag sets TurnRight; PouringStage yields on this
			// coroutine.
			while (!TurnRight) {
				yield return null;
			}
			ResetGuide ();
			IsGuideBegin = false;
			yield return null;
		}

		public void OnBeginDrag (PointerEventData eventData) {

			delta = eventData.position.x;
		}


		public void OnDrag (PointerEventData data) {
			// delta holds the x position where the drag began. The TurnRight check makes the swipe
			// trigger only once, so later drag events do nothing.
			if (data.position.x - delta > 25 && TurnRight == false) {
				SoundPlayManager.PlayEffectSound (SodaEffectSounds.抚平贴纸);
				StartCoroutine (WaitToPutRight ());

				return;
			}
		}
	}
}
