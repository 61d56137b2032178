/*
 * Wraps the cool-and-press Animator. It hooks every AnimationStateMachine behaviour so that a
 * state entry reaches SetCurrentAnimationState, which runs the wait-to-cool or wait-to-press
 * callback when its hash matches. Each other public method sets one trigger or bool, using ids
 * from SodaFactoryCoolAndPressMachineAnimatorHash.
 */
using UnityEngine;

namespace Soda 
{
    public class SodaFactoryCoolAndPressMachineAnimatorController : MonoBehaviour
    {        
        public Animator MachineAnimator;
        public SodaFactoryCoolAndPressMachineAnimatorHash MachineHash;

        System.Action _waitToCoolCallback = null;
        System.Action _waitToPressCallback = null;

        void Start()
        {
            // Every behaviour gets the same handlers, so each state with one reports its hash
            // here.
            AnimationStateMachine[] machines = MachineAnimator.GetBehaviours<AnimationStateMachine>();

            for (int i = 0; i < machines.Length; i++)
            {
                machines[i].EnterStateCallback = SetCurrentAnimationState;
                machines[i].ExitStateCallback = SetExitAnimationState;
            }
        }

        protected virtual void SetCurrentAnimationState(int nameHash)
        {
            // States other than the two wait states are ignored, and a callback that was never set
            // is skipped.
            if (nameHash == MachineHash.WaitToCoolState)
            {
                if (_waitToCoolCallback != null)
                {
                    _waitToCoolCallback();
                }
            }
            else if (nameHash == MachineHash.WaitToPressState)
            {
                if (_waitToPressCallback != null)
                {
                    _waitToPressCallback();
                }
            }
        }

        /// <summary>
        /// Exit notifications are accepted but do nothing; the method is virtual so a subclass can
        /// act on them.
        /// </summary>
        protected virtual void SetExitAnimationState(int nameHash)
        {

        }

        public void PlayStartMachine()
        {
            MachineAnimator.SetTrigger(MachineHash.StartTrigger);
        }

        public void PlayCoolComplete()
        {
            MachineAnimator.SetTrigger(MachineHash.CoolCompleteTrigger);
        }

        public void PlayPress()
        {
            MachineAnimator.SetTrigger(MachineHash.PressTrigger);
        }

        public void PlayPressNotComplete()
        {
            MachineAnimator.SetTrigger(MachineHash.PressNotCompleteTrigger);
        }

        public void PlayPressComplete()
        {
            MachineAnimator.SetTrigger(MachineHash.PressCompleteTrigger);
        }

        public void PlayReset()
        {
            MachineAnimator.SetTrigger(MachineHash.ResetTrigger);
        }

        public void SetWaitToCoolCallback(System.Action callback)
        {
            // Replaces any earlier callback, so each state has at most one listener.
            _waitToCoolCallback = callback;
        }

        public void SetWaitToPressCallback(System.Action callback)
        {
            _waitToPressCallback = callback;
        }

        public void PlayCool()
        {
            // Cooling is a bool rather than a trigger, so it stays set until StopCool clears it.
            MachineAnimator.SetBool(MachineHash.CoolBool, true);
        }

        public void StopCool()
        {
            MachineAnimator.SetBool(MachineHash.CoolBool, false);
        }
		
    }
}
