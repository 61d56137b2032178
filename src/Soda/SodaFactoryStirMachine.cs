using System.Collections;
using UnityEngine;

namespace Soda
{
	/// <summary>
	/// Stir step. The tray comes out, the player drags the essence, the lemon and the sweetener
	/// into the pot, the tray goes back and the stirrer stirs the pot on its own.
	/// </summary>
	public class SodaFactoryStirMachine : SodaMachineBase
	{
		/// <summary>
		/// Seasonings to add before the stir, one per item.
		/// </summary>
		private const int SEASONING_COUNT = 3;
		/// <summary>
		/// Seconds the stirrer stirs before it rises.
		/// </summary>
		private const float STIR_TIME = 3f;

		public SodaFactoryStirMachineAnimatorController MachineAnimator;
		public SodaFactoryStrEssence Essence;
		public SodaFactoryStrLemon Lemon;
		public SodaFactoryStrSweetener Sweetener;

		private int _addedCount;

		private void Start()
		{
			Essence.OnAddEssenceSuccess = AddSeasoning;
			Lemon.OnAddLemonSuccess = AddSeasoning;
			Sweetener.OnAddSweetenerSuccess = AddSeasoning;
			MachineAnimator.SetOutOfTheTrayCallback(() => SetCanDrag(true));
			// Entering the stir state starts the pot's stir effect and the stir time.
			MachineAnimator.SetStirCallback(() =>
			{
				Singleton<SodaFactoryPotController>.Instance.PlayStirMachineEffect();
				StartCoroutine(StirComplete());
			});
			// Leaving the prepare state, once the stirrer has risen, moves to the next machine.
			MachineAnimator.SetPrepareToStir(() =>
			{
				Singleton<SodaFactoryGameManager>.Instance.MoveToNextMachine();
			});
		}

		/// <summary>
		/// Puts the three items back on the tray, not draggable until the tray is out.
		/// </summary>
		public override void InitMachine()
		{
			base.InitMachine();
			_addedCount = 0;
			Essence.gameObject.SetActive(true);
			Lemon.gameObject.SetActive(true);
			Sweetener.gameObject.SetActive(true);
			SetCanDrag(false);
		}

		public override void StopMachine()
		{
			SetCanDrag(false);
			base.StopMachine();
		}

		/// <summary>
		/// Camera point 0 is the arrival view; reaching it extends the tray.
		/// </summary>
		protected override void TweenCameraEnd()
		{
			base.TweenCameraEnd();
			if (_currentCameraPointIndex == 0)
			{
				MachineAnimator.PlayOutOfTheTray();
			}
		}

		private void SetCanDrag(bool canDrag)
		{
			Essence.SetCanDrag(canDrag);
			Lemon.SetCanDrag(canDrag);
			Sweetener.SetCanDrag(canDrag);
		}

		/// <summary>
		/// The third seasoning retracts the tray and lowers the stirrer.
		/// </summary>
		private void AddSeasoning(Seasoning seasoning)
		{
			_addedCount++;
			Singleton<SodaFactoryPotController>.Instance.PlayAddIngredientEffect();
			if (_addedCount >= SEASONING_COUNT)
			{
				DataCollection.SendCompleteAddSeasoning();
				MachineAnimator.PlayRecoverTheTray();
				MachineAnimator.PlayPushButton();
			}
		}

		private IEnumerator StirComplete()
		{
			yield return new WaitForSeconds(STIR_TIME);
			MachineAnimator.PlayResetButton();
			Singleton<SodaFactoryPotController>.Instance.StopStirMachineEffect();
			Singleton<SodaFactoryPotController>.Instance.StopEssenceEffect();
			DataCollection.SendCompleteStirMachine();
		}
	}
}
