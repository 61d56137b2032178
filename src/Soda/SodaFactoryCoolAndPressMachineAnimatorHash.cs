/*
 * Computes the cool-and-press animator ids once in Awake with Animator.StringToHash, so other code
 * compares and sets integers instead of strings. State ids are hashed from the layer-qualified
 * path and parameter ids from the bare parameter name. Private setters leave them read-only to
 * other classes.
 */
using UnityEngine;

namespace Soda
{
    public class SodaFactoryCoolAndPressMachineAnimatorHash : MonoBehaviour
    {
        public int IdleState { get; private set; }
        public int WaitToCoolState { get; private set; }
        public int WaitToPressState { get; private set; }

        public int StartTrigger { get; private set; }
        public int CoolCompleteTrigger { get; private set; }
        public int PressTrigger { get; private set; }
        public int PressNotCompleteTrigger { get; private set; }
        public int PressCompleteTrigger { get; private set; }
        public int ResetTrigger { get; private set; }

        public int CoolBool { get; private set; }

        void Awake()
        {
            // The three state ids carry the "Base Layer." prefix; the trigger and bool ids below
            // do not.
            IdleState = Animator.StringToHash("Base Layer.待机");
            WaitToCoolState = Animator.StringToHash("Base Layer.降温待机");
            WaitToPressState = Animator.StringToHash("Base Layer.加压待机");

            StartTrigger = Animator.StringToHash("启动");
            CoolCompleteTrigger = Animator.StringToHash("完成降温");
            PressTrigger = Animator.StringToHash("加压");
            PressCompleteTrigger = Animator.StringToHash("加压完成");
            PressNotCompleteTrigger = Animator.StringToHash("加压未完成");
            ResetTrigger = Animator.StringToHash("复位");

            CoolBool = Animator.StringToHash("降温");
        }
    }
}
