/*
 * Runs a payment. CreateCoin spawns a copy of the coin prefab, tweens it to the take position and
 * enables clicks after 1.67 s. Every collected coin passes through GetCoin, which flies it into
 * SaveCoinPosition. Once the count reaches the price, it waits 1.5 s, adds the total to the UI,
 * fires the end callback and destroys the copy. Init must run before each payment to reset the
 * count and set the callbacks.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soda
{
    public class SodaFactorySellCoinManager : MonoBehaviour
    {
        public SodaFactorySellCoins Coins;
        public Transform PutCoinPosition;
        public Transform TakeCoinPosition;
        public Transform SaveCoinPosition;

        public SodaFactoryEffectItem GetCoinEffect;

        private SodaFactorySellCoins _createdCoin;
        private Action _addCoinStart;
        private Action _addCoin;
        private Action _addCoinEnd;

        private int _coinNumber;
        private int _currentGetCoinNumber;
        /// <summary>
        /// After this many clicked coins, any remaining coins are collected automatically.
        /// </summary>
        private int NEED_TAKE_MIN_COIN_NUMBER = 6;


        public void Init(Action addStartCallback, Action addCallback, Action addEndCallback)
        {
            _addCoinStart = addStartCallback;
            _addCoin = addCallback;
            _addCoinEnd = addEndCallback;
            // Only the collected count is reset here; the total is set by CreateCoin.
            _currentGetCoinNumber = 0;
        }

        public void CreateCoin(int number)
        {
            _coinNumber = number;

            GameObject go = Utility.InstantiateGO(Coins.gameObject, transform);
            _createdCoin = go.GetComponent<SodaFactorySellCoins>();
            _createdCoin.Init(number, GetCoin);
            _createdCoin.transform.position = PutCoinPosition.position;
            // Starts at half scale at PutCoinPosition and grows to full size while moving to
            // TakeCoinPosition, both over 0.5 s.
            _createdCoin.transform.localScale = Vector3.one * 0.5f;
            _createdCoin.transform.DOMove(TakeCoinPosition.position, 0.5f);
            _createdCoin.transform.DOScale(1, 0.5f);
            _createdCoin.SetCanClickCoin(false);

            if (_addCoinStart != null)
                _addCoinStart();

            StartCoroutine(DelaySetCanClick());
        }

        IEnumerator DelaySetCanClick()
        {
            // Clicks stay disabled for 1.67 s after the coins appear.
            yield return new WaitForSeconds(1.67f);
            _createdCoin.SetCanClickCoin(true);
        }

        private void GetCoin(GameObject coin, bool isClick)
        {
            // A coin already taken (moved to SaveCoinPosition) is not counted again.
            if (coin.transform.parent == SaveCoinPosition)
                return;
            if (isClick)
            {
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击金币);
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.收银台金币收好后闪亮, 0.5f);
            }
            // Counted at once, while the hide and the _addCoin call wait until the 0.5 s jump
            // lands.
            _currentGetCoinNumber++;
            coin.transform.SetParent(SaveCoinPosition);
            coin.transform.DOLocalJump(Vector3.zero, 0.1f, 1, 0.5f).OnComplete(() => {
                GetCoinEffect.Play();
                GetCoinEffect.Stop(1, 1);
                coin.SetActive(false);
                if (_addCoin != null)
                    _addCoin();
            });
            // Only a click can trigger auto-collection, and only while coins remain. For example,
            // with a price of 10, the sixth click brings the count to 6. TakeAllCoin then passes
            // all ten active coins, the six already under SaveCoinPosition return early, and the
            // other four raise the count to 10.
            if (isClick && _currentGetCoinNumber >= NEED_TAKE_MIN_COIN_NUMBER && _currentGetCoinNumber < _coinNumber)
            {
                _createdCoin.TakeAllCoin();
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.收银台金币收好后闪亮, 0.5f);
                // The last coin TakeAllCoin passed in has already started the close.
                return;
            }
            // Each coin is counted once, so the total is reached once and the register closes once.
            if(_currentGetCoinNumber >= _coinNumber && _addCoinEnd != null)
                StartCoroutine(DelayCloseCashRegister());
        }

        IEnumerator DelayCloseCashRegister()
        {
            yield return new WaitForSeconds(1.5f);
            // The whole price is added in one call, not coin by coin.
            Singleton<SodaFactoryUIManager>.Instance.AddCoin(_coinNumber);
            _addCoinEnd();

            // The coin copy is removed one second after the end callback.
            Destroy(_createdCoin.gameObject, 1);
        }
    }
}
