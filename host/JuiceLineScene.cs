/*
 * Builds the juice-line part of the scene under root and wires each new object into the public
 * fields of the Soda managers that read it. Build calls the step methods in a fixed order and
 * returns the SodaMainManager. The static fields pass objects from one step to the next. For
 * example, BuildSqueezeStage writes SodaManage.FruitMixNode, so it must run after
 * BuildSodaManager. Templates go under the inactive Prefabs node. The small helpers at the end
 * create UI rects and graphics and hide objects while they are assigned.
 */
using System;
using System.Collections.Generic;
using Soda;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the juice line of the main scene: SodaMainManager with the squeeze, can and pour stages,
    /// the side panel that offers fruit and bottles, and the camera views between them. The line
    /// stands at (100, 0, 100), away from the factory. Screen-space UI lies under Canvas.
    /// </summary>
    public static class JuiceLineScene
    {
        /// <summary>Side-panel items may be dragged out only below this screen height (SolaUIBottleSelected.IsCanDragRange).</summary>
        public const float ItemTop = 200f;

        /// <summary>Screen distance between two items of a panel page.</summary>
        public const float ItemStep = 105f;

        /// <summary>
        /// Each Build call overwrites these fields, and later steps and PackingScene.Build read
        /// them. They hold nothing before Build. While Prefabs is still null, Rect parents new
        /// objects to null, which puts PanelItem and Panel templates at the scene root.
        /// </summary>
        public static Transform Line;
        public static Transform Canvas;
        public static Transform Prefabs;
        public static SolaSubManager SidePanel;
        public static SkinCamera Cameras;
        public static SodaManager SodaManage;
        public static SodaFactoryConveyorController Conveyor;
        public static BeverageManager Beverage;

        public static SodaMainManager Build(Transform root)
        {
            Line = Node("JuiceLine", root, new Vector3(100f, 0f, 100f)).transform;
            // The UI sizes and positions below are in this 1920 by 1080 rect's units.
            Canvas = Rect("JuiceLineCanvas", root, Vector2.zero, new Vector2(1920f, 1080f));
            Prefabs = Node("JuiceLinePrefabs", root).transform;
            // Prefabs is switched off before anything is added to it. Every template made under it
            // (fruit, bottles, panel items, the money badge, page contents) therefore stays
            // inactive, and in Unity its scripts get no Awake or OnEnable. Only copies placed
            // under active parents run.
            Prefabs.gameObject.SetActive(false);

            SodaMainManager main = Add<SodaMainManager>("SodaMainManager", Line);
            // The true flag finds the EventSystem even when it is inactive. If root holds no
            // EventSystem, GetComponentInChildren returns null and reading .gameObject throws. The
            // EventSystem must therefore exist under root before Build runs.
            main.EventSystem = root.GetComponentInChildren<EventSystem>(true).gameObject;
            // The chained assignment stores the same object in main's field and in the static
            // field, which later steps and PackingScene can reach.
            main.SkinCameraControl = Cameras = BuildCameras();
            main.SodaManage = SodaManage = BuildSodaManager();
            main.SodaFactoryControl = Conveyor = Add<SodaFactoryConveyorController>("Conveyor", Line, new Vector3(14f, 0.8f, 0f));
            Conveyor.ConveyorMaterial = new Material(Shader.Find("Standard")) { name = "传送带" };
            Add<GuideSound>("GuideSound", Line);
            // Sibling order sets UI draw order, later drawing on top. The guide hints come first
            // so the side panel is drawn over them. The Tick and DragParent are added last, so
            // they are drawn above everything else on Canvas.
            BuildGuides();
            SidePanel = BuildSidePanel();
            // This must come after BuildSodaManager, because it assigns SodaManage.FruitMixNode
            // and needs SodaManage to be set.
            main.SodaSqueezeStage = BuildSqueezeStage();
            main.InstallationBoxManage = BuildCans();
            main.BeveraManage = Beverage = BuildFiller();
            Add<SodaCompleteUI>("SodaCompleteUI", Canvas).SodaCompleteUIElement = Hidden(Graphic<Image>("Tick", Canvas, new Vector2(960f, 150f), new Vector2(120f, 120f)).gameObject);
            // DragParent is created after the panel and its BlockPlane, so it is the topmost child
            // of Canvas. Anything reparented here is drawn above the panel. Its zero size does not
            // clip children, because no Mask is added.
            SidePanel.DragParent = Rect("DragParent", Canvas, Vector2.zero, Vector2.zero).gameObject;

            // Runs last, so every static field of this class and every field of main set above is
            // already filled.
            PackingScene.Build(root, main);
            return main;
        }

        /// <summary>The juice camera (hidden until the squeeze stage) and the marker of each view.</summary>
        private static SkinCamera BuildCameras()
        {
            SkinCamera cameras = Add<SkinCamera>("SkinCamera", Line);
            // The juice camera sits at the line's origin with no rotation.
            cameras.JuiceCamera = Camera("JuiceCamera", Vector3.zero, Vector3.zero, true, Line);
            cameras.JuiceCamera.gameObject.SetActive(false);
            Camera begin = Camera("SqueezeBeginCamera", new Vector3(0f, 3f, -9f), new Vector3(10f, 0f, 0f), false, Line);
            begin.fieldOfView = 45f;
            cameras.SqueezeBeginCamera = begin.gameObject;
            // Each view is only a bare Transform. To move a view, move its node here.
            cameras.FruitMixPosition = Node("FruitMixPosition", Line, new Vector3(0f, 1.6f, -5f)).transform;
            cameras.FruitMixTwoPosition = Node("FruitMixTwoPosition", Line, new Vector3(0f, 1.8f, -3.5f)).transform;
            cameras.PourStagePosition = Node("PourStagePosition", Line, new Vector3(10f, 2.5f, -8f)).transform;
            cameras.PutBoxIntoRobotPosition = Node("PutBoxIntoRobotPosition", Line, new Vector3(6.5f, 2f, -6f)).transform;
            cameras.PutHatStagePosition = Node("PutHatStagePosition", Line, new Vector3(20f, 2f, -5f)).transform;
            cameras.PackBoxPosition = Node("PackBoxPosition", Line, new Vector3(30f, 2f, -6f)).transform;
            return cameras;
        }

        /// <summary>The spawner with the fruit and bottle prefabs; bottles stand under the filler's nozzle.</summary>
        private static SodaManager BuildSodaManager()
        {
            SodaManager manager = Add<SodaManager>("SodaManager", Line);
            // The point (12, 1.2, 0) equals the filler's position (12, 0, 0) plus its Bottle
            // zone's (0, 1.2, 0). If the filler moves, this node must move with it.
            manager.ParentNode = Node("Bottles", Line, new Vector3(12f, 1.2f, 0f));
            // There is one template per enum value, in the order Enum.GetValues returns them,
            // which is ascending numeric value. Adding a SodaFruitType member adds a prefab here
            // without further changes. Each prefab is named after its fruit and shows the mesh of
            // the same name.
            manager.SodaFruit = Array.ConvertAll((SodaFruitType[])Enum.GetValues(typeof(SodaFruitType)),
                f => Renderer<MeshRenderer>(f.ToString(), Prefabs, f.ToString()).gameObject);
            manager.SodaBottles = Array.ConvertAll((SodaBottleType[])Enum.GetValues(typeof(SodaBottleType)), type =>
            {
                GameObject bottle = Renderer<SkinnedMeshRenderer>(type.ToString(), Prefabs, "pingzi", "yeti", "biaoqian").gameObject;
                SodaProductObject product = bottle.AddComponent<SodaProductObject>();
                product.BottleType = type;
                // Six levels rise by 0.03, from 0.03 to 0.18. Every bottle type gets the same
                // table.
                product.WaterTankHeightLayer = new[] { 0.03f, 0.06f, 0.09f, 0.12f, 0.15f, 0.18f };
                return product;
            });
            return manager;
        }

        /// <summary>The guide hints and the squeeze guides' holder.</summary>
        private static void BuildGuides()
        {
            GuideControl guides = Add<GuideControl>("GuideControl", Canvas);
            guides.SqueezeGuide = Hidden(Graphic<Image>("SqueezeGuide", Canvas, new Vector2(960f, 600f), new Vector2(80f, 80f)).gameObject);
            guides.SqueezeGuide1 = Hidden(Graphic<Image>("SqueezeGuide1", Canvas, new Vector2(960f, 700f), new Vector2(80f, 80f)).gameObject);
            guides.SliderLeftGuide = Hidden(Graphic<Image>("SliderLeftGuide", Canvas, new Vector2(960f, 500f), new Vector2(80f, 80f)).gameObject);
            guides.SliderRightGuide = Hidden(Graphic<Image>("SliderRightGuide", Canvas, new Vector2(960f, 500f), new Vector2(80f, 80f)).gameObject);
            // Graphic<Image> leaves raycastTarget at its default of true, so this loop turns it
            // off. The hints then never take a touch from the objects under them.
            foreach (GameObject hint in new[] { guides.SqueezeGuide, guides.SqueezeGuide1, guides.SliderLeftGuide, guides.SliderRightGuide })
            {
                hint.GetComponent<Image>().raycastTarget = false;
            }
        }

        /// <summary>
        /// The side panel at the right edge: a fruit page (橙子 free, 辣椒 3 coins) and a bottle page
        /// (瓶子2 5 coins, the rest free), each item with a price badge, and the blocker over it.
        /// </summary>
        private static SolaSubManager BuildSidePanel()
        {
            SolaSubManager panel = Add<SolaSubManager>("SolaSubManager", Canvas);
            // A zero-size anchor at x 1920, the right edge, from which both pages hang.
            Transform edge = Rect("SidePanel", Canvas, new Vector2(1920f, 0f), Vector2.zero);
            panel.CommonUIPrefabs = BuildMoneyBadge();
            panel.SodaFruitMix = Array.ConvertAll((SodaFruitType[])Enum.GetValues(typeof(SodaFruitType)), f =>
            {
                // Only 辣椒 has a price (3). Every other fruit is free, including any fruit added to
                // the enum later. Bottles follow the same pattern: 瓶子2 costs 5 and the rest are
                // free.
                SolaUIBottleSelected item = PanelItem(f.ToString(), f == SodaFruitType.辣椒 ? 3 : 0);
                item.fruitType = f;
                return item.gameObject;
            });
            panel.SolaBottles = Array.ConvertAll((SodaBottleType[])Enum.GetValues(typeof(SodaBottleType)), b =>
            {
                SolaUIBottleSelected item = PanelItem(b.ToString(), b == SodaBottleType.瓶子2 ? 5 : 0);
                item.bottletype = b;
                return item.gameObject;
            });
            // SliderControl starts as the same ArrowLoopControl as the fruit page. Each page gets
            // one slot per item, because the count comes from the item arrays built above.
            panel.SliderControl = panel.FruitControl = Panel("FruitPanel", edge, panel.SodaFruitMix.Length);
            panel.BottleControl = Panel("BottlePanel", edge, panel.SolaBottles.Length);
            panel.BlockPlane = Hidden(Graphic<Image>("BlockPlane", Canvas, new Vector2(1840f, 540f), new Vector2(200f, 1080f)).gameObject);
            return panel;
        }

        /// <summary>The price badge every panel item gets: price text, lock and price plate.</summary>
        private static GameObject BuildMoneyBadge()
        {
            RectTransform badge = Rect("MoneyUI", Prefabs, Vector2.zero, new Vector2(100f, 100f));
            MoneyUI money = badge.gameObject.AddComponent<MoneyUI>();
            // The plate, the text and the lock are all built with raycastTarget false, so a touch
            // on the badge reaches the item's icon. The text is created after the plate and so is
            // drawn over it.
            money.MoneyUIPlane = Graphic<Image>("MoneyUIPlane", badge, new Vector2(0f, -40f), new Vector2(60f, 24f), false).gameObject;
            money.MoneyText = Graphic<Text>("MoneyText", badge, new Vector2(0f, -40f), new Vector2(60f, 24f), false);
            money.LockUI = Graphic<Image>("LockUI", badge, new Vector2(30f, 30f), new Vector2(30f, 30f), false).gameObject;
            return badge.gameObject;
        }

        /// <summary>A panel item prefab: its icon (what a finger hits) and its price.</summary>
        public static SolaUIBottleSelected PanelItem(string name, int money)
        {
            // The icon keeps raycastTarget true, so it is the part that catches a finger. A money
            // value of 0 marks a free item.
            SolaUIBottleSelected item = Graphic<Image>(name, Prefabs, Vector2.zero, new Vector2(100f, 100f)).gameObject.AddComponent<SolaUIBottleSelected>();
            item.money = money;
            return item;
        }

        /// <summary>
        /// A panel page, hidden right of edge: its content prefab holds one item slot a row, the
        /// first ItemTop above the screen's bottom once shown, the next ItemStep lower.
        /// </summary>
        public static ArrowLoopControl Panel(string name, Transform edge, int items)
        {
            RectTransform page = Rect(name, edge, new Vector2(104f, 0f), new Vector2(200f, 1080f));
            // The viewport's height is tied to ItemTop: 200 − 288 gives −88. Changing ItemTop
            // moves the rows and the drag limit together.
            RectTransform viewPort = Rect("ViewPort", page, new Vector2(235.1f, ItemTop - 288f), new Vector2(200f, 1080f));
            // The page content is made under Prefabs as an inactive template, not under the page.
            // ArrowLoopControl receives it as lastContent.
            RectTransform content = Rect(name + "Content", Prefabs, Vector2.zero, new Vector2(200f, 1080f));
            for (int i = 0; i < items; i++)
            {
                // Slot i sits ItemStep lower than the one before it. Slot 0 is at y 0, slot 1 at
                // −105 and slot 2 at −210.
                Rect("Slot" + i, content, new Vector2(0f, -ItemStep * i), new Vector2(100f, 100f)).gameObject.AddComponent<SolaBottleSelectItem>();
            }
            ArrowLoopControl control = page.gameObject.AddComponent<ArrowLoopControl>();
            control.lastContent = content.gameObject;
            control.viewPort = viewPort;
            control.parentTransform = page;
            control.DragUIPlane = viewPort.gameObject.AddComponent<DragLoopSliders>();
            return control;
        }

        /// <summary>
        /// The squeezer (shown when the stage starts): the press, the drop zone "FruitMix", the juice
        /// effects, the colour table and the three fruit carts with their bins.
        /// </summary>
        private static SodaSqueezeJuiceStage BuildSqueezeStage()
        {
            SodaSqueezeJuiceStage stage = Add<SodaSqueezeJuiceStage>("SqueezeStage", Line);
            // The stage is deactivated before its children are built. Nothing under it, including
            // the FruitMixNode that SodaManage is given, wakes until the stage is shown.
            stage.gameObject.SetActive(false);
            Transform t = stage.transform;
            stage.Robot = Animator(Node("Squeezer", t), "关闭");
            Collider(Node("FruitMix", t, new Vector3(0f, 1f, 0f)), new Vector3(1f, 0.6f, 1f));
            GameObject fruits = Node("FruitMixNode", t, new Vector3(0f, 1f, 0f));
            // Everything parented under FruitMixNode takes this uniform scale.
            fruits.transform.localScale = Vector3.one * 0.4451642f;
            SodaManage.FruitMixNode = fruits;

            GameObject press = Node("Press", t, new Vector3(0f, 2.2f, 0f));
            Collider(press, new Vector3(0.8f, 0.4f, 0.8f));
            stage.SqueezeControl = press.AddComponent<SodaSqueezeControl>();
            // The press control stays disabled, and gets no Update or OnEnable, until something
            // turns it on.
            stage.SqueezeControl.enabled = false;

            stage.JuiceEffect = Hidden(Add<ParticleSystem>("JuiceEffect", t, new Vector3(0f, 0.6f, 0f)).gameObject);
            // The drop and splash particle systems are children of ExitJuiceEffect, so hiding that
            // one node hides both.
            stage.ExitJuiceEffect = Hidden(Node("ExitJuiceEffect", t, new Vector3(0f, 0.4f, 0f)));
            Add<ParticleSystem>("Drops", stage.ExitJuiceEffect.transform);
            Add<ParticleSystem>("Splash", stage.ExitJuiceEffect.transform);
            stage.SqueezeGuideManager = Add<SqueezeGuide>("SqueezeGuide", t);
            stage.SqueezeGuide1Manager = Add<SqueezeGuide1>("SqueezeGuide1", t);

            stage.ColorMixResult = Add<ColorConfigure>("ColorConfigure", t);
            stage.ColorMixResult.FruitColors = new[] { new Color(1f, 0.55f, 0f, 1f), new Color(0.85f, 0.1f, 0.05f, 1f) };
            // All three lists start empty, so the table holds no fruit pair yet.
            stage.ColorMixResult.MixTable = new ColorMixMessage
            {
                FruitType1 = new List<SodaFruitType>(),
                FruitType2 = new List<SodaFruitType>(),
                FruitTypeStruct = new List<ColorList>(),
            };

            SodaCarManager carts = Add<SodaCarManager>("FruitCarts", t);
            carts.PathManage = carts.gameObject.AddComponent<PathManager>();
            // Carts follow two points from CartWay (−4, 0, −0.5) to UnderSqueezer (0, 0, −0.8).
            carts.PathManage.PathPoints = new[]
            {
                Node("CartWay", t, new Vector3(-4f, 0f, -0.5f)).transform,
                Node("UnderSqueezer", t, new Vector3(0f, 0f, -0.8f)).transform,
            };
            carts.SecondEndPosition = Node("CartsAway", t, new Vector3(4f, 0f, 4f)).transform;
            carts.CarryCar = new GameObject[3];
            stage.FruitMix = Add<FruitMixStage>("FruitMixStage", t);
            stage.FruitMix.MeshRender = new MeshRenderer[3];
            // The carts and the bins share indices: cart i's bin is FruitMix.MeshRender[i]. All
            // three carts wait hidden at x −8, four units before the path's first point on the
            // same z.
            for (int i = 0; i < 3; i++)
            {
                carts.CarryCar[i] = Hidden(Node("FruitCart" + (i + 1), t, new Vector3(-8f, 0f, -0.5f)));
                MeshRenderer bin = Renderer<MeshRenderer>("Bin", carts.CarryCar[i].transform, "tong", "zhazhiye");
                bin.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                stage.FruitMix.MeshRender[i] = bin;
            }
            stage.CarManager = carts;
            return stage;
        }

        /// <summary>
        /// Three can carts queued at the filler (the first at EndPosition), each with its can of
        /// juice, and the desk "碰撞体" with one place a can.
        /// </summary>
        private static InstallationBoxManager BuildCans()
        {
            InstallationBoxManager cans = Add<InstallationBoxManager>("InstallationBoxManager", Line);
            Transform t = cans.transform;
            cans.EndPosition = Node("CartStop", t, new Vector3(5f, 0f, 0f)).transform;
            cans.OutPositionOne = Node("CartOut1", t, new Vector3(5f, 0f, -2f)).transform;
            cans.OutPositionTwo = Node("CartOut2", t, new Vector3(0f, 0f, -2f)).transform;
            // A 3 by 0.2 by 1.2 box centred at x 8 spans x 6.5 to 9.5. That holds the three desk
            // places at x 7, 8 and 9, which sit 0.35 above its centre.
            Collider(Node("碰撞体", t, new Vector3(8f, 1f, 0f)), new Vector3(3f, 0.2f, 1.2f));
            cans.PutCansGuideManager = Add<PutCansGuide>("PutCansGuide", t);
            cans.PutCansGuideManager.FirstGuideEffect = Hidden(Node("PutCansGuideEffect", t));
            cans.PutCansGuideManager.GuidePosition = new Transform[3];
            // GuidePosition, CarAnimatorList, DragBox and MeshColor are parallel arrays: index i
            // is cart i, its can and its desk place.
            cans.CarAnimatorList = new Animator[3];
            cans.DragBox = new DragBoxOnDesk[3];
            cans.MeshColor = new MeshRenderer[3];
            for (int i = 0; i < 3; i++)
            {
                Transform place = Node("DeskPlace" + (i + 1), t, new Vector3(7f + i, 1.35f, 0f)).transform;
                cans.PutCansGuideManager.GuidePosition[i] = place;
                // Cart i stands at z = 3 × i, that is 0, 3 and 6. The first one is at (5, 0, 0),
                // the same point as CartStop, and the others queue behind it.
                cans.CarAnimatorList[i] = Animator(Node("CanCart" + (i + 1), t, new Vector3(5f, 0f, 3f * i)), "待机");
                cans.MeshColor[i] = Renderer<MeshRenderer>("Can", cans.CarAnimatorList[i].transform, "guanzi", "guozhi");
                cans.MeshColor[i].transform.localPosition = new Vector3(0f, 1f, 0f);
                Collider(cans.MeshColor[i].gameObject, new Vector3(0.5f, 0.6f, 0.5f));
                // Each can's drag target is the desk place with the same index. Dragging stays off
                // until the drag component is enabled.
                cans.DragBox[i] = cans.MeshColor[i].gameObject.AddComponent<DragBoxOnDesk>();
                cans.DragBox[i].EndPosition = place;
                cans.DragBox[i].enabled = false;
            }
            return cans;
        }

        /// <summary>
        /// The filler (shown when the pour stage starts): the bottle drop zone "Bottle", three
        /// switches over three tanks, the pipes, the pour effect and the blocker in front of the
        /// switches that lifts once a bottle stands under the nozzle.
        /// </summary>
        private static BeverageManager BuildFiller()
        {
            BeverageManager filler = Add<BeverageManager>("BeverageManager", Line, new Vector3(12f, 0f, 0f));
            // The filler is deactivated before its children are built, so none of its scripts wake
            // until the pour stage shows it.
            filler.gameObject.SetActive(false);
            Transform t = filler.transform;
            filler.YinShuiJi = Animator(Node("YinShuiJi", t), BeverageManager.AnimatorDefault);
            Collider(Node("Bottle", t, new Vector3(0f, 1.2f, 0f)), new Vector3(0.6f, 1f, 0.6f));
            filler.TargetPotion = Node("ConveyorStop", t, new Vector3(2f, 1.2f, 0f)).transform;
            // The blocker stands at z −1.5, in front of the switches at z −1, and is 2.4 wide. It
            // covers x −1.2 to 1.2, which includes all three switches from x −0.8 to 0.8 (centres
            // at −0.6, 0 and 0.6, each 0.4 wide). A ray from the front hits the blocker first
            // while it is active.
            filler.BlockPlane = Node("BlockPlane", t, new Vector3(0f, 0.3f, -1.5f));
            Collider(filler.BlockPlane, new Vector3(2.4f, 0.8f, 0.05f));
            filler.BottlePutGuideEffect = Hidden(Node("BottlePutGuideEffect", t, new Vector3(0f, 1.2f, 0f)));
            ParticleSystem liquid = Add<ParticleSystem>("LiquidEffect", t, new Vector3(0f, 1.8f, 0f));
            filler.LiquidEffect = liquid.gameObject;
            filler.EffectItem = liquid.gameObject.AddComponent<SodaFactoryEffectItem>();
            filler.EffectItem.Particles = new[] { liquid };
            // The particle object is switched off only after its components are attached and
            // referenced.
            liquid.gameObject.SetActive(false);

            ClickManager clicks = Add<ClickManager>("ClickManager", t);
            filler.ClickManage = clicks;
            clicks.LeftPipe = Renderer<SkinnedMeshRenderer>("LeftPipe", t, "guandao_02").gameObject;
            clicks.RightPipe = Renderer<SkinnedMeshRenderer>("RightPipe", t, "guandao_01").gameObject;
            // The replacement pipes use the same meshes as the visible pipes and start hidden.
            clicks.LeftReplace = Hidden(Renderer<SkinnedMeshRenderer>("LeftReplace", t, "guandao_02").gameObject);
            clicks.RightReplace = Hidden(Renderer<SkinnedMeshRenderer>("RightReplace", t, "guandao_01").gameObject);
            clicks.AllEffect = Hidden(Node("SwitchGuideEffect", t));
            SkinnedMeshRenderer switchPanel = Renderer<SkinnedMeshRenderer>("Switches", t, "anniu");
            clicks.ClickBottleList = new ClickBottle[3];
            clicks.SodaWaterTankAttribute = new SodaWaterTank[3];
            for (int i = 0; i < 3; i++)
            {
                // Switch i is at x −0.6 + 0.6 × i, giving −0.6, 0 and 0.6. Its id equals its index
                // in ClickBottleList, which is also the index of its tank in
                // SodaWaterTankAttribute.
                ClickBottle button = Add<ClickBottle>("Switch" + (i + 1), t, new Vector3(-0.6f + 0.6f * i, 0.3f, -1f));
                Collider(button.gameObject, new Vector3(0.4f, 0.4f, 0.2f));
                button.id = i;
                // All three switches share the single Switches renderer.
                button.MeshRenderShaper = switchPanel;
                button.Effect = Hidden(Node("Effect", button.transform));
                clicks.ClickBottleList[i] = button;

                SodaWaterTank tank = Renderer<MeshRenderer>("Tank" + (i + 1), t, "guanti", "shuiwei").gameObject.AddComponent<SodaWaterTank>();
                // Tank i is at x −1 + i, giving −1, 0 and 1. The tanks sit 3 units up, behind the
                // switches.
                tank.transform.localPosition = new Vector3(-1f + i, 3f, 1f);
                tank.FruitMeat = Node("FruitMeat", tank.transform, new Vector3(0f, 0.2f, 0f));
                // Of the four bubble nodes, only DefaultBubble starts visible.
                tank.MaxHubble = Hidden(Node("MaxHubble", tank.transform));
                tank.MiddleHubble = Hidden(Node("MiddleHubble", tank.transform));
                tank.LowHubble = Hidden(Node("LowHubble", tank.transform));
                tank.DefaultBubble = Node("DefaultBubble", tank.transform);
                clicks.SodaWaterTankAttribute[i] = tank;
            }
            return filler;
        }

        /// <summary>A UI object at a local position under parent.</summary>
        public static RectTransform Rect(string name, Transform parent, Vector2 localPosition, Vector2 size)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            // Passing false keeps local values rather than world ones, so the anchoredPosition and
            // sizeDelta set next are in the parent's space. A null parent leaves the object at the
            // scene root.
            go.transform.SetParent(parent, false);
            RectTransform rect = (RectTransform)go.transform;
            rect.anchoredPosition = localPosition;
            rect.sizeDelta = size;
            return rect;
        }

        private static T Graphic<T>(string name, Transform parent, Vector2 localPosition, Vector2 size, bool raycastTarget = true) where T : UnityEngine.UI.Graphic
        {
            T graphic = Rect(name, parent, localPosition, size).gameObject.AddComponent<T>();
            graphic.raycastTarget = raycastTarget;
            return graphic;
        }

        /// <summary>
        /// Returns the same object, so a node can be created, hidden and assigned in one
        /// expression.
        /// </summary>
        private static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }
    }
}
