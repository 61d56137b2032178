/*
 * Runs the sugar-syrup station as a sequence driven by camera stops, animator exit callbacks and
 * player input. When the camera reaches its first point the tray extends, and the tray's exit
 * reveals the draggable sugar cubes. Each drop adds a cube to the pot until five are in, after
 * which the tray retracts and the start button lights up. Holding the button boils the pot and
 * shrinks the cubes. Releasing pauses both unless 3 seconds of total hold time or five presses
 * have been reached. The pot's boil callback then clears the cubes, resets the button and moves
 * the camera on. The drop-arm and recover-arm exits finally reset the pot's parent and advance to
 * the next machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
	public class SodaFactorySugerWaterMachine : SodaMachineBase
	{
	    /// <summary>
	    /// The total seconds the button must be held, summed across presses. The same value is
	    /// passed to the pot's BoilSugerWater.
	    /// </summary>
	    private const float NEED_PRESS_BUTTON_TIME = 3f;

		public GameObject StartButton;
		public SodaFactorySugerWaterSuger[] Sugers;
		public GameObject DragSugerParent;
	    public GameObject SugerPrefab;
	    public Transform PotParent;

		public SodaFactorySugerWaterMachineAnimatorController MachineAnimator;
		public SodaFactoryEffectItem FireEffect;
		public SodaFactoryEffectItem[] ButtonEffect;
		public SodaFactoryEffectItem ButtonDownEffect;
		public SodaFactoryEffectItem ShowSugerEffect;
		public SodaFactoryEffectItem SmokeEffect;
		public AudioSource FireAudioSource;

		/// <summary>
		/// Holds the spawned pot cubes. It stays null until the first drop and is replaced with an
		/// empty list after boiling completes.
		/// </summary>
		private List<SodaFactorySugerWaterIngredientSuger> _addedSugers;
        private bool _canClickStartButton;
	    private bool _isPressing;
		/// <summary>
		/// The tray cubes still visible; the tip animation picks only from these.
		/// </summary>
		private List<GameObject> _unaddSugers;
		private bool _isFirstPress;
        private float _totalPressTime;
	    private float _pressStartTime;
	    /// <summary>
	    /// Counts button presses, incremented on press rather than release. Reaching five ends the
	    /// pressing phase on the next release.
	    /// </summary>
	    private int _clickButtonCount;

		private void Start()
		{
            // Press and release are handled separately so the hold time can be measured between
            // them.
            EventTriggerListener.Get(StartButton).onDown = StartButtonOnDown;
            EventTriggerListener.Get(StartButton).onUp = StartButtonOnUp;
			for (int i = 0; i < Sugers.Length; i++)
			{
				Sugers[i].OnDragStart = StopTip;
				Sugers[i].OnAddSugerSuccess = AddSuger;
				Sugers[i].OnDragSugerEnd = DragSugerEnd;
			}
			MachineAnimator.SetOutOfTheTrayCallback(ShowSuger);
			// Exiting the tray-retract state is what enables the start button, so it cannot be
			// pressed while cubes are still being added.
			MachineAnimator.SetRecoverTheTrayCallback(() =>
			{
				 _canClickStartButton = true;
				 for (int i = 0; i < ButtonEffect.Length; i++)
				 {
				     ButtonEffect[i].Play();
				 }
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.按钮闪亮提示);
            }); 
			MachineAnimator.SetDropArmCallback(() =>
			{
				Singleton<SodaFactoryPotController>.Instance.ResetParent();
			}); 
			MachineAnimator.SetRecoveryArmCallback(() =>
			{
				Singleton<SodaFactoryGameManager>.Instance.MoveToNextMachine();
			});
			// Registered with the pot. The completion work runs as a coroutine because it waits
			// 1.5 seconds before resetting the button.
			Singleton<SodaFactoryPotController>.Instance.SetBoilSugerWaterCallback(()=>
			{
				StartCoroutine(BoilSugerWaterComplete());
			});
		}

		private void Update()
		{
		}

        void StartButtonOnDown(GameObject target)
	    {
            if (_canClickStartButton)
            {
                BoilSugerWater();
                MachineAnimator.PlayPushButton();
                // The press start is stored so the release can add this press's length to
                // _totalPressTime.
                _pressStartTime = Time.time;
                for (int i = 0; i < ButtonEffect.Length; i++)
                {
                    ButtonEffect[i].Stop(0.5f);
                }
                ButtonDownEffect.Play();
                _isPressing = true;
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机按钮开);
                FireAudioSource.DOKill();
                FireAudioSource.DOFade(1f, 1.5f);
                SoundPlayManager.PlayLoopEffectSound(SodaEffectSounds.糖浆沸腾);
                // Counted on press, so the release after the fifth press sees a count of 5.
                _clickButtonCount++;
            }
	    }

        void StartButtonOnUp(GameObject target)
        {
	        // _isPressing ignores a release that has no matching accepted press. Example: holds of
	        // 1.2s and 1.0s leave _totalPressTime at 2.2. A third press released after 0.9s gives
	        // 0.9 + 2.2 = 3.1, which is over 3, so the button is disabled instead of the boil
	        // being stopped.
	        if (_canClickStartButton && _isPressing)
	        {
                // 如果按钮过了3s或者按钮按了5次，那么结束这一次游戏
                if (Time.time - _pressStartTime + _totalPressTime > NEED_PRESS_BUTTON_TIME || _clickButtonCount >= 5)
                {
                    // This branch skips StopBoilSugerWater, so the fire, smoke, loop sound and
                    // cube shrink keep going after the final release.
                    _canClickStartButton = false;
                }
                else
                {
                    // Only releases that do not end the phase add to the total, so the final
                    // press's length is never stored.
                    _totalPressTime += Time.time - _pressStartTime;
                    StopBoilSugerWater();
                    MachineAnimator.StopBoilSugerWater();
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机按钮关);
                    SoundPlayManager.StopLoopEffectSound();
                    FireAudioSource.DOKill();
                    FireAudioSource.DOFade(0f, 1.5f);
	            }
                _isPressing = false;
	            ButtonDownEffect.Stop(1f);
	        }
        }

	    public override void InitMachine()
		{
			base.InitMachine();
			DragSugerParent.SetActive(false);
            _canClickStartButton = false;
		    _isFirstPress = true;
			// Rebuilt on every init, and every tray cube is re-shown, so the machine offers all
			// cubes again each time it is initialised.
			_unaddSugers = new List<GameObject>();
			for (int i = 0; i < Sugers.Length; i++)
			{
				Sugers[i].gameObject.SetActive(true);
				_unaddSugers.Add(Sugers[i].gameObject);
			}
			_tipAction = TipDragSuger;
            _clickButtonCount = 0;
            _totalPressTime = 0;
        }


		public override void StartMachine()
		{
			base.StartMachine();
			StartTip();
            // Parents the pot under this station's PotParent. The drop-arm exit callback later
            // calls ResetParent.
            Singleton<SodaFactoryPotController>.Instance.SetParent(PotParent);
		}

		public override void StopMachine()
		{
		    for (int i = 0; i < Sugers.Length; i++)
		    {
		        Sugers[i].SetCanDrag(false);
            }
            DragSugerParent.SetActive(false);
			base.StopMachine();
		}

		protected override void TweenCameraEnd()
		{
			base.TweenCameraEnd();
			// Only the first camera point extends the tray. The later camera moves, after the
			// cubes are added and after boiling, do not replay it.
			if (_currentCameraPointIndex == 0)
			{
				MachineAnimator.PlayOutOfTheTray();
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机左侧机械手升起);
                DataCollection.SendEnterSugerWaterMachine();
			}
		}

		private void ShowSuger()
		{
			DragSugerParent.transform.localScale = Vector3.zero;
			DragSugerParent.SetActive(true);
			// OutBack overshoots slightly past full size before settling, so the tray pops in over
			// 0.7 seconds.
			DragSugerParent.transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack);
			for (int i = 0; i < Sugers.Length; i++)
			{
				Sugers[i].SetCanDrag(true);
			}
			ShowSugerEffect.Play();
			ShowSugerEffect.Stop(1f, 0.5f);
            SoundPlayManager.PlayGuideSound(SodaGuideSounds.先把糖块化成糖浆);
        }

		/// <summary>
		/// The cube dragged in was hidden just before this call, so hidden cubes leave
		/// _unaddSugers and the hint pulses only cubes still on the tray.
		/// </summary>
		private void AddSuger()
		{
			if (_addedSugers == null)
			{
				_addedSugers = new List<SodaFactorySugerWaterIngredientSuger>();
			}
		    SodaFactorySugerWaterIngredientSuger suger = Singleton<SodaFactoryPotController>.Instance.AddIngredient(SugerPrefab).GetComponent<SodaFactorySugerWaterIngredientSuger>();
			_addedSugers.Add(suger);
			// Cubes whose GameObject is inactive are dropped from the tip pool.
			_unaddSugers.RemoveAll(unadded => !unadded.activeSelf);
			// Five is the target count. DragSugerEnd uses the same threshold to decide whether to
			// restart the tip.
			if (_addedSugers.Count >= 5)
			{
				for (int i = 0; i < Sugers.Length; i++)
				{
					Sugers[i].SetCanDrag(false);
				}
				DragSugerParent.SetActive(false);

                TweenCameraToNextPosition();
                // 收回机械手
                MachineAnimator.PlayRecoverTheTray();
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机左侧机械手收起);
            }
		}

	    /// <summary>
	    /// 开始煮糖
	    /// </summary>
	    private void BoilSugerWater()
	    {
            FireEffect.Play();
			SmokeEffect.Play();

			// Called on every press with the full required time, not the time remaining.
			Singleton<SodaFactoryPotController>.Instance.BoilSugerWater(NEED_PRESS_BUTTON_TIME);
			// The first press starts a 3-second shrink to zero on each cube. Later presses resume
			// those same tweens with DOPlay after StopBoilSugerWater paused them, so the shrink
			// spans the total hold time instead of restarting.
			if (_isFirstPress)
			{
				_isFirstPress = false;
				for (int i = 0; i < _addedSugers.Count; i++)
				{
					_addedSugers[i].transform.DOScale(0f, 3f);
				}
			}
			else
			{
				for (int i = 0; i < _addedSugers.Count; i++)
				{
					_addedSugers[i].transform.DOPlay();
				}
			}
        }

        /// <summary>
        /// 停止煮糖
        /// </summary>
	    private void StopBoilSugerWater()
	    {
	        FireEffect.Stop(1f, 2f);
			SmokeEffect.Stop(1f);
			Singleton<SodaFactoryPotController>.Instance.StopBoilSugerWater();

			// 停止方糖的颤动和收缩
			for (int i = 0; i < _addedSugers.Count; i++)
			{
				// DOPause keeps each cube's tween progress, and the next press resumes from it.
				_addedSugers[i].transform.DOPause();
			}
		}

        /// <summary>
        /// 停止煮糖，执行大锅的下落
        /// </summary>
        /// <returns></returns>
	    IEnumerator BoilSugerWaterComplete()
	    {
	        FireEffect.Stop(2f);
			SmokeEffect.Stop(1f);
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机按钮关);
            SoundPlayManager.StopLoopEffectSound();
	        FireAudioSource.DOKill();
	        FireAudioSource.DOFade(0f, 1.5f);
	        for (int i = 0; i < _addedSugers.Count; i++)
			{
				// The cubes are destroyed here even if their shrink has not finished. The list is
				// then replaced, so later code sees no cubes.
				Destroy(_addedSugers[i].gameObject);
			}
			_addedSugers = new List<SodaFactorySugerWaterIngredientSuger>();

			// This 1.5-second wait equals the fire audio fade-out above and comes before the
			// button reset and the camera move.
			yield return new WaitForSeconds(1.5f);
            // 播放按钮归位动画
            MachineAnimator.PlayResetButton();
            TweenCameraToNextPosition();
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.糖浆机机械臂把锅放下);
            DataCollection.SendCompleteSugerWaterMachine();
		}

		private void TipDragSuger()
		{
			// Random.Range with ints excludes the upper bound, so any remaining cube can be
			// picked. Yoyo with 4 loops grows the cube to 1.5 and back twice over 0.8 seconds,
			// ending at the scale it started from.
			_unaddSugers[UnityEngine.Random.Range(0, _unaddSugers.Count)].transform.DOScale(1.5f, 0.2f).SetLoops(4, LoopType.Yoyo);
		}

		private void DragSugerEnd()
		{
			// A null list means nothing was added yet, so the tip restarts. Once five cubes are
			// in, the tips stop.
			if (_addedSugers == null || _addedSugers.Count < 5)
			{
				StartTip();
			}
		}

	}
}
