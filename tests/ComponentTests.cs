/*
 * Exercises scene components through a simulated engine. Each test class resets EngineLoop in its
 * constructor and builds objects with SceneKit. It then drives time with EngineLoop.Step and Run
 * and drives input with PointerInput, and asserts on transforms, active flags, counters or
 * animator states. ComponentScene.On builds a component while its object is inactive, so the
 * test's fields are already set when the component wakes. xUnit makes a new instance for every
 * Fact, so the constructor reset runs before each test and counters such as _clicks start at zero.
 */
using System;
using System.Reflection;
using DG.Tweening;
using Host;
using Soda;
using Talmenix;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Builds a component as a scene holds it: fields set before it wakes.</summary>
internal static class ComponentScene
{
    /// <summary>
    /// Deactivating first keeps AddComponent from waking the component. The set callback then fills
    /// its fields, and reactivating wakes it with those values. The object is always left active on
    /// return, whatever its state was before.
    /// </summary>
    public static T On<T>(GameObject go, Action<T> set) where T : Component
    {
        go.SetActive(false);
        T component = go.AddComponent<T>();
        set(component);
        go.SetActive(true);
        return component;
    }

    /// <summary>A finger pressed at from, moved past the drag threshold, then by dy, and lifted.</summary>
    public static void Swipe(Vector2 from, float dy)
    {
        // The first 12-unit move is there to pass the drag threshold, so dy is the movement that
        // counts after it. For example, a swipe with dy 30 ends 42 units above from.
        PointerEventData drag = PointerInput.Down(from);
        PointerInput.Move(drag, from + new Vector2(0, 12));
        PointerInput.Move(drag, from + new Vector2(0, 12 + dy));
        PointerInput.Up(drag);
    }
}

public class AntiSpamClickerTests
{
    /// <summary>
    /// _clicks counts the C# Click event and _events counts the clickEvent UnityEvent, so each test
    /// can check that both paths fire the same number of times.
    /// </summary>
    private int _clicks;
    private int _events;

    public AntiSpamClickerTests()
    {
        // The loop reset and a fresh EventSystem are needed here because the taps below are routed
        // through the event system.
        EngineLoop.Reset();
        SceneKit.EventSystem();
    }

    private AntiSpamClicker Clicker(GameObject go)
    {
        AntiSpamClicker clicker = go.AddComponent<AntiSpamClicker>();
        clicker.Click += (s, e) => _clicks++;
        clicker.clickEvent.AddListener(() => _events++);
        return clicker;
    }

    [Fact]
    public void ButtonClicksPassOncePerSecondOfRealTimeEvenWhenTimeIsStopped()
    {
        Image image = SceneKit.UI<Image>("shop", new Vector2(300, 300), new Vector2(100, 100));
        // The Button makes the clicker take clicks through the button. The next test leaves it out
        // to check the EventTrigger path instead.
        image.gameObject.AddComponent<Button>();
        Clicker(image.gameObject);
        // With timeScale at 0, scaled time stands still, so only real time can let a click
        // through. The 1.1 s run before the first tap lets that opening tap pass.
        Time.timeScale = 0f;
        EngineLoop.Run(1.1f);

        PointerInput.Tap(new Vector2(300, 300));
        EngineLoop.Run(0.4f);
        // This tap comes only 0.4 s after the first one and is blocked. The third tap comes 1.1 s
        // after the first accepted one and passes, which gives the 2 counted on both paths.
        PointerInput.Tap(new Vector2(300, 300));
        EngineLoop.Run(0.7f);
        PointerInput.Tap(new Vector2(300, 300));

        Assert.Equal(2, _clicks);
        Assert.Equal(2, _events);
    }

    [Fact]
    public void WithoutAButtonTheAddedEventTriggerTakesTheClick()
    {
        Image image = SceneKit.UI<Image>("logo", new Vector2(300, 300), new Vector2(100, 100));
        // There is no Button on this object, so the clicker adds an EventTrigger itself. One tap
        // after 1.1 s counts once on both the event and the UnityEvent.
        Clicker(image.gameObject);
        EngineLoop.Run(1.1f);

        PointerInput.Tap(new Vector2(300, 300));

        Assert.NotNull(image.GetComponent<EventTrigger>());
        Assert.Equal(1, _clicks);
        Assert.Equal(1, _events);
    }
}

