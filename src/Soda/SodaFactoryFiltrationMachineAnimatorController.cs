/*
 * Wraps the filtration Animator in the same way as the cool-and-press controller. It routes state
 * entries from AnimationStateMachine behaviours to the wait-to-pour and wait-to-push-button
 * callbacks, and sets triggers and the push-button bool using ids from
 * SodaFactoryFiltrationMachineAnimatorHash.
 */
using UnityEngine;

namespace Soda 
{
    public class SodaFactoryFiltrationMachineAnimatorController : MonoBehaviour
    {        
        public Animator MachineAnimator;
        public SodaFactoryFiltrationMachineAnimatorHash MachineHash;

        System.Action _waitToPourCallback = null;
        System.Action _waitToPushButtonCallback = null;

        void Start()
        {
            // Every AnimationStateMachine on the animator reports its state entries and exits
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
            // Only the two wait states run a callback, and one that was never set is skipped.
            if (nameHash == MachineHash.WaitToPourState)
            {
                if (_waitToPourCallback != null)
                {
                    _waitToPourCallback();
                }
            }
            else if (nameHash == MachineHash.WaitToPushButtonState)
            {
                if (_waitToPushButtonCallback != null)
                {
                    _waitToPushButtonCallback();
                }
            }
        }

        /// <summary>
        /// Exit notifications do nothing here; the method is virtual so a subclass can act on them.
        /// </summary>
        protected virtual void SetExitAnimationState(int nameHash)
        {

        }

        public void PlayStart()
        {
            MachineAnimator.SetTrigger(MachineHash.StartTrigger);
        }

        public void PlayPour()
        {
            MachineAnimator.SetTrigger(MachineHash.PourTrigger);
        }

        public void PlayPushButton()
        {
            // Push-button is a bool, held true while the button is down and cleared by
            // PlayButtonUp.
            MachineAnimator.SetBool(MachineHash.PushButtonBool, true);
        }

        public void PlayComplete()
        {
            MachineAnimator.SetTrigger(MachineHash.FiltrationCompleteTrigger);
        }

        public void PlayButtonUp()
        {
            MachineAnimator.SetBool(MachineHash.PushButtonBool, false);
        }

        public void SetWaitToPourCallback(System.Action callback)
        {
            _waitToPourCallback = callback;
        }

        public void SetWatiToPushButtonCallback(System.Action callback)
        {
            // Replaces any earlier push-button callback, so there is one listener at most.
            _waitToPushButtonCallback = callback;
        }
    }
}
