using System.Collections;
using UnityEngine;

namespace Soda
{
	/// <summary>
	/// Stir step. The tray comes out, the player drags the essence, the lemon and the sweetener
	/// into the pot, the tray goes back, then the player holds the button for a total of 3 s to
	/// stir the pot.
	/// </summary>
	public class SodaFactoryStirMachine : SodaMachineBase
	{
		/// <summary>
		/// Seasonings to add before the stir, one per item.
		/// </summary>
		private const int SEASONING_COUNT = 3;
		/// <summary>
		/// Total hold time in seconds that finishes the stir.
		/// </summary>
		private const float NEED_PRESS_BUTTON_TIME = 3f;

		public GameObject StartButton;
		public SodaFactoryStirMachineAnimatorController MachineAnimator;
		public SodaFactoryStrEssence Essence;
		public SodaFactoryStrLemon Lemon;
		public SodaFactoryStrSweetener Sweetener;

		private int _addedCount;
		private bool _canClickStartButton;
		private bool _isPressing;
		private float _totalPressTime;
		private float _pressStartTime;
		private Coroutine _stirCoroutine;

		private void Start()
		{
			EventTriggerListener.Get(StartButton).onDown = StartButtonOnDown;
			EventTriggerListener.Get(StartButton).onUp = StartButtonOnUp;
			Essence.OnAddEssenceSuccess = AddSeasoning;
			Lemon.OnAddLemonSuccess = AddSeasoning;
			Sweetener.OnAddSweetenerSuccess = AddSeasoning;
			MachineAnimator.SetOutOfTheTrayCallback(() => SetCanDrag(true));
			// The button becomes pressable when the stirrer is ready, after the tray has gone back
			// and again after a stir stopped short.
			MachineAnimator.SetPutDownStirCallback(() =>
			{
				_canClickStartButton = true;
			});
			// A press leaves the prepare state: the stirrer goes down and the pot shows the stir.
			MachineAnimator.SetPrepareToStir(() =>
			{
				Singleton<SodaFactoryPotController>.Instance.PlayStirMachineEffect();
			});
		}

		/// <summary>
		/// Each press stirs on toward the total hold time. Presses before the stirrer is ready are
		/// ignored.
		/// </summary>
		void StartButtonOnDown(GameObject target)
		{
			if (_canClickStartButton)
			{
				MachineAnimator.PlayPushButton();
				_pressStartTime = Time.time;
				_isPressing = true;
				_stirCoroutine = StartCoroutine(StirComplete());
			}
		}

		/// <summary>
		/// Releasing before the total hold time stops the stir; the held time counts toward the
		/// next press.
		/// </summary>
		void StartButtonOnUp(GameObject target)
		{
			if (_canClickStartButton && _isPressing)
			{
				StopCoroutine(_stirCoroutine);
				_totalPressTime += Time.time - _pressStartTime;
				Singleton<SodaFactoryPotController>.Instance.StopStirMachineEffect();
				MachineAnimator.PlayPushNotEnoughTimeTrigger();
				_isPressing = false;
			}
		}

		/// <summary>
		/// Puts the three items back on the tray, not draggable until the tray is out.
		/// </summary>
		public override void InitMachine()
		{
			base.InitMachine();
			_addedCount = 0;
			_canClickStartButton = false;
			_totalPressTime = 0;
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
		/// The third seasoning retracts the tray.
		/// </summary>
		private void AddSeasoning(Seasoning seasoning)
		{
			_addedCount++;
			Singleton<SodaFactoryPotController>.Instance.PlayAddIngredientEffect();
			if (_addedCount >= SEASONING_COUNT)
			{
				DataCollection.SendCompleteAddSeasoning();
				MachineAnimator.PlayRecoverTheTray();
			}
		}

		/// <summary>
		/// Ends the stir once the button has been held for the total time: the stirrer rises, the
		/// pot's effects stop, and the pot moves on once the stirrer is out of it.
		/// </summary>
		private IEnumerator StirComplete()
		{
			yield return new WaitForSeconds(NEED_PRESS_BUTTON_TIME - _totalPressTime);
			_canClickStartButton = false;
			MachineAnimator.PlayResetButton();
			Singleton<SodaFactoryPotController>.Instance.StopStirMachineEffect();
			Singleton<SodaFactoryPotController>.Instance.StopEssenceEffect();
			DataCollection.SendCompleteStirMachine();
			Singleton<SodaFactoryGameManager>.Instance.MoveToNextMachine(1.5f);
		}
	}
}
