/*
 * Precomputes Animator hash ids for the stir machine's states and trigger parameters once in
 * Awake, so the animator controller can compare and fire them as ints instead of strings. The
 * properties have private setters, so only Awake writes them, and they read as zero before it
 * runs.
 */
using UnityEngine;

namespace Soda
{
    public class SodaFactoryStirMachineAnimatorHash : MonoBehaviour
    {
        public int IdleState { get; private set; } //待机

        public int OutOfTheTrayState { get; private set; } //伸出托盘

        public int RecoverTheTrayState { get; private set; } //收回托盘

        public int PrepareToStirState { get; private set; } //准备机械手

        public int DropStirState { get; private set; } //放下机械手

        public int StirState { get; private set; } //搅拌

        public int RecoveryStirState { get; private set; } //弹起机械手

        public int OutOfTheTrayTrigger { get; private set; } //伸出托盘

        public int RecoverTheTrayTrigger { get; private set; } //收回托盘

        public int PushButtonTrigger { get; private set; } //放入机械手

        public int PushNotEnoughTimeTrigger { get; private set; } //搅拌时间不够停止

        public int RecoveryStirTrigger { get; private set; } //弹起机械手

        private void Awake()
        {
            // State hashes carry the "Base Layer." prefix, so they match a hash of the state's
            // full path, not its short name. Renaming the layer or a state in the Animator makes
            // the hash match nothing, and no error is raised.
            IdleState = Animator.StringToHash("Base Layer.待机");
            OutOfTheTrayState = Animator.StringToHash("Base Layer.伸出托盘");
            RecoverTheTrayState = Animator.StringToHash("Base Layer.收回托盘");
            PrepareToStirState = Animator.StringToHash("Base Layer.准备搅拌器");
            DropStirState = Animator.StringToHash("Base Layer.搅拌器下移");
            StirState = Animator.StringToHash("Base Layer.搅拌");
            RecoveryStirState = Animator.StringToHash("Base Layer.弹起搅拌器");
            // Trigger hashes use the bare parameter name with no layer prefix, because Animator
            // parameters are not per layer.
            OutOfTheTrayTrigger = Animator.StringToHash("伸出托盘");
            RecoverTheTrayTrigger = Animator.StringToHash("收回托盘");
            PushButtonTrigger = Animator.StringToHash("按下搅拌器");
            PushNotEnoughTimeTrigger = Animator.StringToHash("搅拌时间不够停止");
            RecoveryStirTrigger = Animator.StringToHash("搅拌结束");
        }
    }
}
