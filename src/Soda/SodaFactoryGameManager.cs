/*
 * Runs the factory scene's flow. On Start it resets the machines and pot, plays the welcome
 * character with its guide voice, then starts the first machine in MachineOrder.
 * _currentOrderIndex tracks progress: each MoveToNextMachine call advances it and starts the next
 * machine, and after the last machine control passes to SodaMainManager. MoveToCheckstand is a
 * separate step that walks the seller to the checkstand and then opens selling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

namespace Soda
{

	/// <summary>
	/// 汽水工厂游戏状态控制
	/// </summary>
	public class SodaFactoryGameManager : Singleton<SodaFactoryGameManager> 
	{
		/// <summary>
		/// 机器管理器
		/// </summary>
		public SodaFactoryMachineManager MachineManager;

		/// <summary>
		/// 机器启动顺序
		/// </summary>
		public Machine[] MachineOrder;

		public Animator WelcomeCharacter;

        public SodaFactorySellQiQi SellQiqi;

        public SodaFactorySellManager SellManager;

		/// <summary>
		/// Index into MachineOrder of the machine now running; StartGame resets it to 0.
		/// </summary>
		private int _currentOrderIndex;

		void Start () 
		{
			StartCoroutine(StartGame());
			SoundPlayManager.PlayBackgroundSound();
			DataCollection.SendEventBegin(DataCollection.DataCollectionConfig.场景时长宝宝果汁商店);
		}
		void Update () 
		{
		
		}

		/// <summary>
		/// Starts the game.开始并且启动第一台机器
		/// </summary>
		/// <returns>The game.</returns>
		IEnumerator StartGame()
		{
			_currentOrderIndex = 0;

			InitAllMachine();

			Singleton<SodaFactoryPotController>.Instance.InitPot();

			WelcomeCharacter.gameObject.SetActive(true);
			WelcomeCharacter.SetBool("Welcom",true);

			SoundPlayManager.PlayEffectSound(SodaEffectSounds.奇奇欢迎时挑跳起);

			var waitTime = SoundPlayManager.PlayGuideSound(SodaGuideSounds.嗨我是奇奇欢迎来到汽水工厂);

			// PlayGuideSound returns the clip length, or 0 if nothing played, so the welcome
			// animation lasts exactly as long as the voice line.
			yield return new WaitForSeconds(waitTime);

			WelcomeCharacter.SetBool("Welcom",false);

			// MachineOrder must hold at least one entry here.
			MachineManager.StartMachine(MachineOrder[_currentOrderIndex]);

			yield return new WaitForSeconds(1f);

			WelcomeCharacter.gameObject.SetActive(false);



		}

		/// <summary>
		/// Moves to next machine.启动下一台机器
		/// </summary>
		public void MoveToNextMachine()
		{
			_currentOrderIndex ++;
			// Past the last machine the factory hands over to the juice line.
			if (_currentOrderIndex >= MachineOrder.Length)
			{
				MoveToSqueenFruitStage();
				return;
			}
			MachineManager.StartMachine(MachineOrder[_currentOrderIndex]);
		}

		/// <summary>
		/// Moves to next machine.启动下一台机器
		/// </summary>
		public void MoveToNextMachine(float delay)
		{
			// Runs as a coroutine on this object, so deactivating the object before the delay ends
			// cancels the step.
			StartCoroutine(DelayMoveToNextMachine(delay));
		}

		IEnumerator DelayMoveToNextMachine(float delay)
		{
			yield return new WaitForSeconds(delay);
			MoveToNextMachine();
		}

		public void MoveToSqueenFruitStage()
		{
			Singleton<SodaMainManager>.Instance.SqueenFruitStage();
		}

        public void MoveToCheckstand()
        {
			SoundPlayManager.PlayEffectSound(SodaEffectSounds.推着车子行走);

            SellQiqi.MoveToCheckstand(() => 
                {
                    SellManager.StartSell();
                    // Invoke looks the method up by name, so renaming HideSellQiqi breaks this
                    // delayed hide without a compile error.
                    Invoke("HideSellQiqi", 0.7f);
                });
			SoundPlayManager.PlayGuideSound(SodaGuideSounds.美味的果汁做好啦来喝果汁喽);
        }

        void HideSellQiqi()
        {
            SellQiqi.gameObject.SetActive(false);
        }

		public void InitAllMachine()
		{
			MachineManager.InitAllMachine();
		}
	}
}
