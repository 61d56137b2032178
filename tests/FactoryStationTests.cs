/*
 * Drives the filtration and cool-and-press stations of the soda factory, and the hand-off into the
 * squeeze stage, with simulated pointer input, then checks visible state and the analytics events
 * recorded. Each test gets a fresh scene from the constructor under an inactive root, so nothing
 * runs until StartAt sets the station order and switches the root on. Turn builds circular point
 * paths and Swipe builds straight ones, and Drag replays either path one 1/30 s frame apart. Hold
 * presses in place for a set time, and Sent looks events up in Analytics.Recorded, which the
 * constructor clears.
 */
using System.Linq;
using Host;
using Soda;
using Talmenix.Product;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FactoryStationTests
{
    private readonly Transform _root;
    private readonly SodaFactoryGameManager _game;
    private readonly SodaFactoryFiltrationMachine _filtration;
    private readonly SodaFactoryCoolAndPressMachine _cool;
    private readonly SodaFactoryPotController _pot;

    public FactoryStationTests()
    {
        // xUnit creates a new instance for every test, so this reset and the cleared event log
        // keep one test's frames and events out of the next.
        EngineLoop.Reset();
        Analytics.Recorded.Clear();
        _root = new GameObject("汽水主场景").transform;
        // The root stays inactive so the scene cannot start with its default station order;
        // StartAt writes MachineOrder first and only then activates it.
        _root.gameObject.SetActive(false);
        SceneKit.EventSystem().transform.SetParent(_root, false);
        SceneKit.Add<SoundPlayManager>("SoundPlayManager", _root);
        _game = FactoryScene.Build(_root);
        // Both stations are picked by MachineType from the built scene; First throws if the scene
        // has no station of that type.
        _filtration = (SodaFactoryFiltrationMachine)_game.MachineManager.Machines.First(m => m.MachineType == Machine.过滤机);
        _cool = (SodaFactoryCoolAndPressMachine)_game.MachineManager.Machines.First(m => m.MachineType == Machine.制冷机);
        _pot = FactoryScene.Pot;
        // The juice line is built under the same root so that moving past the last factory station
        // has a squeeze stage to start, as the final test checks.
        JuiceLineScene.Build(_root);
    }

    /// <summary>The factory with the stations of the given order only; runs until the first one has started.</summary>
    private void StartAt(params Machine[] order)
    {
        // order must hold at least one station because order[0] is read below. Any first station
        // other than Machine.过滤机 is checked against _cool.
        _game.MachineOrder = order;
        _root.gameObject.SetActive(true);
        // The first station must have started within 3.2 s of activation, or the assert fails.
        EngineLoop.Run(3.2f);
        Assert.True(MainScene.MachineStarted(order[0] == Machine.过滤机 ? (SodaMachineBase)_filtration : _cool));
    }

    private static bool Sent(DataCollection.DataCollectionConfig e)
    {
        // Events are matched by the enum's description string, which is the name the analytics log
        // stores, not by the enum member's name.
        return Analytics.Recorded.Any(r => r.Name == e.GetEnumDescription());
    }

    /// <summary>Presses at the first point and moves through the rest one frame apart, then lets go.</summary>
    private static void Drag(params Vector2[] points)
    {
        // The press lands on the first point. Each later point is a move followed by one 30 fps
        // step, so the gesture carries real time between moves. The release follows the last move
        // with no extra step.
        PointerEventData data = PointerInput.Down(points[0]);
        foreach (Vector2 p in points.Skip(1))
        {
            PointerInput.Move(data, p);
            EngineLoop.Step(1f / 30f);
        }
        PointerInput.Up(data);
    }

    /// <summary>A finger turning around target's screen point by degrees (counter-clockwise if positive) in 30 degree steps.</summary>
    private static Vector2[] Turn(Component target, float degrees)
    {
        // The path has |degrees|/30 points, truncated, plus one, on a 30 px circle around the
        // target. For example, 1830 gives 61 + 1 = 62 points covering 1830°, and -960 gives 33
        // points covering 960° clockwise. An angle that is not a multiple of 30 stops at the last
        // whole step.
        Vector2 c = SceneKit.ScreenPoint(target);
        return Enumerable.Range(0, (int)Mathf.Abs(degrees / 30f) + 1).Select(i =>
        {
            // The sign of degrees sets the direction. Screen y points up, so a positive angle runs
            // counter-clockwise.
            float a = Mathf.Sign(degrees) * i * 30f * Mathf.Deg2Rad;
            return c + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * 30f;
        }).ToArray();
    }

    /// <summary>A finger swiping from target's screen point by the given pixels.</summary>
    private static Vector2[] Swipe(GameObject target, Vector2 by)
    {
        Vector2 p = SceneKit.ScreenPoint(target.transform);
        // Start, halfway and end give Drag two moves, each followed by one frame.
        return new[] { p, p + by * 0.5f, p + by };
    }

    private static void Hold(GameObject target, float seconds)
    {
        // The pointer stays down with no movement for the given seconds of engine time, then is
        // released.
        PointerEventData press = PointerInput.Down(SceneKit.ScreenPoint(target.transform));
        EngineLoop.Run(seconds);
        PointerInput.Up(press);
    }

    /// <summary>Five pulls, each lighting its count; the last sends the camera to the valve.</summary>
    private void PullTheLeverFiveTimes()
    {
        for (int i = 0; i < 5; i++)
        {
            // Each count light must be off before its pull and on straight after it, so
            // PressCountEffect needs at least five entries.
            Assert.False(_cool.PressCountEffect[i].gameObject.activeSelf);
            Drag(Swipe(_cool.PressControl, new Vector2(0f, -50f)));
            Assert.True(_cool.PressCountEffect[i].gameObject.activeSelf);
            // The 1.2 s gap lets each pull finish. The extra 0.5 s after the fifth gives the
            // camera time to reach the valve, which the callers assert.
            EngineLoop.Run(1.2f);
        }
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void FiltrationStirsPoursFiltersAndStartsTheNextStation()
    {
        StartAt(Machine.过滤机, Machine.制冷机);
        Material liquid = _pot.LiquidRenderer.material;
        // The target colour is read before stirring because the test expects _Color1 to have been
        // brought to it once the stir completes.
        Color target = liquid.GetColor("_Color5");
        Transform water = _pot.StirWaterPlane.transform;
        // The water plane's resting height; a finished stir must leave it more than 0.01 lower.
        float rest = water.localPosition.y;
        Assert.True(_filtration.TipStirObject.activeSelf);

        // 1830° counter-clockwise is 62 points at 1/30 s, about two seconds of dragging, and must
        // finish the stir in one go.
        Drag(Turn(_pot.StirObject, 1830f));
        Assert.True(water.localPosition.y < rest - 0.01f);
        Assert.Equal(target, liquid.GetColor("_Color1"));
        Assert.True(Sent(DataCollection.DataCollectionConfig.完成手动搅拌));
        Assert.False(_pot.StirObject.gameObject.activeSelf);

        EngineLoop.Run(3.2f);
        Assert.Equal(_filtration.PotParent, _pot.transform.parent);
        Assert.True(_filtration.DragControlObject.activeSelf);
        Drag(Swipe(_filtration.DragControlObject, new Vector2(0f, 80f)));
        Assert.False(_filtration.DragControlObject.activeSelf);
        // After the upward swipe and 3.7 s, the pot's liquid must read -0.23 to three places and
        // the pot must have left PotParent.
        EngineLoop.Run(3.7f);
        Assert.Equal(-0.23f, liquid.GetFloat("_high"), 3);
        Assert.NotEqual(_filtration.PotParent, _pot.transform.parent);

        // A continuous 3.1 s hold must light every indicator and bring Water1 to 0.1.
        Hold(_filtration.ButtonObject, 3.1f);
        Assert.All(_filtration.IndicatorLight, l => Assert.True(l.gameObject.activeSelf));
        Assert.Equal(0.1f, _filtration.Water.Water1.material.GetFloat("_high"), 3);
        Assert.True(Sent(DataCollection.DataCollectionConfig.完成过滤));

        // The wait covers the remaining filtration steps; afterwards the last water must flow at
        // 0.5 and the cool station must have started.
        EngineLoop.Run(7.5f + 3.1f);
        Assert.Equal(0.5f, _filtration.Water.OtherWaters.Last().material.GetFloat("_flow"), 3);
        Assert.True(MainScene.MachineStarted(_cool));
    }

    [Fact]
    public void AShortStirAndAShortHoldDoNotFinish()
    {
        StartAt(Machine.过滤机, Machine.制冷机);
        // 900° falls short: the stir object stays, no event is sent, and after 1.1 s the hint
        // shows again. The later steps rely on the following -960° turn letting the stage move on.
        Drag(Turn(_pot.StirObject, 900f));
        Assert.True(_pot.StirObject.gameObject.activeSelf);
        Assert.False(Sent(DataCollection.DataCollectionConfig.完成手动搅拌));
        EngineLoop.Run(1.1f);
        Assert.True(_filtration.TipStirObject.activeSelf);

        Drag(Turn(_pot.StirObject, -960f));
        EngineLoop.Run(3.2f);
        Drag(Swipe(_filtration.DragControlObject, new Vector2(0f, 80f)));
        EngineLoop.Run(3.7f);
        // A 1.5 s hold stops partway: light 1 is on, light 3 is off and the level sits near 0.05
        // of the full 0.1. Another 1.6 s hold then finishes, so held time adds up: 1.5 + 1.6 = 3.1
        // s, the same as the single full hold.
        Hold(_filtration.ButtonObject, 1.5f);
        EngineLoop.Run(2f);
        Assert.True(_filtration.IndicatorLight[1].gameObject.activeSelf);
        Assert.False(_filtration.IndicatorLight[3].gameObject.activeSelf);
        Assert.False(Sent(DataCollection.DataCollectionConfig.完成过滤));
        float level = _filtration.Water.Water1.material.GetFloat("_high");
        Assert.InRange(level, 0.04f, 0.06f);

        Hold(_filtration.ButtonObject, 1.6f);
        Assert.True(Sent(DataCollection.DataCollectionConfig.完成过滤));
    }

    [Fact]
    public void CoolAndPressFrostsPressesFiveTimesAndOpensTheValve()
    {
        StartAt(Machine.制冷机);
        Animator frost = _cool.FrostAnimator;
        // -1470° clockwise is 50 points and must play the frost animation to its end.
        Drag(Turn(_cool.RotateObject, -1470f));
        Assert.True(frost.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
        Assert.True(Sent(DataCollection.DataCollectionConfig.完成冷却));

        EngineLoop.Run(1.1f);
        PullTheLeverFiveTimes();
        Assert.True(Sent(DataCollection.DataCollectionConfig.完成打气));
        Assert.True(Vector3.Distance(Camera.main.transform.localPosition, _cool.CameraPoints[1].transform.localPosition) < 0.01f);

        // A left swipe of 80 px on the valve sends the event, and after 2.6 s the pipe flow must
        // read 0.6.
        Drag(Swipe(_cool.ValveObject, new Vector2(-80f, 0f)));
        Assert.True(Sent(DataCollection.DataCollectionConfig.完成管道疏通));
        EngineLoop.Run(2.6f);
        Assert.Equal(0.6f, _cool.WaterMaterial.GetFloat("_flow"), 3);
    }

    [Fact]
    public void AShortTurnAndASwipeRightOnTheValveDoNothing()
    {
        StartAt(Machine.制冷机);
        // The test expects the clockwise turns to add up, 720 + 750 = 1470°, matching the single
        // turn above. The 720° counter-clockwise turn must not take anything away from that total.
        Drag(Turn(_cool.RotateObject, 720f));
        Drag(Turn(_cool.RotateObject, -720f));
        Assert.True(_cool.RotateObject.CanRotate);
        Assert.False(Sent(DataCollection.DataCollectionConfig.完成冷却));
        Drag(Turn(_cool.RotateObject, -750f));
        EngineLoop.Run(1.1f);
        PullTheLeverFiveTimes();
        // A right swipe on the valve sends no event and leaves the flow at -0.5.
        Drag(Swipe(_cool.ValveObject, new Vector2(80f, 0f)));
        EngineLoop.Run(2.6f);
        Assert.False(Sent(DataCollection.DataCollectionConfig.完成管道疏通));
        Assert.Equal(-0.5f, _cool.WaterMaterial.GetFloat("_flow"), 3);
    }

    [Fact]
    public void TheLastStationDoneStartsTheSqueezeStage()
    {
        StartAt(Machine.制冷机);
        SodaMainManager juice = Singleton<SodaMainManager>.Instance;
        Camera factoryCamera = Camera.main;

        // The cool station is the only one in the order, so moving on passes the last station. The
        // squeeze stage must start, keep the factory camera as MainCamera, deactivate that camera
        // and leave JuiceCamera as Camera.main.
        _game.MoveToNextMachine();
        Assert.True(juice.SodaSqueezeStage.gameObject.activeSelf);
        Assert.Equal(factoryCamera, juice.MainCamera);
        Assert.False(factoryCamera.gameObject.activeSelf);
        Assert.Equal(juice.SkinCameraControl.JuiceCamera, Camera.main);
    }
}
