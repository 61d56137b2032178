/*
 * Creates the welcome scene's objects at the scene root and gives WelcomeSceneManager each object
 * it reads through its public fields, then returns the manager. The title script is the only
 * object filled through reflection, and the order of steps around it matters.
 */
using Soda;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the objects of the welcome scene (欢迎界面) that its scripts read.
    /// </summary>
    public static class WelcomeScene
    {
        /// <summary>The welcome scene's music key (its clip is an asset that is not here).</summary>
        public const string BackgroundMusic = "am://Bgm/welcome";

        public static WelcomeSceneManager Build()
        {
            EventSystem();
            Add<SoundPlayManager>("SoundPlayManager").backgroundAudioKey = BackgroundMusic;
            Camera main = Camera("Main Camera", new Vector3(0f, 1f, -10f), Vector3.zero, true);

            WelcomeSceneManager manager = Add<WelcomeSceneManager>("WelcomeSceneManager");
            manager.MainCamera = main;
            manager.TargetCamera1 = Camera("TargetCamera1", new Vector3(0f, 2f, -6f), new Vector3(10f, 0f, 0f));
            manager.TargetCamera2 = Camera("TargetCamera2", new Vector3(0f, 1.5f, -3f), new Vector3(5f, 0f, 0f));

            manager.StartButton = UI<Button>("StartButton", new Vector2(960f, 300f), new Vector2(320f, 140f));
            manager.StartButton.gameObject.AddComponent<Image>();
            // At zero scale the button cannot be seen, and its zero-size rect cannot be hit, until
            // something scales it up.
            manager.StartButton.transform.localScale = Vector3.zero;

            GameObject title = new GameObject("Title", typeof(RectTransform));
            // The title is made inactive before WelcomeSceneTitle is added, so the script's Awake
            // and OnEnable wait. The private list is set first, and only the SetActive(true)
            // further down lets the script start with the list in place.
            title.SetActive(false);
            manager.TitleImage = title.AddComponent<Image>();
            Talmenix.Soda.WelcomeSceneTitle titleScript = title.AddComponent<Talmenix.Soda.WelcomeSceneTitle>();
            // If the field is renamed or stops being a private instance field, GetField returns
            // null and SetValue throws. Build then stops with a NullReferenceException.
            typeof(Talmenix.Soda.WelcomeSceneTitle).GetField("titleDataList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(titleScript, new[]
                {
                    new Talmenix.Soda.WelcomeSceneTitle.TitleData { lang = "zh", sprite = new Sprite { name = "title_zh" } },
                    new Talmenix.Soda.WelcomeSceneTitle.TitleData { lang = "en", sprite = new Sprite { name = "title_en" } },
                });
            title.SetActive(true);
            manager.TitleEffect = Node("TitleEffect");

            manager.CharacterAudio = Add<WelcomeSceneSpecialAudio>("CharacterAudio");
            manager.CharacterAudio.SpecialAudio = manager.CharacterAudio.gameObject.AddComponent<AudioSource>();
            // The character audio source gets a 12-second clip from SilentClip.
            manager.CharacterAudio.SpecialAudio.clip = SilentClip("welcome voice", 12f);

            manager.CharactorAnimator = new[]
            {
                Animator(Node("Rabbit"), "待机", ">Play:Play"),
                Animator(Node("Hippo"), "待机", ">Play:Play"),
            };
            manager.PourWaterEffect = Effect("PourWaterEffect");
            manager.PourCompleteEffect = Effect("PourCompleteEffect");
            manager.SodaRenderer1 = Renderer<MeshRenderer>("Soda1", null, "瓶子", "欢迎界面液体");
            manager.SodaRenderer2 = Renderer<MeshRenderer>("Soda2", null, "瓶子", "欢迎界面液体");
            manager.OtherAPPButtons = new[] { Node("OtherApp1"), Node("OtherApp2") };
            return manager;
        }
    }
}
