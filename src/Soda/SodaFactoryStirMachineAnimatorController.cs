/*
 * Drives the stir machine's Animator. The public Play methods fire triggers by their hashed names.
 * The state behaviours on the Animator report each state entry and exit back here, and a matching
 * state hash runs the stored callback. Both trigger and state hashes come from the MachineHash
 * component. The PrepareToStir state feeds two callbacks: the put-down callback when it is entered
 * and the prepare callback when it is left. Each callback slot holds one delegate, and an unset
 * slot is skipped.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    public class SodaFactoryStirMachineAnimatorController : MonoBehaviour
    {
        public Animator MachineAnimator;
        public SodaFactoryStirMachineAnimatorHash MachineHash;
        private Action _outOfTheTrayCallback;
        private Action _prepareToStirCallback;
        private Action _stirCallback;
        private Action _putDownStirCallback;

        private void Start()
        {
            // Start runs once, so only behaviours already on the Animator at that point get
            // hooked. Each one gets both the entry and exit handler, replacing any handler it had
            // before.
            AnimationStateMachine[] stateMachines = MachineAnimator.GetBehaviours<AnimationStateMachine>();
            for (int i = 0; i < stateMachines.Length; i++)
            {
                stateMachines[i].EnterStateCallback = SetCurrentAnimationState;
                stateMachines[i].ExitStateCallback = SetExitAnimationState;
            }
        }

        protected virtual void SetCurrentAnimationState(int nameHash)
        {
            // These compare against hashes filled in by the hash component's Awake. An entry hash
            // that matches neither listed state does nothing.
            if (nameHash == MachineHash.StirState)
            {
                if (_stirCallback != null)
                {
                    _stirCallback();
                }
            }
            else if (nameHash == MachineHash.PrepareToStirState)
            {
                if (_putDownStirCallback != null)
                {
                    _putDownStirCallback();
                }
            }
        }

        protected virtual void SetExitAnimationState(int nameHash)
        {
            if (nameHash == MachineHash.OutOfTheTrayState)
            {
                if (_outOfTheTrayCallback != null)
                {
                    _outOfTheTrayCallback();
                }
            }
            else if (nameHash == MachineHash.PrepareToStirState)
            {
                if (_prepareToStirCallback != null)
                {
                    _prepareToStirCallback();
                }
            }
        }

        public void PlayOutOfTheTray()
        {
            MachineAnimator.SetTrigger(MachineHash.OutOfTheTrayTrigger);
        }

        public void PlayRecoverTheTray()
        {
            MachineAnimator.SetTrigger(MachineHash.RecoverTheTrayTrigger);
        }

        public void PlayPushButton()
        {
            MachineAnimator.SetTrigger(MachineHash.PushButtonTrigger);
        }

        public void PlayPushNotEnoughTimeTrigger()
        {
            MachineAnimator.SetTrigger(MachineHash.PushNotEnoughTimeTrigger);
        }

        public void PlayResetButton()
        {
            // Despite the method name, it fires RecoveryStirTrigger.
            MachineAnimator.SetTrigger(MachineHash.RecoveryStirTrigger);
        }

        /// <summary>
        /// Each setter overwrites the single stored delegate, so a second caller replaces the first
        /// instead of adding to it. Passing null turns that notification off.
        /// </summary>
        public void SetOutOfTheTrayCallback(Action callback)
        {
            _outOfTheTrayCallback = callback;
        }

        public void SetPrepareToStir(Action callback)
        {
            _prepareToStirCallback = callback;
        }

        public void SetStirCallback(Action callback)
        {
            _stirCallback = callback;
        }

        public void SetPutDownStirCallback(Action callback)
        {
            _putDownStirCallback = callback;
        }
    }
}
