/*
 * Tests the welcome scene and two main-scene UI pieces through simulated taps and stepped engine
 * time. Music and voice clips are registered as silent clips under the names the scene asks for,
 * so playback can be checked by clip name. A sceneLoaded handler stores the last loaded scene name
 * in _loaded, which shows when and where the welcome tap and the return button navigate.
 */
using System.Linq;
using Host;
using Soda;
using Talmenix.Product;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WelcomeTests
{
    private readonly WelcomeSceneManager _welcome;
    private string _loaded;

    public WelcomeTests()
    {
        EngineLoop.Reset();
        Analytics.Recorded.Clear();
        AudioMaster.Clips[WelcomeScene.BackgroundMusic] = SceneKit.SilentClip("bgm", 60f);
        AudioMaster.Clips["am://Voice/汽水工厂"] = SceneKit.SilentClip("汽水工厂", 5f);
        // SceneManager.sceneLoaded is static, so each test instance adds one more handler, and
        // every handler writes only its own instance's field.
        SceneManager.sceneLoaded += (scene, mode) => _loaded = scene.name;
        _welcome = WelcomeScene.Build();
        EngineLoop.Run(2f);
    }

    private static bool Playing(string clip)
    {
        // A clip counts as playing only if some AudioSource is both playing and holds a clip of
        // that name.
        return Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip.name == clip);
    }

    [Fact]
    public void OpensWithMusicVoicePulsingButtonAndNoBanner()
    {
        Assert.True(Playing("bgm"));
        Assert.True(Playing("汽水工厂"));
        Assert.Contains(Analytics.Recorded, r => r.Kind == "PageBegin" && r.Name == "场景时长-宝宝果汁商店-play页面");
        Assert.False(BannerAD.IsShown);
        Assert.Equal("title_" + new BasicEntry().GetLanguage(), _welcome.TitleImage.sprite.name);
        float scale = _welcome.StartButton.transform.localScale.x;
        EngineLoop.Run(0.5f);
        // The start button pulses, so after 0.5 s its scale must differ at two decimal places.
        Assert.NotEqual(scale, _welcome.StartButton.transform.localScale.x, 2);
    }

    [Fact]
    public void TapFliesTheCameraAndLoadsTheMainSceneTenAndAHalfSecondsLater()
    {
        PointerInput.Tap(SceneKit.ScreenPoint(_welcome.StartButton));
        Assert.False(_welcome.StartButton.interactable);
        Assert.False(_welcome.OtherAPPButtons[0].activeSelf);
        Assert.True(_welcome.CharactorAnimator[0].GetCurrentAnimatorStateInfo(0).IsName("Play"));

        // At 10.3 s the camera has reached TargetCamera2 and the title sits at y 633, but no scene
        // has loaded yet; the load comes within the next 0.3 s.
        EngineLoop.Run(10.3f);
        Assert.Null(_loaded);
        Assert.True(Vector3.Distance(_welcome.TargetCamera2.transform.position, _welcome.MainCamera.transform.position) < 0.01f);
        Assert.Equal(633f, _welcome.TitleImage.rectTransform.anchoredPosition.y, 3);
        WelcomeSceneSpecialAudio voice = _welcome.CharacterAudio;

        EngineLoop.Run(0.3f);
        Assert.Equal(ProjectScene.汽水主场景.ToString(), _loaded);
        // Unity's overloaded == treats destroyed objects as null, so these checks see the voice
        // still alive just after the load and destroyed within 3 s.
        Assert.True(voice != null);
        EngineLoop.Run(3f);
        Assert.True(voice == null);
    }

    [Fact]
    public void ASecondTapDoesNothing()
    {
        Vector2 start = SceneKit.ScreenPoint(_welcome.StartButton);
        PointerInput.Tap(start);
        EngineLoop.Run(0.2f);
        PointerInput.Tap(start);
        // The start event must be recorded only once, because the first tap disables the button.
        Assert.Single(Analytics.Recorded, r => r.Name == "bbgzsd001");
    }
}

public class MainSceneUITests
{
    private string _loaded;

    public MainSceneUITests()
    {
        EngineLoop.Reset();
        SceneManager.sceneLoaded += (scene, mode) => _loaded = scene.name;
        SceneKit.EventSystem();
    }

    [Fact]
    public void LoadingScreenWidensTheSidesByTheAspectThenItsBottleFillsAndItCloses()
    {
        Screen.width = 2400;
        try
        {
            SceneKit.Camera("Main Camera", Vector3.zero, Vector3.zero, true);
            LoadingUIManager loading = MainScene.BuildLoading();
            // With a width of 2400 and a height of 1080, the side width is 400 × (2400 / 1080) /
            // (16 / 9) = 500.
            Assert.Equal(400f * (2400f / 1080f) / (16f / 9f), loading.LeftUI[0].rectTransform.sizeDelta.x, 2);
            Assert.Equal(400f * (2400f / 1080f) / (16f / 9f), loading.RightUI[0].rectTransform.sizeDelta.x, 2);
            EngineLoop.Step(0.1f);
            Assert.True(BannerAD.IsShown);
            Assert.Equal(ADPosition.TOP_CENTER, BannerAD.Position);

            LoadingSoda soda = loading.GetComponentInChildren<LoadingSoda>();
            Material liquid = soda.SodaRenderer.materials.First(m => m.name.Contains("yeti"));
            Assert.InRange(liquid.GetFloat("_high"), 0f, 0.01f);
            Assert.InRange(soda.Cap.transform.localPosition.y, 0.9f, 1f);
            Assert.True(Program.RunUntil(() => !loading.gameObject.activeSelf, 5f));
            // By the time the loading screen closes, the fill has risen from about 0 to 0.1 and
            // the cap has moved down from near 1 to 0.
            Assert.Equal(0.1f, liquid.GetFloat("_high"), 2);
            Assert.Equal(0f, soda.Cap.transform.localPosition.y, 2);
        }
        finally
        {
            // Screen.width is static, so it is set back even when an assertion fails.
            Screen.width = 1920;
        }
    }

    [Fact]
    public void CoinLabelShowsTheSavedCoinsAndReturnGoesToTheWelcomeScene()
    {
        // The coin count is saved before the bar is built, so the label must show it after one
        // step.
        PlayerStorageData.Coin = 37;
        SodaFactoryUIManager ui = MainScene.BuildCoinBar();
        EngineLoop.Step(0.1f);
        Assert.Equal("37", ui.CoinNumber.text);
        PointerInput.Tap(SceneKit.ScreenPoint(ui.ReturnButton.transform));
        Assert.Equal(ProjectScene.欢迎界面.ToString(), _loaded);
    }
}
