/*
 * Builds the last two factory stations, filtration at x 40 and cool-and-press at x 60, and
 * provides PotStop, which FactoryScene uses to find where the pot halts at each station. Each
 * builder follows the same steps: place the station, add a PotStop child, list camera points in
 * root's frame, build the animator with its states and transitions, then add the touchable parts
 * with colliders and effects. PotStop searches direct children only, so the stop node must sit
 * right under the station.
 */
using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the filtration and cool-and-press stations of the factory. Each station stands at
    /// its own x; the pot's stop there is the child "PotStop". The camera points lie in root's
    /// frame, as the main camera does, and look along +z at the parts the child touches (the
    /// stirring view looks down into the pot).
    /// </summary>
    public static class FactoryStations
    {
        /// <summary>The point of a station where the pot stops on its trip there.</summary>
        public static Transform PotStop(SodaMachineBase station)
        {
            // Searches direct children only and returns the first match; a station with no PotStop
            // child gives null.
            for (int i = 0; i < station.transform.childCount; i++)
            {
                if (station.transform.GetChild(i).name == "PotStop") return station.transform.GetChild(i);
            }
            return null;
        }

        /// <summary>
        /// Filtration: the pot is stirred at the stop (camera 0), taken into the machine (1),
        /// poured by a swipe up on the lid handle (2), filtered by holding the button (3); the
        /// water then runs toward the cooler (4, 5).
        /// </summary>
        public static SodaMachineBase BuildFiltration(Transform root)
        {
            Vector3 at = new Vector3(40f, 0f, 0f);
            SodaFactoryFiltrationMachine machine = Add<SodaFactoryFiltrationMachine>("FiltrationMachine", root, at);
            Transform t = machine.transform;
            machine.MachineType = Machine.过滤机;
            Node("PotStop", t);
            // Camera 0 is the only tilted one, 45 degrees about x from 2.5 up and 2.5 back;
            // cameras 4 and 5 move right, to x 43 and 46 in root's frame, as the water runs on.
            machine.CameraPoints = new[]
            {
                Camera("FiltrationCamera0", at + new Vector3(0f, 2.5f, -2.5f), new Vector3(45f, 0f, 0f), false, root),
                Camera("FiltrationCamera1", at + new Vector3(0.5f, 1f, -5f), Vector3.zero, false, root),
                Camera("FiltrationCamera2", at + new Vector3(1f, 1f, -4f), Vector3.zero, false, root),
                Camera("FiltrationCamera3", at + new Vector3(2f, 0.5f, -4f), Vector3.zero, false, root),
                Camera("FiltrationCamera4", at + new Vector3(3f, 1f, -5f), Vector3.zero, false, root),
                Camera("FiltrationCamera5", at + new Vector3(6f, 1f, -6f), Vector3.zero, false, root),
            };
            // PotParent is a separate node from PotStop.
            machine.PotParent = Node("PotParent", t).transform;

            GameObject body = Node("Machine", t, new Vector3(1f, 0f, 0.5f));
            machine.MachineAnimator = body.AddComponent<SodaFactoryFiltrationMachineAnimatorController>();
            machine.MachineAnimator.MachineHash = body.AddComponent<SodaFactoryFiltrationMachineAnimatorHash>();
            Animator animator = Animator(body, "待机", "待机>夹住水罐:开始", "夹住水罐待机>倒水:倒水", "按下按钮>过滤完成:过滤完成");
            animator.AddTransition("夹住水罐", "夹住水罐待机", 1f);
            animator.AddTransition("倒水", "盖好盖子待机", 2.5f);
            // The 按下按钮 bool holds this state: true goes from 盖好盖子待机 to 按下按钮 and false comes back,
            // so the state lasts only while the bool is true.
            animator.AddTransition("盖好盖子待机", "按下按钮", new AnimatorCondition(AnimatorConditionMode.If, "按下按钮"));
            animator.AddTransition("按下按钮", "盖好盖子待机", new AnimatorCondition(AnimatorConditionMode.IfNot, "按下按钮"));
            animator.AddBehaviour(new AnimationStateMachine());
            machine.MachineAnimator.MachineAnimator = animator;

            machine.Water = Add<SodaFactoryFiltrationMachineWater>("Water", body.transform);
            // The tank and the two pipe renderers belong to the water component; both pipes use
            // the 管道液体 material name.
            machine.Water.Water1 = Renderer<MeshRenderer>("FilterTank", machine.Water.transform, "过滤液体");
            machine.Water.OtherWaters = new Renderer[]
            {
                Renderer<MeshRenderer>("Pipe1", machine.Water.transform, "管道液体"),
                Renderer<MeshRenderer>("Pipe2", machine.Water.transform, "管道液体"),
            };

            // The pour handle starts inactive while the button starts active; both tip objects
            // start hidden.
            machine.DragControlObject = Node("PourHandle", t, new Vector3(1f, 1f, -1f));
            Collider(machine.DragControlObject, new Vector3(0.6f, 0.6f, 0.1f));
            machine.DragControlObject.SetActive(false);
            machine.ButtonObject = Node("Button", t, new Vector3(2f, 0.5f, -1f));
            Collider(machine.ButtonObject, new Vector3(0.4f, 0.4f, 0.1f));
            machine.TipDragObject = Node("TipDrag", t);
            machine.TipDragObject.SetActive(false);
            machine.TipStirObject = Node("TipStir", t);
            machine.TipStirObject.SetActive(false);
            machine.PourEffect = Effect("PourEffect", t);
            machine.ButtonEffect = Effect("ButtonEffect", t);
            // The four indicator lights are effects, kept in order.
            machine.IndicatorLight = new[]
            {
                Effect("Light1", t), Effect("Light2", t), Effect("Light3", t), Effect("Light4", t),
            };
            machine.FullEffect = Effect("FullEffect", t);
            return machine;
        }

        /// <summary>
        /// Cool-and-press: the dial and the lever are seen from camera 0, the valve from camera 1;
        /// camera 2 follows the water toward the juice line.
        /// </summary>
        public static SodaMachineBase BuildCoolAndPress(Transform root)
        {
            Vector3 at = new Vector3(60f, 0f, 0f);
            SodaFactoryCoolAndPressMachine machine = Add<SodaFactoryCoolAndPressMachine>("CoolAndPressMachine", root, at);
            Transform t = machine.transform;
            machine.MachineType = Machine.制冷机;
            // Unlike the other stations the stop is offset, 2 left of the machine and 1 along z,
            // so the pot waits beside it.
            Node("PotStop", t, new Vector3(-2f, 0f, 1f));
            machine.CameraPoints = new[]
            {
                Camera("CoolCamera0", at + new Vector3(0.5f, 1f, -4f), Vector3.zero, false, root),
                Camera("CoolCamera1", at + new Vector3(2f, 0.5f, -4f), Vector3.zero, false, root),
                Camera("CoolCamera2", at + new Vector3(5f, 1f, -6f), Vector3.zero, false, root),
            };

            GameObject body = Node("Machine", t, new Vector3(0f, 0f, 0.5f));
            machine.MachineAnimator = body.AddComponent<SodaFactoryCoolAndPressMachineAnimatorController>();
            machine.MachineAnimator.MachineHash = body.AddComponent<SodaFactoryCoolAndPressMachineAnimatorHash>();
            Animator animator = Animator(body, "待机", "待机>启动:启动", "降温>管道转换:完成降温", "加压待机>加压:加压",
                "加压>加压待机:加压未完成", "加压>打开阀门:加压完成", ">待机:复位");
            animator.AddTransition("启动", "降温待机", 1f);
            // The 降温 bool keeps the machine in 降温 only while true and drops back to 降温待机 when
            // false.
            animator.AddTransition("降温待机", "降温", new AnimatorCondition(AnimatorConditionMode.If, "降温"));
            animator.AddTransition("降温", "降温待机", new AnimatorCondition(AnimatorConditionMode.IfNot, "降温"));
            animator.AddTransition("管道转换", "加压待机", 1f);
            animator.AddBehaviour(new AnimationStateMachine());
            machine.MachineAnimator.MachineAnimator = animator;

            machine.RotateObject = Add<SodaRotateObject>("Dial", t, new Vector3(0f, 1f, -1f));
            Collider(machine.RotateObject.gameObject, new Vector3(0.6f, 0.6f, 0.1f));
            machine.TipRotateObject = Node("TipRotate", t);
            machine.TipRotateObject.SetActive(false);
            machine.PressControlTransform = Node("LeverPivot", t, new Vector3(1f, 0.5f, -1f)).transform;
            // The lever handle is a child of the pivot, so turning the pivot carries the handle
            // with it.
            machine.PressControl = Node("LeverHandle", machine.PressControlTransform);
            Collider(machine.PressControl, new Vector3(0.3f, 0.3f, 0.1f));
            machine.ValveObject = Node("Valve", t, new Vector3(2f, 0.5f, -1f));
            Collider(machine.ValveObject, new Vector3(0.4f, 0.4f, 0.1f));

            // Only the pipe's material is kept, not its renderer.
            machine.WaterMaterial = Renderer<MeshRenderer>("Pipe", t, "管道液体").material;
            machine.FrostEffect = Renderer<MeshRenderer>("Frost", body.transform, "结霜");
            machine.FrostEffect.material.SetVector("_Mask", new Vector4(0f, 0f, 0f, 1f));
            // The frost animator is a bare Animator with no states set here, unlike the gear
            // animator with 转动.
            machine.FrostAnimator = Node("FrostAnimator", body.transform).AddComponent<Animator>();
            machine.WheelGearAnimator = Animator(Node("GearWheel", body.transform), "转动");

            machine.ColdAirEffect = Effect("ColdAirEffect", t);
            machine.PressEffect = Effect("PressEffect", t);
            machine.PressSmoke = Effect("PressSmoke", t);
            // Five press-count effects, PressCount1 to PressCount5, stored at indices 0 to 4.
            machine.PressCountEffect = new SodaFactoryEffectItem[5];
            for (int i = 0; i < machine.PressCountEffect.Length; i++)
            {
                machine.PressCountEffect[i] = Effect("PressCount" + (i + 1), t);
            }
            machine.ColdEffect = new[] { Effect("ColdEffect1", t), Effect("ColdEffect2", t) };
            machine.BubbleEffect = Effect("BubbleEffect", t);
            machine.ValveOpenEffect = Effect("ValveOpenEffect", t);
            machine.FlowBubbleEffect = Effect("FlowBubbleEffect", t);
            // Three flow points run from the valve's x of 2 out to 5, toward where camera 2 looks.
            machine.FlowPath = new[]
            {
                Node("Flow1", t, new Vector3(2f, 0.5f, 0f)).transform,
                Node("Flow2", t, new Vector3(3.5f, 1f, 0f)).transform,
                Node("Flow3", t, new Vector3(5f, 1f, 0f)).transform,
            };

            // The three audio sources each get their own child node.
            machine.GearWheelAudioSource = Add<AudioSource>("GearWheelAudio", t);
            machine.CoolAudioSource = Add<AudioSource>("CoolAudio", t);
            machine.CoolRotateControlAudioSource = Add<AudioSource>("DialAudio", t);
            return machine;
        }
    }
}
