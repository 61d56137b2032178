/*
 * Shows the bottle effect object when the game notification channel sends the key watched in
 * RegisterEvent.
 */
using UnityEngine;

namespace Soda
{
    public class BottleMeditor : MonoBehaviour
    {
        public GameObject BottleEffect;

        void Start()
        {
            RegisterEvent();
        }

        public void RegisterEvent()
        {
            GNotify.GAME.Watch("水瓶泡泡", OnShowEffect, false);
        }
        public void OnDestroy()
        {
            // Removes the handler registered in RegisterEvent, using the same key and method.
            GNotify.GAME.Unwatch("水瓶泡泡", OnShowEffect);

        }
        public void OnShowEffect()
        {
            BottleEffect.SetActive(true);
        }
    }
}
