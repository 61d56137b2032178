/*
 * Holds the soda and cap a customer receives. GetSoda reparents both objects to the hand anchors.
 * PlayDrink then triggers the soda Animator, starts the soda item's own drink timing and, after
 * DrinkTime seconds, destroys both objects. GetSoda must come first, because PlayDrink and
 * DrinkEnd use the stored _soda and _cap.
 */
using System.Collections;
using UnityEngine;

namespace Soda
{
    public class SodaFactorySellCharacterSoda : MonoBehaviour
    {
        public Animator SodaAnimator;
        public Transform SodaParent;
        public Transform CapParent;

        public float DrinkTime;
        public float WaitToDrinkTime;
        private int DrinkEndState;

        private SodaFactorySellSodaItem _soda;
        private GameObject _cap;

        void Start()
        {
            // Full-path hash of the drink state, compared against on state exit.
            DrinkEndState = Animator.StringToHash("Base Layer.喝汽水");
            AnimationStateMachine[] machines = SodaAnimator.GetBehaviours<AnimationStateMachine>();
            for (int i = 0; i < machines.Length; i++)
            {
                machines[i].EnterStateCallback = SetCurrentAnimationState;
                machines[i].ExitStateCallback = SetExitAnimationState;
            }
        }

        protected void SetCurrentAnimationState(int nameHash)
        {

        }

        protected void SetExitAnimationState(int nameHash)
        {
            if(nameHash == DrinkEndState)
            {
                
            }
        }

        public void PlayDrink()
        {
            SodaAnimator.SetTrigger("Drink");
            StartCoroutine(DelayDestroySoda());
            // The second argument is derived from the two times. For example, DrinkTime 5 and
            // WaitToDrinkTime 1 give 5 - 1 - 1 = 3.
            _soda.PlayDrink(WaitToDrinkTime, DrinkTime - WaitToDrinkTime - 1);
        }

        IEnumerator DelayDestroySoda()
        {
            yield return new WaitForSeconds(DrinkTime);
            DrinkEnd();
        }

        public void GetSoda(SodaFactorySellSodaItem soda, GameObject cap)
        {
            _soda = soda;
            _cap = cap;

            // The soda snaps to the anchor's origin with zero rotation; the cap keeps its world
            // pose, because SetParent preserves world position by default.
            _soda.transform.SetParent(SodaParent);
            _soda.transform.localPosition = Vector3.zero;
            _soda.transform.localEulerAngles = Vector3.zero;
            _cap.transform.SetParent(CapParent);
        }

        public void DrinkEnd()
        {
            Destroy(_cap);
            Destroy(_soda.gameObject);
        }
    }
}
