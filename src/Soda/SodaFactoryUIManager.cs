/*
 * Drives the scene's coin display and return button. Each coin change updates
 * PlayerStorageData.Coin, refreshes the label and plays a brief particle effect with a sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soda
{
    public class SodaFactoryUIManager : Singleton<SodaFactoryUIManager>
    {

        public GameObject ReturnButton;

        public Text CoinNumber;

        public SodaFactoryEffectItem AddCoinEffect;

		public SodaFactoryEffectItem SubCoinEffect;

        // Use this for initialization
        void Start()
        {
            // The return button loads the ProjectScene.欢迎界面 scene through LoadingScene.
            EventTriggerListener.Get(ReturnButton).onClick = ReturnButtonOnClick;

            CoinNumber.text = PlayerStorageData.Coin.ToString();

        }


        // Update is called once per frame
        void Update()
        {

        }

        void ReturnButtonOnClick(GameObject target)
        {
			LoadingScene.Load(ProjectScene.欢迎界面);
        }

        public void AddCoin(int addNumber)
        {
            PlayerStorageData.Coin += addNumber;

            CoinNumber.text = PlayerStorageData.Coin.ToString();

            // Play comes before Stop(1, 1) because Play cancels any pending stop; the particles
            // run 1 s and the effect hides 1 s after that.
            AddCoinEffect.Play();

            AddCoinEffect.Stop(1f, 1f);

			SoundPlayManager.PlayEffectSound(SodaEffectSounds.金币栏特效);
        }

		public void SubCoin(int subNumber)
		{
			PlayerStorageData.Coin -= subNumber;

			CoinNumber.text = PlayerStorageData.Coin.ToString();

			SubCoinEffect.Play();

			SubCoinEffect.Stop(1f, 1f);

			SoundPlayManager.PlayEffectSound(SodaEffectSounds.金币栏特效);
		}
    }
}
