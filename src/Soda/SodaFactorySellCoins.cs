using DG.Tweening;
using System;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// The coin pile objects; a touch is passed on with isClick true, and an auto-collect with
    /// false.
    /// </summary>
    public class SodaFactorySellCoins : MonoBehaviour
    {
        public GameObject[] Coins;
        public SodaFactorySellCoinGroup[] CoinGroups;

        private Action<GameObject, bool> _clickCoinCallback;
        private bool _canClick;

        void Start()
        {
            for (int i = 0; i < Coins.Length; i++)
            {
                EventTriggerListener.Get(Coins[i]).onDown = CoinOnClick;
            }
        }

        void Update()
        {
        }

        public void SetCanClickCoin(bool canClick)
        {
            _canClick = canClick;
        }

        /// <summary>
        /// Shows the first coinNumber coins in array order; if coinNumber is larger than the array,
        /// all coins are shown.
        /// </summary>
        public void Init(int coinNumber, Action<GameObject, bool> callback)
        {
            _clickCoinCallback = callback;
            for (int i = 0; i < Coins.Length; i++)
            {
                if (i < coinNumber)
                {
                    Coins[i].SetActive(true);
                }
                else
                {
                    Coins[i].SetActive(false);
                }
            }
        }

        public void CoinOnClick(GameObject target)
        {
            if (_canClick)
            {
                for (int i = 0; i < CoinGroups.Length; i++)
                {
                    if (CoinGroups[i].IsContentCoin(target))
                    {
                        // A touch on any coin in a stack takes the top available coin instead;
                        // this gives null once every coin of the stack has been taken.
                        target = CoinGroups[i].GetTopCoin();
                    }
                }
                // A stack with no coin left to take has nothing to collect.
                if (target == null)
                    return;
                // The layer is changed after the target is swapped for the stack's top coin, so
                // it is the coin collected that moves to layer 0.
                Utility.ChangeLayer(target, ProjectLayers.Default);
                if (_clickCoinCallback != null)
                    _clickCoinCallback(target, true);
                
            }
        }

        public void TakeAllCoin()
        {
            // Every coin still active is sent, including ones already in flight whose jump has not
            // yet hidden them.
            for (int i = 0; i < Coins.Length; i++)
            {
                if (Coins[i].activeSelf)
                {
                    Utility.ChangeLayer(Coins[i], ProjectLayers.Default);
                    if (_clickCoinCallback != null)
                        _clickCoinCallback(Coins[i], false);
                }
            }
        }
    }
}
