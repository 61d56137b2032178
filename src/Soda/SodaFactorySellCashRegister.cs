/*
 * Counts coins onto a price display and drives the register's open animation. Init hands Open,
 * AddCoin and Close to the coin manager as callbacks, after which SetPriceAndCreateCoin has the
 * manager spawn coins for a price. The display shows how many times AddCoin ran, not the price
 * itself, and Close fires the callback from SetGetCoinEndCallback.
 */
using UnityEngine;

namespace Soda {
    public class SodaFactorySellCashRegister : MonoBehaviour {
        public TextMesh PriceNumber;
        public Animator CashRegisterAnimator;
        public SodaFactorySellCoinManager CoinManager;

        private System.Action _getCoinEndCallback;
        private int _coinNumber;

        private void Start() {
        }

        private void Update() {
        }

        /// <summary>
        /// Must run before SetPriceAndCreateCoin, so the manager holds these callbacks and the
        /// counter starts at zero.
        /// </summary>
        public void Init() {
            PriceNumber.text = "0";

            CoinManager.Init(Open, AddCoin, Close);

            _coinNumber = 0;
        }

        public void SetPriceAndCreateCoin(int price) {
            CoinManager.CreateCoin(price);
        }

        public void AddCoin() {
            _coinNumber++;
            PriceNumber.text = _coinNumber.ToString();
        }

        public void SetGetCoinEndCallback(System.Action callback) {
            _getCoinEndCallback = callback;
        }

        public void Open() {
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.收银台开);
            CashRegisterAnimator.SetBool("Open", true);
        }

        public void Close() {
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.收银台关);
            CashRegisterAnimator.SetBool("Open", false);

            //回调，顾客选择
            if (_getCoinEndCallback != null) {
                _getCoinEndCallback();
            }
        }
    }
}
