using System;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Animator state behaviour that reports entering and leaving its state to whoever set the
    /// callbacks, with the state's full path hash ("Base Layer.&lt;name&gt;").
    /// </summary>
    public class AnimationStateMachine : StateMachineBehaviour
    {
        public Action<int> EnterStateCallback;
        public Action<int> ExitStateCallback;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (EnterStateCallback != null)
            {
                EnterStateCallback(stateInfo.fullPathHash);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (ExitStateCallback != null)
            {
                ExitStateCallback(stateInfo.fullPathHash);
            }
        }
    }
}
