/*
 * Wraps the sugar-syrup station's Animator. The Play and Stop methods fire triggers looked up on
 * the MachineHash component. The Animator's state behaviours report each state exit back here, and
 * the matching stored callback runs. Only exits are acted on; the entry handler is empty and
 * virtual. Five states map to five callback slots (tray out, tray in, button pushed, arm dropped,
 * arm recovered), each holding a single delegate set by its setter. Other states, and empty slots,
 * produce no call.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    public class SodaFactorySugerWaterMachineAnimatorController:MonoBehaviour
    {
        public Animator MachineAnimator;
        public SodaFactorySugerWaterMachineAnimatorHash MachineHash;
        private Action _outOfTheTrayCallback;
        private Action _recoverTheTrayCallback;
        private Action _pushButtonCallback;
        private Action _dropArmCallback;
        private Action _recoveryArmCallback;

        private void Start()
        {
            // Unity runs Awake before Start for objects loaded together, so the hash values are
            // set before any callback compares them.
            AnimationStateMachine[] stateMachines = MachineAnimator.GetBehaviours<AnimationStateMachine>();
            for (int i = 0; i < stateMachines.Length; i++)
            {
                stateMachines[i].EnterStateCallback = SetCurrentAnimationState;
                stateMachines[i].ExitStateCallback = SetExitAnimationState;
            }
        }

        /// <summary>
        /// Called on every state entry but does nothing in this class, so reacting to entries
        /// requires an override.
        /// </summary>
        protected virtual void SetCurrentAnimationState(int nameHash)
        {
        }

        protected virtual void SetExitAnimationState(int nameHash)
        {
            // An if-else chain, so each exit runs at most one callback, chosen by its full-path
            // state hash.
            if (nameHash == MachineHash.OutOfTheTrayState)
            {
                if (_outOfTheTrayCallback != null)
                {
                    _outOfTheTrayCallback();
                }
            }
            else if (nameHash == MachineHash.RecoverTheTrayState)
            {
                if (_recoverTheTrayCallback != null)
                {
                    _recoverTheTrayCallback();
                }
            }
            else if (nameHash == MachineHash.PushButtonState)
            {
                if (_pushButtonCallback != null)
                {
                    _pushButtonCallback();
                }
            }
            else if (nameHash == MachineHash.DropArmState)
            {
                if (_dropArmCallback != null)
                {
                    _dropArmCallback();
                }
            }
            else if (nameHash == MachineHash.RecoveryArmState)
            {
                if (_recoveryArmCallback != null)
                {
                    _recoveryArmCallback();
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

        /// <summary>
        /// A trigger stays set until a transition consumes it, so firing it when no transition uses
        /// it leaves it pending.
        /// </summary>
        public void StopBoilSugerWater()
        {
            MachineAnimator.SetTrigger(MachineHash.StopBiolSugerWaterTrigger);
        }

        public void PlayResetButton()
        {
            MachineAnimator.SetTrigger(MachineHash.ResetButtonTrigger);
        }

        /// <summary>
        /// Setters overwrite rather than add, so each slot has one listener, and null clears it.
        /// </summary>
        public void SetOutOfTheTrayCallback(Action callback)
        {
            _outOfTheTrayCallback = callback;
        }

        public void SetRecoverTheTrayCallback(Action callback)
        {
            _recoverTheTrayCallback = callback;
        }

        public void SetPushButtonCallback(Action callback)
        {
            _pushButtonCallback = callback;
        }

        public void SetDropArmCallback(Action callback)
        {
            _dropArmCallback = callback;
        }

        public void SetRecoveryArmCallback(Action callback)
        {
            _recoveryArmCallback = callback;
        }
    }
}
