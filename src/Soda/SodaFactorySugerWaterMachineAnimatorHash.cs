/*
 * Computes the Animator hash ids for the sugar-syrup station's states and trigger parameters in
 * Awake, so the animator controller compares and fires ints instead of strings. Only Awake writes
 * the properties, so they read as zero before it runs. State and trigger names must match the
 * Animator asset exactly, since a renamed entry produces a hash that nothing matches.
 */
using UnityEngine;

namespace Soda
{
    public class SodaFactorySugerWaterMachineAnimatorHash:MonoBehaviour
    {
        public int IdleState { get; private set; } //待机

        public int OutOfTheTrayState { get; private set; }      //伸出托盘

        public int RecoverTheTrayState { get; private set; }    //收回托盘

        public int PushButtonState { get; private set; }    //按下按钮

        public int CookSugarWaterState { get; private set; }     //熬糖

        public int ResetButtonState { get; private set; }    //复位按钮

        public int DropArmState { get; private set; }     //放下机械手

        public int RecoveryArmState { get; private set; }    //弹起机械手

        public int OutOfTheTrayTrigger { get; private set; }      //伸出托盘

        public int RecoverTheTrayTrigger { get; private set; }    //收回托盘

        public int PushButtonTrigger { get; private set; }    //按下按钮

        public int ResetButtonTrigger { get; private set; }    //复位按钮

        public int StopBiolSugerWaterTrigger { get; private set; }    //停止熬糖

        private void Awake()
        {
            // States are hashed with their "Base Layer." path, so they compare against full-path
            // hashes, not short names.
            IdleState = Animator.StringToHash("Base Layer.待机");
            OutOfTheTrayState = Animator.StringToHash("Base Layer.伸出托盘");
            RecoverTheTrayState = Animator.StringToHash("Base Layer.收回托盘");
            PushButtonState = Animator.StringToHash("Base Layer.按下按钮");
            CookSugarWaterState = Animator.StringToHash("Base Layer.煮糖水");
            ResetButtonState = Animator.StringToHash("Base Layer.弹回按钮");
            DropArmState = Animator.StringToHash("Base Layer.放下水罐");
            RecoveryArmState = Animator.StringToHash("Base Layer.收回机械手");
            // Triggers are hashed by their bare parameter name, because parameters have no layer.
            OutOfTheTrayTrigger = Animator.StringToHash("伸出托盘");
            RecoverTheTrayTrigger = Animator.StringToHash("收回托盘");
            PushButtonTrigger = Animator.StringToHash("按下按钮");
            ResetButtonTrigger = Animator.StringToHash("弹回按钮");
            StopBiolSugerWaterTrigger = Animator.StringToHash("停止煮水");
        }
    }
}
