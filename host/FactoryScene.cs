/*
 * Builds the factory's stations and the objects that drive them, then returns the game manager
 * that ties them together. Build makes the camera controller first, because the pot's input needs
 * its main camera, then the pot, then the five stations in Order; after that it gives the pot a
 * path to each station's PotStop. The pot and the camera controller are kept in static properties,
 * so each Build call replaces them. Each station builder sets the machine type, its camera points,
 * an animator with its states and transitions, and its touchable parts with colliders and effects.
 */
using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the factory part of the main scene: the game manager, the stations, the pot and the
    /// camera controller. Stations stand along x; the camera points lie in root's frame, as the
    /// main camera does, and look along +z.
    /// </summary>
    public static class FactoryScene
    {
        /// <summary>Stations in the order the factory runs them.</summary>
        public static readonly Machine[] Order = { Machine.糖浆机, Machine.搅拌机, Machine.水车, Machine.过滤机, Machine.制冷机 };

        /// <summary>The pot of the last factory built.</summary>
        public static SodaFactoryPotController Pot { get; private set; }

        /// <summary>The camera controller of the last factory built.</summary>
        public static SodaFactoryCameraController CameraController { get; private set; }

        /// <summary>
        /// Returns the game manager with its machine manager, the machine order and an inactive
        /// welcoming Qiqi; the pot and the camera controller stay reachable through the static
        /// properties.
        /// </summary>
        public static SodaFactoryGameManager Build(Transform root)
        {
            // This must come first: the pot below takes CameraController.MainCamera as its input
            // camera.
            CameraController = BuildCameraController(root);
            Pot = BuildPot(root, CameraController.MainCamera);

            // The array follows Order: sugar water, stir, water wheel, filtration, cool-and-press.
            // The first three are built in this class and the last two in FactoryStations.
            SodaMachineBase[] machines =
            {
                BuildSugerWater(root),
                BuildStir(root),
                BuildWaterWheel(root),
                FactoryStations.BuildFiltration(root),
                FactoryStations.BuildCoolAndPress(root),
            };
            // One pot path per station, in the same order and tagged with that station's
            // MachineType; this runs after the stations exist because PathTo looks up each one's
            // PotStop.
            Pot.PathData = System.Array.ConvertAll(machines, m => PathTo(m, root));

            SodaFactoryGameManager game = Add<SodaFactoryGameManager>("SodaFactoryGameManager", root);
            game.MachineManager = Add<SodaFactoryMachineManager>("MachineManager", root);
            game.MachineManager.Machines = machines;
            // Clone gives the manager its own copy, so changing that order leaves the static Order
            // as it was.
            game.MachineOrder = (Machine[])Order.Clone();
            // The welcoming Qiqi stands at (-2, 0, -2), idles in 待机 and goes to 欢迎 while the
            // Welcom bool is true; it is left inactive.
            GameObject qiqi = Node("Qiqi", root, new Vector3(-2f, 0f, -2f));
            game.WelcomeCharacter = qiqi.AddComponent<Animator>();
            game.WelcomeCharacter.defaultState = "待机";
            game.WelcomeCharacter.AddTransition("待机", "欢迎", new AnimatorCondition(AnimatorConditionMode.If, "Welcom"));
            game.WelcomeCharacter.AddTransition("欢迎", "待机", new AnimatorCondition(AnimatorConditionMode.IfNot, "Welcom"));
            qiqi.SetActive(false);
            return game;
        }

        /// <summary>The main camera (tagged MainCamera) carrying the controller, with the drag-object camera under it.</summary>
        public static SodaFactoryCameraController BuildCameraController(Transform root)
        {
            // Only the main camera gets true as the fourth argument, in line with the summary's
            // MainCamera tag; it stands 12 back and 3 up with no rotation.
            Camera main = Camera("Main Camera", new Vector3(0f, 3f, -12f), Vector3.zero, true, root);
            SodaFactoryCameraController controller = main.gameObject.AddComponent<SodaFactoryCameraController>();
            controller.MainCamera = main;
            // The drag camera is a child of the main camera at its origin, so it follows every
            // move of the main camera; it is switched on explicitly.
            controller.DragObjectCamera = Camera("DragObjectCamera", Vector3.zero, Vector3.zero, false, main.transform);
            controller.DragObjectCamera.enabled = true;
            return controller;
        }

        /// <summary>The pot at its home, with the liquid, the stir parts, the drop target and its effects.</summary>
        public static SodaFactoryPotController BuildPot(Transform root, Camera inputCamera)
        {
            // The pot's home is (-3, 0, 0), left of the sugar water station at the origin.
            SodaFactoryPotController pot = Add<SodaFactoryPotController>("Pot", root, new Vector3(-3f, 0f, 0f));
            Transform t = pot.transform;
            pot.gameObject.tag = ProjectTags.Pot;
            Collider(pot.gameObject, new Vector3(0.8f, 0.5f, 0.8f));

            pot.LiquidRenderer = Renderer<MeshRenderer>("Liquid", t, "糖浆");
            Material liquid = pot.LiquidRenderer.material;
            // The liquid level _high starts at 0 and the base colour is a pale yellow at 0.75
            // alpha; _Color1 to _Color6 lower green by 0.1 each, so _Color1 has green 0.9 and
            // _Color6 has 0.4.
            liquid.SetFloat("_high", 0f);
            liquid.SetColor("_Color", new Color(1f, 0.94f, 0.46f, 0.75f));
            for (int i = 1; i <= 6; i++)
            {
                liquid.SetColor("_Color" + i, new Color(1f, 1f - 0.1f * i, 0.5f, 0.8f));
            }
            pot.IngredientsParent = Node("Ingredients", t, new Vector3(0f, 0.1f, 0f)).transform;

            // The stir stick and the water plane both start inactive, and each has a flat box
            // collider 0.7 wide across the pot.
            pot.StirObject = Add<SodaRotateObject>("StirStick", t, new Vector3(0f, 0.3f, 0f));
            Collider(pot.StirObject.gameObject, new Vector3(0.7f, 0.1f, 0.7f));
            pot.StirObject.gameObject.SetActive(false);
            pot.StirEffect = Renderer<MeshRenderer>("StirRipple", t, "水波");
            pot.StirEffect.material.SetFloat("_BumpScale", 0f);
            pot.StirWaterPlane = Add<DynamicWater>("WaterPlane", t, new Vector3(0f, 0.15f, 0f));
            Collider(pot.StirWaterPlane.gameObject, new Vector3(0.7f, 0.02f, 0.7f));
            pot.StirWaterPlane.gameObject.layer = ProjectLayers.DynamicWaterPlaneCollider;
            pot.StirWaterPlane.gameObject.SetActive(false);

            // The pot input shares the pot's water plane and reads touches through the camera
            // passed in, which Build supplies as the main camera.
            SodaFactoryPotInput input = pot.gameObject.AddComponent<SodaFactoryPotInput>();
            input.Water = pot.StirWaterPlane;
            input.InputCamera = inputCamera;
            input.WaterEffect = Effect("TouchWaterEffect", t);

            // The nine pot effects all sit at the pot's origin.
            pot.CompleteEffect = Effect("CompleteEffect", t);
            pot.BoilSmokeEffect = Effect("BoilSmokeEffect", t);
            pot.BoilBubblesEffect = Effect("BoilBubblesEffect", t);
            pot.StirMachineEffect = Effect("StirMachineEffect", t);
            pot.AddItemEffect = Effect("AddItemEffect", t);
            pot.PourWaterEffect = Effect("PourWaterEffect", t);
            pot.EssenceEffect = Effect("EssenceEffect", t);
            pot.ImpurityEffect = Effect("ImpurityEffect", t);
            pot.StirWaterEffect = Effect("StirWaterEffect", t);
            return pot;
        }

        /// <summary>The pot's path to a station: over from its left, down onto the station's pot stop.</summary>
        public static PotPathData PathTo(SodaMachineBase machine, Transform root)
        {
            // PotStop returns null when a station has no child named PotStop, and reading position
            // would then fail, so every station must have one.
            Vector3 stop = FactoryStations.PotStop(machine).position;
            SodaFactoryPotPath path = Add<SodaFactoryPotPath>("PotPath " + machine.MachineType, root);
            // Two points in order: Over, 2 left of and 1 above the stop, then the stop itself. A
            // stop at (58, 0, 1) gives (56, 1, 1) and then (58, 0, 1).
            path.PathPoints = new[]
            {
                Node("Over", path.transform, stop + new Vector3(-2f, 1f, 0f)).transform,
                Node("Stop", path.transform, stop).transform,
            };
            return new PotPathData { MachinePathType = machine.MachineType, Path = path };
        }

        /// <summary>
        /// Sugar water: five cubes on the tray, the button that boils, the arm that holds the pot.
        /// Camera 0 sees the tray and the pot, 1 the button, 2 the pot put down.
        /// </summary>
        public static SodaFactorySugerWaterMachine BuildSugerWater(Transform root)
        {
            // This station stands at the origin, and all its parts are placed relative to at.
            Vector3 at = Vector3.zero;
            SodaFactorySugerWaterMachine machine = Add<SodaFactorySugerWaterMachine>("SugerWaterMachine", root, at);
            Transform t = machine.transform;
            machine.MachineType = Machine.糖浆机;
            // Here the stop node doubles as PotParent; the stir and wheel stations keep a bare
            // PotStop.
            machine.PotParent = Node("PotStop", t).transform;
            // The cameras are made under root, not under the station, with at added, so they lie
            // in root's frame.
            machine.CameraPoints = new[]
            {
                Camera("SugerCamera0", at + new Vector3(-0.5f, 1f, -4f), Vector3.zero, false, root),
                Camera("SugerCamera1", at + new Vector3(0.5f, 0.8f, -3.5f), Vector3.zero, false, root),
                Camera("SugerCamera2", at + new Vector3(0f, 1.5f, -5f), Vector3.zero, false, root),
            };

            GameObject body = Node("Machine", t, new Vector3(0f, 0f, 1f));
            machine.MachineAnimator = body.AddComponent<SodaFactorySugerWaterMachineAnimatorController>();
            machine.MachineAnimator.MachineHash = body.AddComponent<SodaFactorySugerWaterMachineAnimatorHash>();
            // The AddTransition lines below chain 伸出托盘 to 托盘待机, 收回托盘 to 按钮待机, 按下按钮 to 煮糖水, and
            // 弹回按钮 through 放下水罐 and 收回机械手 back to 待机; the steps between these come from the
            // strings passed here.
            Animator animator = Animator(body, "待机", "待机>伸出托盘:伸出托盘", "托盘待机>收回托盘:收回托盘",
                "按钮待机>按下按钮:按下按钮", "煮糖水>按钮待机:停止煮水", "煮糖水>弹回按钮:弹回按钮");
            animator.AddTransition("伸出托盘", "托盘待机", 1f);
            animator.AddTransition("收回托盘", "按钮待机", 1f);
            animator.AddTransition("按下按钮", "煮糖水", 0.3f);
            animator.AddTransition("弹回按钮", "放下水罐", 0.5f);
            animator.AddTransition("放下水罐", "收回机械手", 1f);
            animator.AddTransition("收回机械手", "待机", 1f);
            // AnimationStateMachine is attached last, once every transition exists.
            animator.AddBehaviour(new AnimationStateMachine());
            machine.MachineAnimator.MachineAnimator = animator;

            machine.DragSugerParent = Node("Tray", t, new Vector3(-1.1f, 0.3f, -0.5f));
            // Five cubes 0.25 apart starting at x -0.5, so Suger1 is at -0.5 and Suger5 at 0.5 on
            // the tray.
            machine.Sugers = new SodaFactorySugerWaterSuger[5];
            for (int i = 0; i < machine.Sugers.Length; i++)
            {
                SodaFactorySugerWaterSuger suger = Add<SodaFactorySugerWaterSuger>("Suger" + (i + 1), machine.DragSugerParent.transform, new Vector3(-0.5f + 0.25f * i, 0f, 0f));
                Collider(suger.gameObject, new Vector3(0.15f, 0.15f, 0.15f));
                suger.ShadowObject = Node("Shadow", suger.transform, new Vector3(0f, -0.08f, 0f));
                suger.SugerClasticEffect = Effect("SugerClasticEffect", suger.transform);
                machine.Sugers[i] = suger;
            }

            // The cube prefab is inactive and carries a Rigidbody and its own effect.
            GameObject prefab = Node("SugerPrefab", t);
            prefab.SetActive(false);
            SodaFactorySugerWaterIngredientSuger cube = prefab.AddComponent<SodaFactorySugerWaterIngredientSuger>();
            cube.SugerRigibody = prefab.AddComponent<Rigidbody>();
            cube.SugerEffect = Effect("SugerEffect", prefab.transform);
            machine.SugerPrefab = prefab;

            machine.StartButton = Node("StartButton", t, new Vector3(0.8f, 0.3f, -0.6f));
            Collider(machine.StartButton, new Vector3(0.3f, 0.3f, 0.1f));
            machine.FireEffect = Effect("FireEffect", t);
            // The two button effects are kept together as one array.
            machine.ButtonEffect = new[] { Effect("ButtonEffect1", t), Effect("ButtonEffect2", t) };
            machine.ButtonDownEffect = Effect("ButtonDownEffect", t);
            machine.ShowSugerEffect = Effect("ShowSugerEffect", t);
            machine.SmokeEffect = Effect("SmokeEffect", t);
            machine.FireAudioSource = Add<AudioSource>("FireAudio", t);
            return machine;
        }

        /// <summary>
        /// Stir machine: the essence, the lemon and the sweetener on the tray, the stirrer and the button
        /// held to stir. Camera 0 sees the tray, the pot and the button.
        /// </summary>
        public static SodaFactoryStirMachine BuildStir(Transform root)
        {
            // Stations in this class stand 10 apart along x (0, 10, 20), and FactoryStations goes
            // on at 40 and 60.
            Vector3 at = new Vector3(10f, 0f, 0f);
            SodaFactoryStirMachine machine = Add<SodaFactoryStirMachine>("StirMachine", root, at);
            Transform t = machine.transform;
            machine.MachineType = Machine.搅拌机;
            // The bare PotStop node is what PathTo finds by name; this station keeps no reference
            // to it.
            Node("PotStop", t);
            machine.CameraPoints = new[] { Camera("StirCamera0", at + new Vector3(-0.5f, 1f, -4f), Vector3.zero, false, root) };

            GameObject body = Node("Machine", t, new Vector3(0f, 1f, 1f));
            machine.MachineAnimator = body.AddComponent<SodaFactoryStirMachineAnimatorController>();
            machine.MachineAnimator.MachineHash = body.AddComponent<SodaFactoryStirMachineAnimatorHash>();
            // Both 搅拌器下移 and 搅拌 lead back to 准备搅拌器 on the same parameter, so the same signal
            // returns from either step.
            Animator animator = Animator(body, "待机", "待机>伸出托盘:伸出托盘", "托盘待机>收回托盘:收回托盘",
                "准备搅拌器>搅拌器下移:按下搅拌器", "搅拌器下移>准备搅拌器:搅拌时间不够停止", "搅拌>准备搅拌器:搅拌时间不够停止",
                "搅拌>弹起搅拌器:搅拌结束");
            animator.AddTransition("伸出托盘", "托盘待机", 1f);
            animator.AddTransition("收回托盘", "准备搅拌器", 1f);
            animator.AddTransition("搅拌器下移", "搅拌", 1f);
            animator.AddTransition("弹起搅拌器", "待机", 1f);
            animator.AddBehaviour(new AnimationStateMachine());
            machine.MachineAnimator.MachineAnimator = animator;

            GameObject tray = Node("Tray", t, new Vector3(-1.1f, 0.3f, -0.5f));
            machine.Essence = Add<SodaFactoryStrEssence>("Essence", tray.transform, new Vector3(-0.4f, 0f, 0f));
            machine.Essence.SeasoningType = Seasoning.香料;
            // The essence and the sweetener each get a two-state pour animator, and the lemon gets
            // none.
            machine.Essence.EssencegAnimator = Animator(machine.Essence.gameObject, "待机", "待机>倒:Pour", "倒>待机:PourEnd");
            machine.Essence.ShadowObject = Node("Shadow", machine.Essence.transform);
            machine.Essence.EssenceEffect = Effect("EssenceEffect", machine.Essence.transform);
            machine.Lemon = Add<SodaFactoryStrLemon>("Lemon", tray.transform);
            machine.Lemon.SeasoningType = Seasoning.柠檬;
            machine.Lemon.ShadowObject = Node("Shadow", machine.Lemon.transform);
            machine.Sweetener = Add<SodaFactoryStrSweetener>("Sweetener", tray.transform, new Vector3(0.4f, 0f, 0f));
            machine.Sweetener.SeasoningType = Seasoning.甜味剂;
            machine.Sweetener.SweetenerAnimator = Animator(machine.Sweetener.gameObject, "待机", "待机>倒:Pour", "倒>待机:PourEnd");
            machine.Sweetener.ShadowObject = Node("Shadow", machine.Sweetener.transform);
            machine.Sweetener.SweetenerEffect = Effect("SweetenerEffect", machine.Sweetener.transform);
            // All three seasonings get the same 0.2 by 0.3 by 0.2 collider.
            foreach (Component item in new Component[] { machine.Essence, machine.Lemon, machine.Sweetener })
            {
                Collider(item.gameObject, new Vector3(0.2f, 0.3f, 0.2f));
            }
            machine.StartButton = Node("StartButton", t, new Vector3(0.8f, 0.3f, -0.6f));
            Collider(machine.StartButton, new Vector3(0.3f, 0.3f, 0.1f));
            return machine;
        }

        /// <summary>
        /// Water wheel: five scoops round the wheel above the pot stop; scoop i reaches the pot after
        /// i turns of 45 degrees. Camera 0 sees the wheel and the pot.
        /// </summary>
        public static SodaFactoryWaterWheelMachine BuildWaterWheel(Transform root)
        {
            Vector3 at = new Vector3(20f, 0f, 0f);
            SodaFactoryWaterWheelMachine machine = Add<SodaFactoryWaterWheelMachine>("WaterWheelMachine", root, at);
            Transform t = machine.transform;
            machine.MachineType = Machine.水车;
            Node("PotStop", t);
            machine.CameraPoints = new[] { Camera("WheelCamera0", at + new Vector3(0f, 1.5f, -5f), Vector3.zero, false, root) };
            machine.TipEffect = Effect("TipEffect", t);

            // The wheel hangs 1.5 above the station and 0.3 further in z.
            machine.WaterWheel = Add<SodaFactoryWaterWheel>("WaterWheel", t, new Vector3(0f, 1.5f, 0.3f));
            machine.WaterWheel.Bailers = new SodaFactoryWaterWheelSkeet[5];
            for (int i = 0; i < machine.WaterWheel.Bailers.Length; i++)
            {
                // Scoop i sits on a unit circle at -90 - 45i degrees: Skeet1 (i 0) is at (0, -1),
                // straight down; Skeet2 is at -135 degrees, about (-0.71, -0.71); Skeet5 is at
                // -270 degrees, (0, 1), at the top.
                float angle = (-90f - 45f * i) * Mathf.Deg2Rad;
                SodaFactoryWaterWheelSkeet skeet = Add<SodaFactoryWaterWheelSkeet>("Skeet" + (i + 1), machine.WaterWheel.transform, new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f));
                Collider(skeet.gameObject, new Vector3(0.3f, 0.3f, 0.3f));
                skeet.MachineHash = skeet.gameObject.AddComponent<SodaFactoryWaterWheelAnimatorHash>();
                // Each scoop has its own animator, hash and AnimationStateMachine, so the scoops
                // animate independently of each other.
                skeet.MachineAnimator = Animator(skeet.gameObject, "待机", "待机>伸出:伸出", "伸出>倒水:倒水",
                    "倒水>收回水箱:倒水完成", "倒水>伸出:未完成");
                skeet.MachineAnimator.AddTransition("收回水箱", "待机", 1f);
                skeet.MachineAnimator.AddBehaviour(new AnimationStateMachine());
                skeet.WaterEffect = Effect("WaterEffect", skeet.transform);
                // Every scoop has its own water renderer, effect and audio source.
                skeet.WaterRenderer = Renderer<MeshRenderer>("Water", skeet.transform, "勺子水");
                skeet.WaterAudioSource = skeet.gameObject.AddComponent<AudioSource>();
                machine.WaterWheel.Bailers[i] = skeet;
            }
            return machine;
        }
    }
}
