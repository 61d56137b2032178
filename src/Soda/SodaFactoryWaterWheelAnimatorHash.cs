/*
 * Hashes the animator state and trigger names once in Awake, so the scoop code can compare and set
 * them as ints. The two state hashes carry the "Base Layer." prefix, so they can only equal a
 * state's full-path hash. The trigger hashes are bare parameter names for SetTrigger.
 */
using UnityEngine;

namespace Soda {
    public class SodaFactoryWaterWheelAnimatorHash : MonoBehaviour {
        public int IdleState { get; private set; }
        public int RecoverTheBailer { get; private set; }
        public int PourWaterTrigger { get; private set; }
        public int ReachOutTrigger { get; private set; }
        public int PourCompleteTrigger { get; private set; }
        public int PourNotCompleteTrigger { get; private set; }

        private void Awake() {
            IdleState = Animator.StringToHash("Base Layer.待机");
            RecoverTheBailer = Animator.StringToHash("Base Layer.收回水箱");
            PourWaterTrigger = Animator.StringToHash("倒水");
            ReachOutTrigger = Animator.StringToHash("伸出");
            PourCompleteTrigger = Animator.StringToHash("倒水完成");
            PourNotCompleteTrigger = Animator.StringToHash("未完成");
        }
    }
}
