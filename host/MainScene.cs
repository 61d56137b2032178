using DG.Tweening;
using Soda;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the objects of the main scene (汽水主场景) that its scripts read: the loading screen,
    /// the coin bar with the return button, and the factory.
    /// </summary>
    public static class MainScene
    {
        /// <summary>Seconds the loading screen's clip plays (the clip is an engine asset that is not here).</summary>
        private const float LOADING_TIME = 3f;

        /// <summary>Builds every part under one inactive root, then wakes them together as a scene load does.</summary>
        public static void Build()
        {
            GameObject root = new GameObject("汽水主场景");
            root.SetActive(false);
            EventSystem().transform.SetParent(root.transform, false);
            Add<SoundPlayManager>("SoundPlayManager", root.transform);
            BuildLoading(root.transform);
            BuildCoinBar(root.transform);
            SodaFactoryGameManager game = FactoryScene.Build(root.transform);
            JuiceLineScene.Build(root.transform);
            CheckoutScene.Build(root.transform, game);
            root.SetActive(true);
        }

        /// <summary>
        /// The loading screen: side images and the bottle whose level follows its x position. Its
        /// clip slides the bottle until it is full, then hides the screen.
        /// </summary>
        public static LoadingUIManager BuildLoading(Transform parent = null)
        {
            GameObject root = Node("Loading", parent);
            root.SetActive(false);
            LoadingUIManager loading = root.AddComponent<LoadingUIManager>();
            loading.LeftUI = new[] { UI<Image>("Left", new Vector2(200f, 540f), new Vector2(400f, 1080f), root.transform) };
            loading.RightUI = new[] { UI<Image>("Right", new Vector2(1720f, 540f), new Vector2(400f, 1080f), root.transform) };
            LoadingSoda soda = Add<LoadingSoda>("LoadingSoda", root.transform, new Vector3(-0.35f, 0f, 0f));
            soda.SodaRenderer = Renderer<MeshRenderer>("Bottle", soda.transform, "pingzi", "yeti");
            soda.Cap = Node("Cap", soda.transform);
            soda.transform.DOLocalMove(new Vector3(0.15f, 0f, 0f), LOADING_TIME).SetEase(Ease.Linear).OnComplete(() => root.SetActive(false));
            root.SetActive(true);
            return loading;
        }

        /// <summary>The coin bar: the coin label, its effects and the return button.</summary>
        public static SodaFactoryUIManager BuildCoinBar(Transform parent = null)
        {
            GameObject root = Node("UI", parent);
            root.SetActive(false);
            SodaFactoryUIManager ui = root.AddComponent<SodaFactoryUIManager>();
            ui.ReturnButton = UI<Image>("ReturnButton", new Vector2(80f, 1000f), new Vector2(120f, 120f), root.transform).gameObject;
            ui.CoinNumber = UI<Text>("CoinNumber", new Vector2(1700f, 1000f), new Vector2(200f, 80f), root.transform);
            ui.AddCoinEffect = Effect("AddCoinEffect", root.transform);
            ui.SubCoinEffect = Effect("SubCoinEffect", root.transform);
            root.SetActive(true);
            return ui;
        }

        /// <summary>The station that the factory starts first.</summary>
        public static SodaMachineBase FirstMachine()
        {
            SodaFactoryGameManager game = Singleton<SodaFactoryGameManager>.Instance;
            return System.Array.Find(game.MachineManager.Machines, m => m.MachineType == game.MachineOrder[0]);
        }

        /// <summary>A station has started once the main camera stands at its first camera point.</summary>
        public static bool MachineStarted(SodaMachineBase machine)
        {
            Transform camera = Singleton<SodaFactoryCameraController>.Instance.MainCamera.transform;
            return Vector3.Distance(camera.localPosition, machine.CameraPoints[0].transform.localPosition) < 0.01f;
        }
    }
}
