/*
 * Computes the filtration animator ids once in Awake with Animator.StringToHash: three state ids
 * hashed from layer-qualified paths, and four parameter ids (three triggers and one bool) from
 * bare names. Private setters leave them read-only to the controller and the machine.
 */
using UnityEngine;

namespace Soda
{
    public class SodaFactoryFiltrationMachineAnimatorHash : MonoBehaviour
    {
        public int IdleState { get; private set; }
        public int WaitToPourState { get; private set; }
        public int WaitToPushButtonState { get; private set; }

        public int StartTrigger { get; private set; }
        public int PourTrigger { get; private set; }
        public int PushButtonBool { get; private set; }
        public int FiltrationCompleteTrigger { get; private set; }

        void Awake()
        {
            // The state ids use the "Base Layer." prefix; the parameter ids below do not.
            IdleState = Animator.StringToHash("Base Layer.待机");
            WaitToPourState = Animator.StringToHash("Base Layer.夹住水罐待机");
            WaitToPushButtonState = Animator.StringToHash("Base Layer.盖好盖子待机");

            StartTrigger = Animator.StringToHash("开始");
            PourTrigger = Animator.StringToHash("倒水");
            PushButtonBool = Animator.StringToHash("按下按钮");
            FiltrationCompleteTrigger = Animator.StringToHash("过滤完成");
        }
    }
}
