using System;
using System.Collections.Generic;
using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the cap, label and packing stages of the juice line, beyond the filler: the conveyor
    /// work spot where caps and labels go on (seen from the camera's PutHatStagePosition, 5 units
    /// in front of it), the cap and label pages of the side panel, and the packing table with the
    /// crate (seen from PackBoxPosition).
    /// </summary>
    public static class PackingScene
    {
        /// <summary>Distance between two bottles on the conveyor and on the packing table.</summary>
        public const float BottleGap = 1.2f;

        public static Transform WorkSpot;
        public static GameObject PutHatZone;
        public static GameObject StickTagZone;
        public static GameObject StickUpperTagZone;
        public static GameObject Crate;

        public static void Build(Transform root, SodaMainManager main)
        {
            Transform line = JuiceLineScene.Line;
            Transform prefabs = JuiceLineScene.Prefabs;
            Vector3 spot = JuiceLineScene.Cameras.PutHatStagePosition.localPosition + new Vector3(0f, -0.5f, 5f);
            WorkSpot = Node("WorkSpot", line, spot).transform;
            BuildBottleParts(main.SodaManage, prefabs);

            main.MoveBottles = Add<MoveBottle>("MoveBottles", line);
            main.MoveBottles.MiddlePosition = WorkSpot;
            main.MoveBottles.HatDefaultPosition = Node("HatDefaultPosition", line, spot + new Vector3(2f * BottleGap, 0f, 0f)).transform;
            main.MoveBottles.BottleSpacing = new Vector3(BottleGap, 0f, 0f);

            GameMixStage mix = Add<GameMixStage>("GameMixStage", line);
            main.MixStageManager = mix.gameObject.AddComponent<MixMediator>();
            main.MixStageManager.MixStage = mix;
            mix.gameObject.SetActive(false);
            main.SodaPutHatStage = mix.PutHatStage = BuildHatStage(line, spot);
            mix.StickStage = BuildStickStage(line, spot);
            BuildPanels(JuiceLineScene.SidePanel, prefabs);
            main.SodaPackBoxManager = BuildPackTable(line, JuiceLineScene.Cameras.PackBoxPosition.localPosition + new Vector3(0f, 0f, 6f));
        }

        /// <summary>
        /// What the bottle prefabs need here: the sticker material "pingbiao" and a body collider
        /// (for the label swipe and packing); and the cap prefabs, spawned under HatParentNode.
        /// </summary>
        private static void BuildBottleParts(SodaManager manager, Transform prefabs)
        {
            foreach (SodaProductObject bottle in manager.SodaBottles)
            {
                SkinnedMeshRenderer renderer = bottle.GetComponent<SkinnedMeshRenderer>();
                List<Material> materials = new List<Material>(renderer.materials);
                materials.Add(new Material(Shader.Find("Standard")) { name = "pingbiao" });
                renderer.materials = materials.ToArray();
                Collider(bottle.gameObject, new Vector3(0.6f, 1f, 0.6f));
            }
            manager.HatParentNode = Node("Caps", JuiceLineScene.Line);
            manager.SodaHatBottles = Array.ConvertAll((SodaBottleHatType[])Enum.GetValues(typeof(SodaBottleHatType)), type =>
            {
                SodaCapObject cap = Renderer<MeshRenderer>(type.ToString(), prefabs, "gaizi").gameObject.AddComponent<SodaCapObject>();
                cap.CapType = type;
                Collider(cap.gameObject, new Vector3(0.3f, 0.3f, 0.3f));
                return cap;
            });
        }

        /// <summary>The cap stage (with its Mediator): the drop zone "PutHat" and the cap spot above the work spot.</summary>
        private static SodaPutHatStageManager BuildHatStage(Transform line, Vector3 spot)
        {
            GameObject go = Node("PutHatStage", line);
            go.SetActive(false);
            SodaPutHatStageManager stage = go.AddComponent<SodaPutHatStageManager>();
            go.AddComponent<Mediator>();
            stage.MoveEndPosition = Node("CapSpot", line, spot + new Vector3(0f, 0.65f, 0f));
            stage.ColliderTarget = Node("PutHat", line, spot + new Vector3(0f, 0.65f, 0f));
            Collider(stage.ColliderTarget, new Vector3(0.6f, 0.4f, 0.6f));
            stage.ColliderTarget.SetActive(false);
            stage.GuideEffect = Node("CapGuideEffect", line, spot + new Vector3(0f, 0.65f, 0f));
            stage.GuideEffect.SetActive(false);
            PutHatZone = stage.ColliderTarget;
            return stage;
        }

        /// <summary>
        /// The label stage and the sticker stage on one object: the label drop zone "StickTag" on
        /// the bottle's body (open until the label is on), the sticker zone "StickUpperTag" on its
        /// shoulder, and the pictures of labels and stickers.
        /// </summary>
        private static StickMarkStageManager BuildStickStage(Transform line, Vector3 spot)
        {
            GameObject go = Node("StickStage", line);
            go.SetActive(false);
            StickMarkStageManager stage = go.AddComponent<StickMarkStageManager>();
            stage.BrandImage = Array.ConvertAll((SodaBottleBrandTag[])Enum.GetValues(typeof(SodaBottleBrandTag)), t => new Texture2D(2, 2) { name = t.ToString() });
            stage.ColliderTarget = StickTagZone = Node("StickTag", line, spot + new Vector3(0f, -0.1f, 0f));
            Collider(StickTagZone, new Vector3(0.8f, 0.6f, 0.8f));
            StickTagZone.SetActive(false);
            StickUpperTagZone = Node("StickUpperTag", line, spot + new Vector3(0f, 0.35f, 0f));
            Collider(StickUpperTagZone, new Vector3(0.8f, 0.2f, 0.8f));
            StageOfStickStage sticker = go.AddComponent<StageOfStickStage>();
            sticker.TagImage = Array.ConvertAll((SodaBottleUpponTag[])Enum.GetValues(typeof(SodaBottleUpponTag)), t => new Texture2D(2, 2) { name = t.ToString() });
            return stage;
        }

        /// <summary>
        /// The cap, label and sticker pages of the side panel (every item free).
        /// </summary>
        private static void BuildPanels(SolaSubManager panel, Transform prefabs)
        {
            Transform edge = panel.FruitControl.transform.parent;
            panel.SodaHats = Array.ConvertAll((SodaBottleHatType[])Enum.GetValues(typeof(SodaBottleHatType)), h =>
            {
                SolaUIBottleSelected item = JuiceLineScene.PanelItem(h.ToString(), 0);
                item.hatType = h;
                return item.gameObject;
            });
            panel.SodaTag = Array.ConvertAll((SodaBottleBrandTag[])Enum.GetValues(typeof(SodaBottleBrandTag)), t =>
            {
                SolaUIBottleSelected item = JuiceLineScene.PanelItem(t.ToString(), 0);
                item.brangTag = t;
                return item.gameObject;
            });
            panel.SodaUpperTag = Array.ConvertAll((SodaBottleUpponTag[])Enum.GetValues(typeof(SodaBottleUpponTag)), t =>
            {
                SolaUIBottleSelected item = JuiceLineScene.PanelItem(t.ToString(), 0);
                item.upponTagType = t;
                return item.gameObject;
            });
            panel.HatControl = JuiceLineScene.Panel("HatPanel", edge, panel.SodaHats.Length);
            panel.UpponTagControl = JuiceLineScene.Panel("StickerPanel", edge, panel.SodaUpperTag.Length);

            RectTransform page = JuiceLineScene.Rect("TagPanel", edge, new Vector2(104f, 0f), new Vector2(200f, 1080f));
            RectTransform viewPort = JuiceLineScene.Rect("ViewPort", page, new Vector2(235.1f, JuiceLineScene.ItemTop), new Vector2(200f, 1080f));
            ArrowUnLoopControl tags = page.gameObject.AddComponent<ArrowUnLoopControl>();
            tags.lastContent = TagContent("TagContent", prefabs, panel.SodaTag.Length);
            tags.endContent = TagContent("TagEndContent", prefabs, panel.SodaTag.Length);
            tags.viewPort = viewPort;
            tags.parentTransform = page;
            tags.DragUIPlane = viewPort.gameObject.AddComponent<DragLoopSlider>();
            panel.BottomTagControl = tags;
        }

        private static GameObject TagContent(string name, Transform prefabs, int items)
        {
            RectTransform content = JuiceLineScene.Rect(name, prefabs, Vector2.zero, new Vector2(200f, 1080f));
            for (int i = 0; i < items; i++)
            {
                JuiceLineScene.Rect("Slot" + i, content, new Vector2(0f, -JuiceLineScene.ItemStep * i), new Vector2(100f, 100f)).gameObject.AddComponent<SolaBottleSelectItem>();
            }
            return content.gameObject;
        }

        /// <summary>
        /// The packing table (shown when packing starts): six places in a row for the bottles and,
        /// behind them, the crate "Node" with six slots.
        /// </summary>
        private static SodaPackBoxStage BuildPackTable(Transform line, Vector3 centre)
        {
            SodaPackBoxStage stage = Add<SodaPackBoxStage>("PackBoxStage", line, centre);
            stage.gameObject.SetActive(false);
            Transform t = stage.transform;
            stage.DragBottles = new List<DragBottleInto>(new DragBottleInto[6]);
            stage.MoveNode = Node("MoveNode", t);
            stage.BottlePosition = new Transform[6];
            stage.Position = new GameObject[6];
            Crate = Node("Node", t, new Vector3(0f, 2f, 2f));
            Collider(Crate, new Vector3(4f, 1.2f, 1.5f));
            for (int i = 0; i < 6; i++)
            {
                stage.BottlePosition[i] = Node("Place" + i, t, new Vector3((i - 2.5f) * BottleGap, -1f, 0f)).transform;
                stage.Position[i] = Node("Slot" + i, Crate.transform, new Vector3(-1.5f + 0.6f * i, 0f, 0f));
            }
            return stage;
        }
    }
}
