using Host;
using Soda;
using Talmenix.Product;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class WelcomeTests
{
    private readonly WelcomeSceneManager _welcome;
    private string _loaded;

    public WelcomeTests()
    {
        EngineLoop.Reset();
        SceneManager.sceneLoaded += (scene, mode) => _loaded = scene.name;
        _welcome = WelcomeScene.Build();
        EngineLoop.Run(2f);
    }

    [Fact]
    public void TapFliesTheCameraAndLoadsTheMainSceneTenAndAHalfSecondsLater()
    {
        Assert.False(BannerAD.IsShown);
        PointerInput.Tap(SceneKit.ScreenPoint(_welcome.StartButton));
        Assert.False(_welcome.StartButton.interactable);
        Assert.False(_welcome.OtherAPPButtons[0].activeSelf);
        Assert.True(_welcome.CharactorAnimator[0].GetCurrentAnimatorStateInfo(0).IsName("Play"));

        EngineLoop.Run(10.3f);
        Assert.Null(_loaded);
        Assert.True(Vector3.Distance(_welcome.TargetCamera2.transform.position, _welcome.MainCamera.transform.position) < 0.01f);
        WelcomeSceneSpecialAudio voice = _welcome.CharacterAudio;

        EngineLoop.Run(0.3f);
        Assert.Equal(ProjectScene.汽水主场景.ToString(), _loaded);
        Assert.True(voice != null);
        EngineLoop.Run(3f);
        Assert.True(voice == null);
    }
}
