/*
 * Drives one customer in the selling scene: it walks the character along paths with DOTween, turns
 * its head toward a dragged soda, hands the soda to CharacterSoda and the animator, and plays
 * per-character sounds. The animator controller raises callbacks on state entry and exit. This
 * class turns entry into the pay state into a delayed callback carrying the price that PlayDrink
 * stored, so PlayDrink must run before the pay state is reached. Init must supply the hash before
 * any animator call, because the controller reads every state and parameter id from it.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soda
{
    public class SodaFactorySellCharacter : MonoBehaviour
    {
        /// <summary>
        /// Selects which sounds the switch statements play; a value with no case below plays no
        /// sound.
        /// </summary>
        public Character CharacterType;

        public SodaFactorySellCharacterAnimatorController CharacterAnimator;
        public SodaFactorySellCharacterSoda CharacterSoda;

        public Transform HeadTransform;

        public SodaFactoryEffectItem LikeEffect;
        public SodaFactoryEffectItem FireEffect;

        /// <summary>
        /// Seconds between entering the pay state and calling the pay callback.
        /// </summary>
        public float DrinkEndPayTime;


        private Transform _lookAtTransform;
        private bool _needLookAt;
        private Action _startDrinkCallback;
        /// <summary>
        /// Read only when the DelayPay wait ends, so the callback gets the value from the most
        /// recent PlayDrink.
        /// </summary>
        private int _price;

        /// <summary>
        /// The like effect starts at once when the happy state is entered; the fire effect starts
        /// 0.4 s after the hot state is entered.
        /// </summary>
        void Start()
        {
            CharacterAnimator.SetHappyCallback(() =>
            {
                LikeEffect.Play(0);
                LikeEffect.Stop(2, 2);
            });

            CharacterAnimator.SetHotCallback(() =>
            {
                FireEffect.Play(0.4f);
                FireEffect.Stop(2, 2);
            });
        }

        public void Init(SodaFactorySellCharacterAnimatorHash hash)
        {
            CharacterAnimator.Init(hash);
        }

        /// <summary>
        /// LateUpdate runs after the Animator has posed the bones for the frame, so this head
        /// rotation replaces the animated head pose while tracking is on.
        /// </summary>
        private void LateUpdate()
        {
            if (_needLookAt)
            {
                // LookAt aims the head's local z axis at the target, and the two local rotations
                // (-90 about z, then 90 about x) realign the head bone's own axes with that
                // direction.
                HeadTransform.transform.LookAt(_lookAtTransform);
                HeadTransform.transform.Rotate(new Vector3(0, 0, -90));
                HeadTransform.transform.Rotate(new Vector3(90, 0, 0));
            }
        }

        /// <summary>
        /// Starts head tracking and the waiting pose together; LookAtEnd turns both off again.
        /// </summary>
        public void SetLookAt(Transform lookat)
        {
            _lookAtTransform = lookat;
            _needLookAt = true;
            PlayWaitToDrink();
        }

        public void LookAtEnd()
        {
            _needLookAt = false;
            StopWaitToDrink();
        }

        public void PlayWaitToDrink()
        {
            CharacterAnimator.PlayWaitToDrink();
        }

        public void StopWaitToDrink()
        {
            CharacterAnimator.StopWaitToDrink();
        }

        /// <summary>
        /// The price is stored first so the later pay callback can read it, and the soda is
        /// reparented before the drink animations start.
        /// </summary>
        public void PlayDrink(SodaFactorySellSodaItem soda, GameObject cap, bool isHot)
        {
            _price = soda.GetPrice();
            CharacterSoda.GetSoda(soda, cap);
            CharacterAnimator.PlayDrink();
            CharacterSoda.PlayDrink();
            // The animator reads this value to choose how the drink ends.
            CharacterAnimator.SetIsHot(isHot);

            // Fires after the drink has started; the sell manager uses this to stop further soda
            // dragging.
            if (_startDrinkCallback != null)
                _startDrinkCallback();


            if (isHot)
            {
                switch (CharacterType)
                {
                    case Character.兔子:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.兔子得到汽水辣椒);
                        break;
                    case Character.刺猬:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.刺猬得到汽水辣椒);
                        break;
                    case Character.河马:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.河马得到汽水辣椒);
                        break;
                    case Character.狐狸:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.狐狸得到汽水辣椒);
                        break;
                }
            }
            else
            {
                switch (CharacterType)
                {
                    case Character.兔子:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.兔子得到汽水);
                        break;
                    case Character.刺猬:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.刺猬得到汽水);
                        break;
                    case Character.河马:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.河马得到汽水);
                        break;
                    case Character.狐狸:
                        SoundPlayManager.PlayEffectSound(SodaEffectSounds.狐狸得到汽水);
                        break;
                }
            }

        }

        public void PlaySad()
        {
            CharacterAnimator.PlaySad();
            switch (CharacterType)
            {
                case Character.兔子:
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.兔子失望);
                    break;
                case Character.刺猬:
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.刺猬失望);
                    break;
                case Character.河马:
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.河马失望);
                    break;
                case Character.狐狸:
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.狐狸失望);
                    break;
            }
        }

        public void SetStartDrinkCallback(Action callback)
        {
            _startDrinkCallback = callback;
        }


        /// <summary>
        /// Wraps the callback so that entering the pay state starts a wait of DrinkEndPayTime
        /// seconds before the stored price is passed on. For example, with DrinkEndPayTime 0.5 and
        /// a price of 3, callback(3) runs half a second after the pay state begins. A null callback
        /// still waits, then does nothing.
        /// </summary>
        public void SetPayEndCallback(Action<int> callback)
        {
            CharacterAnimator.SetPayStartCallback(() =>
            {
                StartCoroutine(DelayPay(callback));
            });
        }

        IEnumerator DelayPay(Action<int> callback)
        {
            yield return new WaitForSeconds(DrinkEndPayTime);

            if (callback != null)
                callback(_price);
        }
        

        public void SetDrinkEndCallback(Action callback)
        {
            CharacterAnimator.SetDrinkEndCallback(callback);
        }

        public void SetSadEndCallback(Action callback)
        {
            CharacterAnimator.SetSadEndCallback(callback);
        }


        /// <summary>
        /// The duration comes from the summed segment lengths divided by speed. For example, points
        /// (0,0,0), (3,0,0) and (3,4,0) give 3 + 4 = 7 units, which at speed 0.6 takes about 11.67
        /// s. With fewer than two points the length and the time are both 0.
        /// </summary>
        public void MovePath(Vector3[] path, float speed = 1, Action endCallback = null)
        {
            float pathLength = 0;
            for (int i = 0; i < path.Length - 1; i++)
            {
                pathLength += Vector3.Distance(path[i], path[i + 1]);
            }
            float time = pathLength / speed;

            CharacterAnimator.PlayMove();
            // Kills any running tween on this transform so an earlier path or turn cannot fight
            // the new one.
            transform.DOKill();
            // First turns to local yaw 90 over 0.5 s, and only then follows the path. The walk
            // animation runs through the turn and the whole path.
            transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f).OnComplete(()=>
            {
                // SetLookAt(0.01f) keeps the character facing a point slightly ahead on the path
                // as it moves.
                transform.DOPath(path, time, PathType.CatmullRom)
                .SetEase(Ease.Linear)
                .SetLookAt(0.01f)
                .OnComplete(()=> 
                {
                    CharacterAnimator.StopMove();
                    if (endCallback != null)
                        endCallback();
                });
            });
        }
    }
}
