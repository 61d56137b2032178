/*
 * Turns Animator state entries and exits into gameplay callbacks, and sets Animator parameters
 * using ids taken from a shared hash component. Start connects every AnimationStateMachine
 * behaviour on the Animator to the two handlers. Entering the happy, hot or pay state fires that
 * state's action, and leaving the drink or sad state fires the matching end action. Init must run
 * before any state change or parameter call, since all of them read _animatorHash.
 */
using System;
using UnityEngine;

namespace Soda
{
    public class SodaFactorySellCharacterAnimatorController : MonoBehaviour
    {
        public Animator CharacterAnimator;

        /// <summary>
        /// Stays null until Init; both handlers and every setter dereference it.
        /// </summary>
        private SodaFactorySellCharacterAnimatorHash _animatorHash;

        private Action _drinkEndAction;
        private Action _sadEndAction;
        private Action _payStartAction;
        private Action _happyAction;
        private Action _hotAction;

        private void Start()
        {
            // Each state behaviour gets the same pair of handlers, and assignment replaces any
            // handler set earlier.
            AnimationStateMachine[] machines = CharacterAnimator.GetBehaviours<AnimationStateMachine>();
            for (int i = 0; i < machines.Length; i++)
            {
                machines[i].EnterStateCallback = SetCurrentAnimationState;
                machines[i].ExitStateCallback = SetExitAnimationState;
            }
        }

        public void Init(SodaFactorySellCharacterAnimatorHash hash)
        {
            _animatorHash = hash;
        }

        /// <summary>
        /// At most one action runs per entry, and an action that has not been set is skipped.
        /// </summary>
        protected virtual void SetCurrentAnimationState(int nameHash)
        {
            if (nameHash == _animatorHash.HappyState)
            {
                if (_happyAction != null)
                    _happyAction();
            }
            else if (nameHash == _animatorHash.HotState)
            {
                if (_hotAction != null)
                    _hotAction();
            }
            else if(nameHash == _animatorHash.PayState)
            {
                if (_payStartAction != null)
                    _payStartAction();
            }
        }

        /// <summary>
        /// The drink-exit action is the one SodaFactorySellCharacter.SetDrinkEndCallback installs.
        /// </summary>
        protected virtual void SetExitAnimationState(int nameHash)
        {
            if (nameHash == _animatorHash.DrinkState)
            {
                if (_drinkEndAction != null)
                    _drinkEndAction();
            }
            else if (nameHash == _animatorHash.SadState)
            {
                if (_sadEndAction != null)
                    _sadEndAction();
            }
        }

        public void PlayMove()
        {
            CharacterAnimator.SetBool(_animatorHash.WalkBool, true);
        }

        public void StopMove()
        {
            CharacterAnimator.SetBool(_animatorHash.WalkBool, false);
        }

        public void PlayDrink()
        {
            CharacterAnimator.SetTrigger(_animatorHash.DrinkTrigger);
        }

        public void PlayWaitToDrink()
        {
            CharacterAnimator.SetBool(_animatorHash.WaitToDrinkBool, true);
        }

        public void PlaySad()
        {
            CharacterAnimator.SetTrigger(_animatorHash.SadTrigger);
        }

        public void SetIsHot(bool isHot)
        {
            // Hot gives 1 and anything else gives 0; the Animator branches on this value at the
            // end of drinking.
            if (isHot)
                CharacterAnimator.SetInteger(_animatorHash.DrinkEndBehaviourInt, 1);
            else
                CharacterAnimator.SetInteger(_animatorHash.DrinkEndBehaviourInt, 0);
        }

        public void StopWaitToDrink()
        {
            CharacterAnimator.SetBool(_animatorHash.WaitToDrinkBool, false);
        }

        /// <summary>
        /// Each setter replaces the previous action, so every event has only one listener.
        /// </summary>
        public void SetDrinkEndCallback(Action callback)
        {
            _drinkEndAction = callback;
        }

        public void SetSadEndCallback(Action callback)
        {
            _sadEndAction = callback;
        }

        public void SetPayStartCallback(Action callback)
        {
            _payStartAction = callback;
        }

        public void SetHappyCallback(Action callback)
        {
            _happyAction = callback;
        }

        public void SetHotCallback(Action callback)
        {
            _hotAction = callback;
        }
    }
}
