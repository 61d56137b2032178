/*
 * Computes Animator ids once in Awake: state ids from full state paths, parameter ids from
 * parameter names. The sell manager passes one instance to every customer through Init, and the
 * controller compares and sets values through it. The properties read 0 until Awake has run, and
 * only this class can assign them.
 */
using UnityEngine;

namespace Soda
{
    public class SodaFactorySellCharacterAnimatorHash : MonoBehaviour
    {
        public int IdleState { get; private set; }
        public int WalkState { get; private set; }
        public int DrinkState { get; private set; }
        public int WaitToDrinkState { get; private set; }
        public int SadState { get; private set; }

        public int PayState { get; private set; }
        public int HappyState { get; private set; }
        public int HotState { get; private set; }

        public int WalkBool { get; private set; }
        public int DrinkTrigger { get; private set; }
        public int WaitToDrinkBool { get; private set; }
        public int SadTrigger { get; private set; }
        public int DrinkEndBehaviourInt { get; private set; }

        void Awake()
        {
            // State ids are hashed from paths that start with "Base Layer." and name each
            // sub-state machine. Renaming a layer, state or sub-machine in the Animator would stop
            // these ids from matching.
            IdleState = Animator.StringToHash("Base Layer.待机");
            WalkState = Animator.StringToHash("Base Layer.走路");
            DrinkState = Animator.StringToHash("Base Layer.喝汽水");
            WaitToDrinkState = Animator.StringToHash("Base Layer.期待");
            SadState = Animator.StringToHash("Base Layer.失落");

            PayState = Animator.StringToHash("Base Layer.喝汽水.付款");
            HappyState = Animator.StringToHash("Base Layer.喝汽水.喝完表现.满足");
            HotState = Animator.StringToHash("Base Layer.喝汽水.喝完表现.喷火");

            // Parameter ids are hashed from bare names, the form SetBool, SetTrigger and
            // SetInteger accept.
            WalkBool = Animator.StringToHash("Walk");
            DrinkTrigger = Animator.StringToHash("Drink");
            WaitToDrinkBool = Animator.StringToHash("WaitToDrink");
            SadTrigger = Animator.StringToHash("Sad");
            DrinkEndBehaviourInt = Animator.StringToHash("DrinkEndBehaviour");
        }
    }
}