public class TalmenixHelperTests
{
    public TalmenixHelperTests()
    {
        EngineLoop.Reset();
        // isDebugBuild is turned off here so ScreenDebug records nothing unless a test switches it
        // on.
        UnityEngine.Debug.isDebugBuild = false;
    }

    /// <summary>
    /// An empty subclass, used only to reach the lazy singleton's Ins.
    /// </summary>
    public class LazyProbe : LazyMonoSingleton<LazyProbe>
    {
    }

    /// <summary>
    /// Woke records that OnAwake ran, so the test can tell that the plain singleton's wake hook
    /// fired when the component was added.
    /// </summary>
    public class PlainProbe : MonoSingleton<PlainProbe>
    {
        public bool Woke;

        protected override void OnAwake()
        {
            Woke = true;
        }
    }

    [Fact]
    public void AnimatorArrayCallsReachEveryAnimator()
    {
        Animator[] anims =
        {
            SceneKit.Animator(SceneKit.Node("兔子"), "待机", ">跳:jump"),
            SceneKit.Animator(SceneKit.Node("刺猬"), "待机", ">跳:jump")
        };
        // One Step lets both animators enter their first state before the array extension calls
        // are made.
        EngineLoop.Step(0.1f);

        // SetTrigger, CrossFadeInFixedTime and Play on the array must each reach every animator.
        // Every call is checked by the state it leads to on all of them.
        anims.SetTrigger("jump");
        Assert.All(anims, a => Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("跳")));
        anims.CrossFadeInFixedTime(Animator.StringToHash("待机"), 0.2f);
        Assert.All(anims, a => Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("待机")));
        anims.Play("走");
        Assert.All(anims, a => Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("走")));
    }

    [Fact]
    public void AnimationLockHoldsTheWorldPoseWhileTheParentMoves()
    {
        GameObject parent = SceneKit.Node("arm");
        GameObject free = SceneKit.Node("free", parent.transform, new Vector3(0, 1, 0));
        // free and held start at the same local offset under parent. free follows the parent to
        // world (5,1,0), while held, with both locks on, keeps world (0,1,0) and identity
        // rotation.
        AnimationLock held = SceneKit.Add<AnimationLock>("held", parent.transform, new Vector3(0, 1, 0));
        held.LockPosition = true;
        held.LockRotation = true;
        EngineLoop.Step(0.1f);

        parent.transform.DOMove(new Vector3(5, 0, 0), 1f);
        parent.transform.DORotate(new Vector3(0, 90, 0), 1f);
        // 1.2 s outlasts both 1 s tweens, so the parent has finished moving and turning before the
        // checks run.
        EngineLoop.Run(1.2f);

        Assert.True(Vector3.Distance(new Vector3(5, 1, 0), free.transform.position) < 0.01f);
        Assert.True(Vector3.Distance(new Vector3(0, 1, 0), held.transform.position) < 0.01f);
        Assert.True(Quaternion.Angle(Quaternion.identity, held.transform.rotation) < 0.1f);
    }

    [Fact]
    public void ReminderShowsAfterTheDelayAndHidesOnSuppressAndStop()
    {
        GameObject hint = SceneKit.Node("hand");
        Reminder reminder = ComponentScene.On<Reminder>(SceneKit.Node("reminder"), r =>
        {
            r.targetObj = hint;
            r.InitDelay = 1f;
            r.ActivateDelay = 2f;
        });
        // Right after setup the hint is hidden, and StartReminder has not been called yet.
        Assert.False(hint.activeSelf);

        // After StartReminder the hint appears once InitDelay has passed: it is still hidden at
        // 0.9 s and shown at 1.1 s.
        reminder.StartReminder();
        EngineLoop.Run(0.9f);
        Assert.False(hint.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(hint.activeSelf);

        // Suppress hides the hint at once and restarts the wait with ActivateDelay. The hint is
        // still hidden 1.9 s later and shown again by 2.1 s.
        reminder.Suppress();
        Assert.False(hint.activeSelf);
        EngineLoop.Run(1.9f);
        Assert.False(hint.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(hint.activeSelf);

        // StopReminder hides the hint and keeps it hidden, and 3 s outlasts both delays.
        reminder.StopReminder();
        EngineLoop.Run(3f);
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void SmartParticleFxHidesItsObjectOnceTheParticlesDie()
    {
        GameObject burst = SceneKit.Node("burst");
        // burst is set up while inactive, so the particle settings and AutoHide are in place
        // before the components wake. With a non-looping 1 s duration the object is still active
        // at 0.9 s and hidden at 1.1 s.
        burst.SetActive(false);
        burst.AddComponent<ParticleSystem>().loop = false;
        burst.GetComponent<ParticleSystem>().duration = 1f;
        burst.AddComponent<SmartParticleFx>().AutoHide = true;
        burst.SetActive(true);
        EngineLoop.Run(0.9f);
        Assert.True(burst.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.False(burst.activeSelf);

        GameObject smoke = SceneKit.Node("smoke");
        smoke.AddComponent<ParticleSystem>();
        SmartParticleFx fx = smoke.AddComponent<SmartParticleFx>();
        smoke.SetActive(false);
        // Play on an inactive object shows it again. Since loop was never set on smoke, it stays
        // active after 3 s until Hide is called.
        fx.Play();
        EngineLoop.Run(3f);
        Assert.True(smoke.activeSelf);
        fx.Hide();
        // One Step is given before checking that Hide has taken effect.
        EngineLoop.Step(0.1f);
        Assert.False(smoke.activeSelf);
    }

    [Fact]
    public void ScreenDebugKeepsTheLastLinesOnlyInDebugBuilds()
    {
        // _debugString is private, so reflection reads the text that ScreenDebug shows.
        FieldInfo shown = typeof(ScreenDebug).GetField("_debugString", BindingFlags.NonPublic | BindingFlags.Instance);
        try
        {
            UnityEngine.Debug.isDebugBuild = true;
            // After SetMaximumMessageCount(1) and the logs a, b and c, the shown text is "b\nc\n":
            // the oldest line is dropped and each kept line ends with a newline.
            ScreenDebug.SetMaximumMessageCount(1);
            ScreenDebug.Log("a");
            ScreenDebug.Log("b");
            ScreenDebug.Log("c");
            Assert.Equal("b\nc\n", shown.GetValue(ScreenDebug.Ins));

            // With isDebugBuild off, Log leaves the text unchanged. The finally block turns the
            // flag off again so later tests start without screen output.
            UnityEngine.Debug.isDebugBuild = false;
            ScreenDebug.Log("d");
            Assert.Equal("b\nc\n", shown.GetValue(ScreenDebug.Ins));
            Assert.Equal("&Uno_ScreenDebug", ScreenDebug.Ins.name);
        }
        finally
        {
            UnityEngine.Debug.isDebugBuild = false;
        }
    }

    [Fact]
    public void LazySingletonMakesItsObjectThePlainOneOnlyReturnsIt()
    {
        // PlainProbe.Ins is null until a PlainProbe is added. Reading LazyProbe.Ins instead
        // creates an object named after the type and returns that same object the next time.
        Assert.True(PlainProbe.Ins == null);
        LazyProbe lazy = LazyProbe.Ins;
        Assert.Equal("LazyProbe(LazyMonoSingleton)", lazy.name);
        Assert.Same(lazy, LazyProbe.Ins);

        PlainProbe plain = SceneKit.Add<PlainProbe>("plain");
        Assert.Same(plain, PlainProbe.Ins);
        Assert.True(plain.Woke);
    }
}

public class SceneHelperTests
{
    public SceneHelperTests()
    {
        EngineLoop.Reset();
        // Both stores are cleared so that guide keys and saved values from earlier tests do not
        // leak into these tests. HatGuide below relies on this.
        PlayerPrefs.DeleteAll();
        SodaDataTool.DeleteAll();
    }

    [Fact]
    public void LifeTimeHidesItsObjectAfterTheDelayEachTimeItIsShown()
    {
        LifeTime life = ComponentScene.On<LifeTime>(SceneKit.Node("spark"), l => l.DelayTime = 1f);
        // The object is shown twice to check that the 1 s timer starts again on each showing, not
        // only on the first.
        for (int i = 0; i < 2; i++)
        {
            life.gameObject.SetActive(true);
            EngineLoop.Run(0.9f);
            Assert.True(life.gameObject.activeSelf);
            EngineLoop.Run(0.2f);
            Assert.False(life.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ShowUIRocksTheImageToMinusTwentyDegreesAndBack()
    {
        Image hand = SceneKit.UI<Image>("hand", new Vector2(100, 100), new Vector2(50, 50));
        ComponentScene.On<ShowUI>(SceneKit.Node("guide"), s => s.UI = hand);

        // Each rock takes about 1.5 s: near -20° at 1.5 s and back near 0° at 3 s. DeltaAngle is
        // used because localEulerAngles reports -20 as 340.
        EngineLoop.Run(1.5f);
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(hand.rectTransform.localEulerAngles.z, -20f)) < 1f);
        EngineLoop.Run(1.5f);
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(hand.rectTransform.localEulerAngles.z, 0f)) < 1f);
    }

    [Fact]
    public void SqueezeGuideBobsWhileShownAndReturnsToItsPlaceWhenHidden()
    {
        RectTransform tip = SceneKit.UI<Image>("tip", new Vector2(100, 140), new Vector2(50, 50)).rectTransform;
        ShowSqueezeGuideUI guide = ComponentScene.On<ShowSqueezeGuideUI>(SceneKit.Node("guide"), g => g.UI = tip);

        // At 0.6 s the tip is 50 units below its start of 140. Hiding the guide partway through a
        // bob must bring it back to exactly 140 within 1 s.
        EngineLoop.Run(0.6f);
        Assert.Equal(90f, tip.anchoredPosition.y, 1);
        EngineLoop.Run(0.3f);
        guide.gameObject.SetActive(false);
        EngineLoop.Run(1f);
        Assert.Equal(140f, tip.anchoredPosition.y, 3);
    }

    [Fact]
    public void GuideArrowFillsAndSlidesToItsRestFromTheSameStartEachTime()
    {
        Image arrow = SceneKit.UI<Image>("arrow", new Vector2(200, 200), new Vector2(20, 50));
        arrow.gameObject.AddComponent<SodaFactoryGuideArrow>();
        // On adding, the arrow is placed at fill 0 and local x 100. After 0.5 s it is half filled
        // and at x 150, so the fill and the slide run together.
        Assert.Equal(0f, arrow.fillAmount);
        Assert.Equal(100f, arrow.transform.localPosition.x, 2);

        EngineLoop.Run(0.5f);
        Assert.Equal(0.5f, arrow.fillAmount, 1);
        Assert.Equal(150f, arrow.transform.localPosition.x, 0);

        // While the arrow is inactive the fill does not advance. Reactivating restarts it from
        // fill 0 and x 100 rather than resuming where it stopped.
        arrow.gameObject.SetActive(false);
        float fill = arrow.fillAmount;
        EngineLoop.Run(0.3f);
        Assert.Equal(fill, arrow.fillAmount);
        arrow.gameObject.SetActive(true);
        Assert.Equal(0f, arrow.fillAmount);
        Assert.Equal(100f, arrow.transform.localPosition.x, 2);
    }

    [Fact]
    public void QiqiShadowFollowsTheJumpOnTheGround()
    {
        GameObject qiqi = SceneKit.Node("qiqi", null, new Vector3(0, 2, 0));
        GameObject body = SceneKit.Node("body", qiqi.transform);
        GameObject shadow = SceneKit.Node("shadow");
        // qiqi stands at y 2 with body as its child, and the shadow is a separate object. The
        // shadow follows the body's x and z but stays at y 2: at mid-jump the body is above 3, and
        // at the end the shadow sits at (3,2,4).
        ComponentScene.On<SodaFactoryWelcomQiqi>(qiqi, q =>
        {
            q.ShadowObject = shadow;
            q.ReferenceTransform = body.transform;
        });

        body.transform.DOLocalJump(new Vector3(3, 0, 4), 2f, 1, 1f);
        EngineLoop.Run(0.5f);
        Assert.True(body.transform.position.y > 3f);
        Assert.Equal(2f, shadow.transform.position.y);
        EngineLoop.Run(0.6f);
        Assert.Equal(new Vector3(3, 2, 4), shadow.transform.position);
    }

    [Fact]
    public void HatGuideShowsItsEffectUntilTheGuideIsRecorded()
    {
        GameObject effect = SceneKit.Node("sparkle");
        effect.SetActive(false);
        HatGuide guide = SceneKit.Add<HatGuide>("hat");
        // OnInitialized hands the guide its effect. BeginGuide returns true and shows the effect
        // until SetKeyValue records the guide. After that it returns false and the effect stays
        // hidden.
        guide.OnInitialized(effect);

        Assert.True(guide.BeginGuide());
        Assert.True(effect.activeSelf);
        guide.ShowEffect(false);
        guide.SetKeyValue();
        Assert.False(guide.BeginGuide());
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void SliderContainTicksEachMatchingElementOnce()
    {
        MainSliderContain contain = SceneKit.UI<MainSliderContain>("formula", new Vector2(100, 100), new Vector2(100, 300));
        GameObject[] ticks = new GameObject[3];
        // Two of the three elements share the name 苹果. CheckIsHasKey turns on the tick child of
        // each matching element and leaves the 橙子 tick off.
        string[] names = { "苹果", "橙子", "苹果" };
        for (int i = 0; i < 3; i++)
        {
            GameObject element = SceneKit.Node(names[i], contain.transform);
            ticks[i] = SceneKit.Node("tick", element.transform);
            ticks[i].SetActive(false);
            contain.m_uiElement.Add(element);
        }

        contain.CheckIsHasKey("苹果");
        Assert.True(ticks[0].activeSelf && ticks[2].activeSelf);
        Assert.False(ticks[1].activeSelf);
        // Calling again with the same key does not turn a tick back on, so each element is ticked
        // once only.
        ticks[0].SetActive(false);
        contain.CheckIsHasKey("苹果");
        Assert.False(ticks[0].activeSelf);

        // ScaleToZero leaves the container inactive without any time being run.
        contain.ScaleToZero();
        Assert.False(contain.gameObject.activeSelf);
    }

    [Fact]
    public void ClickButtonPressesOnceAndPoursSevenUnitsPerFlow()
    {
        // The pointer reaches the collider on key through this camera and EventSystem, so both
        // must exist before pressing.
        SceneKit.Camera("Main Camera", new Vector3(0, 0, -10), Vector3.zero, true);
        SceneKit.EventSystem();
        SkinnedMeshRenderer machine = SceneKit.Renderer<SkinnedMeshRenderer>("machine", null, "汽水机");
        GameObject key = SceneKit.Node("key");
        SceneKit.Collider(key, Vector3.one);
        ClickButton button = ComponentScene.On<ClickButton>(key, b =>
        {
            b.m_index = 1;
            b.m_buttonId = 4;
            b.m_meshRenderer = machine;
        });
        int downs = 0, ups = 0;
        button.m_clickCallBack = i => downs += i;
        button.m_clickUpCallBack = i => ups += i;

        PointerEventData press = PointerInput.Down(SceneKit.ScreenPoint(button));
        // A second down while the first is held does not press again. The callbacks add their
        // argument, which is 1 here, so downs is 1, and blend shape m_buttonId (4) sits at 100
        // until release sets it to 0.
        PointerInput.Down(SceneKit.ScreenPoint(button));
        EngineLoop.Step(0.1f);
        Assert.Equal(1, downs);
        Assert.Equal(100f, machine.GetBlendShapeWeight(4));
        PointerInput.Up(press);
        EngineLoop.Step(0.1f);
        Assert.Equal(1, ups);
        Assert.Equal(0f, machine.GetBlendShapeWeight(4));

        // Each LiquidFlow call adds 7 to blend shape m_index (1), giving 14 after 1.1 s.
        button.LiquidFlow();
        button.LiquidFlow();
        EngineLoop.Run(1.1f);
        Assert.Equal(14f, machine.GetBlendShapeWeight(1), 3);
    }

    [Fact]
    public void DragBottleRobotSealsOnceWhenPulledAndResetsWhenHidden()
    {
        SceneKit.Camera("Main Camera", new Vector3(0, 0, -10), Vector3.zero, true);
        SceneKit.EventSystem();
        GameObject handle = SceneKit.Node("handle");
        BoxCollider box = SceneKit.Collider(handle, Vector3.one);
        Animator press = SceneKit.Animator(SceneKit.Node("press"), "待机");
        int sealedCount = 0;
        DragBottleRobot robot = ComponentScene.On<DragBottleRobot>(handle, r =>
        {
            r.m_dragAnimator = press;
            r.m_callBack = () => sealedCount++;
        });
        EngineLoop.Step(0.1f);

        Vector2 at = SceneKit.ScreenPoint(robot);
        // A 15-unit drag lifts the handle but does not seal. Pulling on to 80 and releasing seals
        // exactly once, disables the box and plays 封盖下压 on the press animator.
        PointerEventData drag = PointerInput.Down(at);
        PointerInput.Move(drag, at + new Vector2(0, 15));
        Assert.Equal(0, sealedCount);
        Assert.True(handle.transform.position.y > 0.1f);
        PointerInput.Move(drag, at + new Vector2(0, 40));
        PointerInput.Move(drag, at + new Vector2(0, 80));
        PointerInput.Up(drag);
        Assert.Equal(1, sealedCount);
        Assert.False(box.enabled);
        Assert.True(press.GetCurrentAnimatorStateInfo(0).IsName("封盖下压"));

        // Hiding the handle resets it: m_isFinish becomes false, the collider is enabled again and
        // the position returns to zero.
        handle.SetActive(false);
        Assert.False(robot.m_isFinish);
        Assert.True(box.enabled);
        Assert.Equal(Vector3.zero, handle.transform.position);
    }
}

public class ScrollerTests
{
    private readonly RectTransform _panel;
    private readonly RectTransform _content;
    private readonly RectTransform[] _cards;

    /// <summary>
    /// Each test gets a 200×600 panel at screen point (1700,540) with ten cards under Content,
    /// spaced 128 units apart going down (0, -128 … -1152).
    /// </summary>
    public ScrollerTests()
    {
        EngineLoop.Reset();
        SceneKit.EventSystem();
        _panel = SceneKit.UI<Image>("panel", new Vector2(1700, 540), new Vector2(200, 600)).rectTransform;
        _content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        _content.SetParent(_panel, false);
        _cards = new RectTransform[10];
        for (int i = 0; i < 10; i++)
        {
            _cards[i] = (RectTransform)new GameObject("card" + i, typeof(RectTransform)).transform;
            _cards[i].SetParent(_content, false);
            _cards[i].anchoredPosition = new Vector2(0, -128 * i);
        }
    }

    [Fact]
    public void ArrowControlScrollsTheIntroWithInputOffThenThreeCardsPerStep()
    {
        GameObject input = EventSystem.current.gameObject;
        GameObject stages = SceneKit.Node("stages");
        stages.SetActive(false);
        // SodaMainManager is given the EventSystem object and the stage components. The stages sit
        // on an inactive object, so those components do not wake.
        ComponentScene.On<SodaMainManager>(SceneKit.Node("SodaMainManager"), m =>
        {
            m.EventSystem = input;
            m.MixStageManager = stages.AddComponent<MixMediator>();
            m.SodaSqueezeStage = stages.AddComponent<SodaSqueezeJuiceStage>();
            m.SodaPackBoxManager = stages.AddComponent<SodaPackBoxStage>();
        });
        ArrowControl arrow = ComponentScene.On<ArrowControl>(SceneKit.Node("arrow"), a => a.parentTransform = _panel);

        // OnInitialData turns input off at once. After the 2.4 s intro input is back on, the
        // content is at y 0 and card0 is first in OutList.
        arrow.OnInitialData(_content.gameObject);
        Assert.False(input.activeSelf);
        EngineLoop.Run(2.4f);
        Assert.True(input.activeSelf);
        Assert.Equal(0f, _content.anchoredPosition.y, 2);
        Assert.Same(_cards[0], arrow.OutList[0]);

        // One Up step moves three cards, 3 × 128 = 384, and OutList rotates so that card3 comes
        // first and card2 last.
        arrow.MoveUIPlane(Direction.Up);
        EngineLoop.Run(0.4f);
        Assert.Equal(384f, _content.anchoredPosition.y, 2);
        Assert.Same(_cards[3], arrow.OutList[0]);
        Assert.Same(_cards[2], arrow.OutList[9]);
    }

    [Fact]
    public void ArrowControlsSlidesInAndScrollsDownOneCardAfterFiveSecondsShown()
    {
        for (int i = 4; i < 10; i++) _cards[i].gameObject.SetActive(false);
        Button up = SceneKit.UI<Button>("up", new Vector2(1700, 900), new Vector2(80, 80));
        ArrowControls controls = ComponentScene.On<ArrowControls>(SceneKit.Node("arrows"), c =>
        {
            c.parentTransform = _panel;
            c.m_rectTransform = _content;
            c.m_upArrow = up;
        });
        controls.OnInitialData(_content.gameObject);
        controls.OnInitialData(_content.gameObject);
        Assert.Equal(6, controls.OutList.Count);
        // Nothing scrolls before the slider is shown: after 6 s the content is still at y 0.
        EngineLoop.Run(6f);
        Assert.Equal(0f, _content.anchoredPosition.y);

        // Showing slides the panel to anchored (-80,0). After 5 s shown it scrolls down one card:
        // the content is at -128, card9 is brought to the front of InnerList and activated, and
        // card3 is hidden.
        controls.ShowOrHideUiSlider(true);
        EngineLoop.Run(5.4f);
        Assert.Equal(new Vector2(-80, 0), _panel.anchoredPosition);
        Assert.Equal(-128f, _content.anchoredPosition.y, 2);
        Assert.Same(_cards[9], controls.InnerList[0]);
        Assert.True(_cards[9].gameObject.activeSelf);
        Assert.False(_cards[3].gameObject.activeSelf);

        // The up button's callback undoes that step: card0 is first again, card3 is fourth, and
        // card9 is hidden.
        controls.OnUpCallBack();
        EngineLoop.Run(0.3f);
        Assert.Same(_cards[0], controls.InnerList[0]);
        Assert.Same(_cards[3], controls.InnerList[3]);
        Assert.False(_cards[9].gameObject.activeSelf);
    }

    [Fact]
    public void ArrowLoopTakesOneHalfCardStepEachWayFromSwipesOnItsPlane()
    {
        Image plane = SceneKit.UI<Image>("plane", new Vector2(1700, 540), new Vector2(200, 600));
        DragUiPlane drag = plane.gameObject.AddComponent<DragUiPlane>();
        ArrowLoop loop = ComponentScene.On<ArrowLoop>(SceneKit.Node("loop"), l =>
        {
            l.parentTransform = _panel;
            l.DragUIPlane = drag;
        });
        loop.OnInitialData(_content.gameObject);
        Vector2 at = new Vector2(1700, 540);

        // Each 30-unit swipe on the DragUiPlane moves the content by half a card (64), and the
        // content only ranges between 0 and 64. A second swipe in the same direction leaves it
        // where it is.
        float[] expected = { 64f, 64f, 0f, 0f };
        float[] swipes = { 30f, 30f, -30f, -30f };
        for (int i = 0; i < 4; i++)
        {
            ComponentScene.Swipe(at, swipes[i]);
            EngineLoop.Run(0.4f);
            Assert.Equal(expected[i], _content.anchoredPosition.y, 2);
        }
    }

    [Fact]
    public void DragSliderMovesBothContentsWithTheFingerAndWrapsPastTheBand()
    {
        DragSlider slider = SceneKit.UI<Image>("view", new Vector2(300, 300), new Vector2(200, 500)).gameObject.AddComponent<DragSlider>();
        slider.Content = _content;
        slider.Content1 = _cards[2];
        _cards[2].SetParent(slider.transform, false);
        _cards[2].anchoredPosition = new Vector2(0, -250);
        Vector2 at = new Vector2(300, 300);

        PointerEventData finger = PointerInput.Down(at);
        // The 20-unit move passes the threshold and is not counted. From there, 200 of vertical
        // travel moves Content to y 200 and Content1 from -250 to -50, while the 30 horizontal
        // units leave x at 0.
        PointerInput.Move(finger, at + new Vector2(0, 20));
        PointerInput.Move(finger, at + new Vector2(30, 220));
        Assert.Equal(new Vector2(0, 200), _content.anchoredPosition);
        Assert.Equal(-50f, _cards[2].anchoredPosition.y, 2);
        // At 300 of travel Content passes the band and wraps by 500 to -200, while Content1 goes
        // on to -250 + 300 = 50.
        PointerInput.Move(finger, at + new Vector2(0, 320));
        PointerInput.Up(finger);
        Assert.Equal(-200f, _content.anchoredPosition.y, 2);
        Assert.Equal(50f, _cards[2].anchoredPosition.y, 2);
    }
}
