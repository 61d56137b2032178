/*
 * Hands out a stack's coins one at a time. GetTopCoin returns the first active coin in list order
 * that has not yet been given out, records it, and returns null once none remain. The taken list
 * is never cleared, so each coin is returned at most once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Soda
{
    public class SodaFactorySellCoinGroup : MonoBehaviour
    {
        public List<GameObject> Coins;

        private List<GameObject> _takenCoins = new List<GameObject>();
        void Start()
        {
        }

        void Update()
        {
        }

        public GameObject GetTopCoin()
        {
            for (int i = 0; i < Coins.Count; i++)
            {
                if(Coins[i].activeSelf && !_takenCoins.Contains(Coins[i]))
                {
                    _takenCoins.Add(Coins[i]);
                    return Coins[i];
                }
            }
            return null;
        }

        public bool IsContentCoin(GameObject coin)
        {
            return Coins.Contains(coin);
        }
    }
}
