/*
 * Covers the factory's run from the welcome through the sugar-water, stir and water-wheel
 * stations, up to the start of filtration. The constructor builds the scene under an inactive root
 * and clears the event log and voice clips. StartAt<T> optionally overrides the station order,
 * activates the root and runs until station T starts. Drag moves an item's screen point onto a
 * target in five interpolated steps, one frame apart. Events are checked by their raw names, and
 * pot fill by the liquid material's _high.
 */
using System;
using System.Linq;
using Host;
using Soda;
using Talmenix.Product;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FactoryTests
{
    private readonly GameObject _root;
    private readonly SodaFactoryGameManager _game;
    private readonly SodaFactoryPotController _pot;

    public FactoryTests()
    {
        // Each test instance starts from a reset loop and empty logs, since xUnit builds the class
        // anew per test.
        EngineLoop.Reset();
        Analytics.Recorded.Clear();
        AudioMaster.Clips.Clear();
        _root = new GameObject("汽水主场景");
        _root.SetActive(false);
        SceneKit.EventSystem().transform.SetParent(_root.transform, false);
        SceneKit.Add<SoundPlayManager>("SoundPlayManager", _root.transform);
        _game = FactoryScene.Build(_root.transform);
        _pot = FactoryScene.Pot;
    }

    private T Station<T>() where T : SodaMachineBase
    {
        // Returns the first station of type T in MachineManager.Machines; First throws if there is
        // none.
        return _game.MachineManager.Machines.OfType<T>().First();
    }

    /// <summary>Starts the factory with the given stations first and runs until the first has started.</summary>
    private T StartAt<T>(params Machine[] order) where T : SodaMachineBase
    {
        // With no arguments the scene's own MachineOrder is kept; the tests that pass none expect
        // it to start with the sugar-water station.
        if (order.Length > 0) _game.MachineOrder = order;
        _root.SetActive(true);
        // The assert fails if station T has not started within 10 s of activation. The station is
        // looked up again to return it.
        Assert.True(Program.RunUntil(() => MainScene.MachineStarted(Station<T>()), 10f));
        return Station<T>();
    }

    private static void Drag(Component item, Component target)
    {
        Drag(item, SceneKit.ScreenPoint(target));
    }

    private static void Drag(Component item, Vector2 to)
    {
        // The five moves lerp from pressPosition to the target at 20%, 40% and so on up to 100%.
        // Each move follows one frame, and one more frame after release gives the drop time to be
        // handled.
        PointerEventData data = PointerInput.Down(SceneKit.ScreenPoint(item));
        for (int i = 1; i <= 5; i++)
        {
            EngineLoop.Step(Program.Frame);
            PointerInput.Move(data, Vector2.Lerp(data.pressPosition, to, i / 5f));
        }
        PointerInput.Up(data);
        EngineLoop.Step(Program.Frame);
    }

    private static void Hold(Component target, float seconds)
    {
        // A stationary press held for the given seconds of engine time.
        PointerEventData data = PointerInput.Down(SceneKit.ScreenPoint(target));
        EngineLoop.Run(seconds);
        PointerInput.Up(data);
    }

    private static bool Sent(string eventName)
    {
        return Analytics.Recorded.Any(r => r.Name == eventName);
    }

    private float Level()
    {
        return _pot.LiquidRenderer.material.GetFloat("_high");
    }

    private static bool Near(Vector3 a, Vector3 b)
    {
        // Positions count as equal within 0.01 units.
        return Vector3.Distance(a, b) < 0.01f;
    }

    [Fact]
    public void QiqiWelcomesThenThePotTravelsToTheFirstStationWhichStarts()
    {
        // The welcome voice gets a 2 s silent clip. At 1 s the character is shown with "Welcom"
        // set, and at 2.2 s it is cleared but the first station has not started yet.
        AudioMaster.Clips["am://Voice/" + SodaGuideSounds.嗨我是奇奇欢迎来到汽水工厂.GetEnumDescription()] = SceneKit.SilentClip("welcome", 2f);
        SodaFactorySugerWaterMachine suger = Station<SodaFactorySugerWaterMachine>();
        _root.SetActive(true);
        EngineLoop.Run(1f);
        Assert.True(_game.WelcomeCharacter.gameObject.activeSelf);
        Assert.True(_game.WelcomeCharacter.GetBool("Welcom"));
        // During the welcome the pot waits at (-3, 0, 0) before travelling.
        Assert.True(Near(_pot.transform.position, new Vector3(-3f, 0f, 0f)));

        EngineLoop.Run(1.2f);
        Assert.False(_game.WelcomeCharacter.GetBool("Welcom"));
        Assert.False(MainScene.MachineStarted(suger));
        Assert.True(Program.RunUntil(() => MainScene.MachineStarted(suger), 3f));
        Assert.Equal(suger.PotParent, _pot.transform.parent);
        Assert.False(_game.WelcomeCharacter.gameObject.activeSelf);
        // The start event for the first station is only found after one more 0.1 s.
        EngineLoop.Run(0.1f);
        Assert.True(Sent("bbgzsd004"));
    }

    [Fact]
    public void EachMoveToNextMachineStartsTheNextStationInOrderWithThePotThere()
    {
        StartAt<SodaFactorySugerWaterMachine>();
        // The loop starts at 1 because StartAt already started MachineOrder[0].
        for (int i = 1; i < _game.MachineOrder.Length; i++)
        {
            // ResetParent comes first so each move starts from a reset pot, not from whatever the
            // previous unfinished station left.
            _pot.ResetParent();
            _game.MoveToNextMachine();
            SodaMachineBase next = Array.Find(_game.MachineManager.Machines, m => m.MachineType == _game.MachineOrder[i]);
            // The pot's trip takes longer than 1.9 s but no more than 3.4 s: still not started at
            // 1.9 s, started within 1.5 s more, with the pot at that station's stop point.
            EngineLoop.Run(1.9f);
            Assert.False(MainScene.MachineStarted(next));
            Assert.True(Program.RunUntil(() => MainScene.MachineStarted(next), 1.5f), next.MachineType.ToString());
            Assert.True(Near(_pot.transform.position, FactoryStations.PotStop(next).position), next.MachineType.ToString());
            // The stir station also turns the pot to a yaw of 90°. DeltaAngle handles wrap-around,
            // so for example 449.8 and 89.8 both pass.
            if (next.MachineType == Machine.搅拌机) Assert.True(Mathf.Abs(Mathf.DeltaAngle(_pot.transform.eulerAngles.y, 90f)) < 0.5f);
        }
    }

    [Fact]
    public void SugerMachineBoilsFiveCubesThenPutsThePotDownAndStartsTheStirMachine()
    {
        SodaFactorySugerWaterMachine suger = StartAt<SodaFactorySugerWaterMachine>();
        EngineLoop.Run(2f);
        Assert.True(suger.DragSugerParent.activeSelf);
        // Each of the five cubes dropped on the pot adds one child under IngredientsParent and the
        // drag area hides after the last.
        foreach (SodaFactorySugerWaterSuger cube in suger.Sugers) Drag(cube, _pot);
        Assert.Equal(5, _pot.IngredientsParent.childCount);
        Assert.False(suger.DragSugerParent.activeSelf);

        EngineLoop.Run(1.5f);
        // A 3.2 s hold brings the level to 0.09. The done event arrives only about 1.6 s later,
        // then the pot returns to the root and the stir station starts.
        Hold(suger.StartButton.transform, 3.2f);
        Assert.Equal(0.09f, Level(), 3);
        Assert.False(Sent("bbgzsd005"));
        EngineLoop.Run(1.6f);
        Assert.True(Sent("bbgzsd005"));
        Assert.True(Program.RunUntil(() => _pot.transform.parent == _root.transform, 3f));
        Assert.True(Program.RunUntil(() => MainScene.MachineStarted(Station<SodaFactoryStirMachine>()), 5f));
    }

    [Fact]
    public void FiveShortPressesFinishTheBoilWhereFourDoNot()
    {
        SodaFactorySugerWaterMachine suger = StartAt<SodaFactorySugerWaterMachine>();
        EngineLoop.Run(2f);
        foreach (SodaFactorySugerWaterSuger cube in suger.Sugers) Drag(cube, _pot);
        EngineLoop.Run(1.5f);
        // Four 0.2 s presses, 0.5 s apart, leave the level under 0.09 × 0.4 = 0.036 even after 5
        // s. A fifth press completes the boil within 4 s, so it is the number of presses that
        // finishes it, not their length.
        for (int i = 0; i < 4; i++)
        {
            Hold(suger.StartButton.transform, 0.2f);
            EngineLoop.Run(0.5f);
        }
        EngineLoop.Run(5f);
        Assert.True(Level() < 0.09f * 0.4f);
        Assert.False(Sent("bbgzsd005"));

        Hold(suger.StartButton.transform, 0.2f);
        EngineLoop.Run(4f);
        Assert.Equal(0.09f, Level(), 3);
        Assert.True(Sent("bbgzsd005"));
    }

    [Fact]
    public void ACubeDroppedOffThePotReturnsAndReinitShowsEveryCube()
    {
        SodaFactorySugerWaterMachine suger = StartAt<SodaFactorySugerWaterMachine>();
        EngineLoop.Run(2f);
        SodaFactorySugerWaterSuger cube = suger.Sugers[2];
        Vector3 home = cube.transform.localPosition;
        // A drop at (100, 900) misses the pot: after 0.6 s the cube is back at its home position,
        // still visible with its shadow, and nothing is added.
        Drag(cube, new Vector2(100f, 900f));
        EngineLoop.Run(0.6f);
        Assert.True(cube.gameObject.activeSelf);
        Assert.True(cube.ShadowObject.activeSelf);
        Assert.True(Near(cube.transform.localPosition, home));
        Assert.Equal(0, _pot.IngredientsParent.childCount);

        Drag(suger.Sugers[3], _pot);
        Drag(suger.Sugers[4], _pot);
        // A cube dropped into the pot is hidden; InitMachine shows every cube again.
        Assert.False(suger.Sugers[4].gameObject.activeSelf);
        suger.InitMachine();
        Assert.All(suger.Sugers, s => Assert.True(s.gameObject.activeSelf));
    }

    [Fact]
    public void StirMachineTakesThreeSeasoningsStirsAndStartsTheWaterWheel()
    {
        // The order is overridden so the stir station comes first and the water wheel follows it.
        SodaFactoryStirMachine stir = StartAt<SodaFactoryStirMachine>(Machine.搅拌机, Machine.水车);
        EngineLoop.Run(1.2f);
        Drag(stir.Essence, _pot);
        Assert.True(_pot.AddItemEffect.gameObject.activeSelf);
        Drag(stir.Lemon, _pot);
        Assert.False(stir.Lemon.gameObject.activeSelf);
        // Only the third seasoning, whichever comes last, sends the event.
        Assert.False(Sent("bbgzsd006"));
        Drag(stir.Sweetener, _pot);
        Assert.True(Sent("bbgzsd006"));

        EngineLoop.Run(1.2f);
        // The press is held by hand so the effects can be checked while it is down. The event must
        // arrive between 2.9 and 3.1 s into the hold.
        PointerEventData hold = PointerInput.Down(SceneKit.ScreenPoint(stir.StartButton.transform));
        Assert.True(_pot.StirMachineEffect.gameObject.activeSelf);
        Assert.True(_pot.EssenceEffect.gameObject.activeSelf);
        EngineLoop.Run(2.9f);
        Assert.False(Sent("bbgzsd007"));
        EngineLoop.Run(0.2f);
        Assert.True(Sent("bbgzsd007"));
        PointerInput.Up(hold);
        Assert.True(Program.RunUntil(() => MainScene.MachineStarted(Station<SodaFactoryWaterWheelMachine>()), 6f));
        Assert.False(_pot.StirMachineEffect.gameObject.activeSelf);
        Assert.False(_pot.EssenceEffect.gameObject.activeSelf);
    }

    [Fact]
    public void LettingTheStirButtonGoEarlyStopsTheStirAndTheHeldTimeCountsOnTheNextPress()
    {
        SodaFactoryStirMachine stir = StartAt<SodaFactoryStirMachine>(Machine.搅拌机, Machine.水车);
        EngineLoop.Run(1.2f);
        foreach (Component item in new Component[] { stir.Essence, stir.Lemon, stir.Sweetener }) Drag(item, _pot);
        EngineLoop.Run(1.2f);
        // Released after 2 s, the machine animator returns to "准备搅拌器" and nothing finishes even
        // after 5 s. A further 1.1 s hold then completes it: 2 + 1.1 = 3.1 s, so held time carries
        // over between presses.
        Hold(stir.StartButton.transform, 2f);
        Assert.True(stir.MachineAnimator.MachineAnimator.GetCurrentAnimatorStateInfo(0).IsName("准备搅拌器"));
        EngineLoop.Run(5f);
        Assert.False(_pot.StirMachineEffect.gameObject.activeSelf);
        Assert.False(Sent("bbgzsd007"));
        Assert.False(MainScene.MachineStarted(Station<SodaFactoryWaterWheelMachine>()));

        Hold(stir.StartButton.transform, 1.1f);
        Assert.True(Sent("bbgzsd007"));
    }

    [Fact]
    public void FiveHeldScoopsFillThePotTurnTheWheelAndStartTheFiltration()
    {
        SodaFactoryWaterWheelMachine wheel = StartAt<SodaFactoryWaterWheelMachine>(Machine.水车, Machine.过滤机);
        EngineLoop.Run(1.2f);
        // The wheel turns 45° per poured scoop, so before scoop i its z angle is 45·i. Five 2.2 s
        // holds fill the pot to 0.11 and start filtration.
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(45f * i, wheel.WaterWheel.transform.localEulerAngles.z, 0);
            Hold(wheel.WaterWheel.Bailers[i], 2.2f);
            EngineLoop.Run(2.5f);
        }
        Assert.Equal(0.11f, Level(), 3);
        Assert.True(Sent("bbgzsd008"));
        Assert.True(Program.RunUntil(() => MainScene.MachineStarted(Station<SodaFactoryFiltrationMachine>()), 4f));
    }

    [Fact]
    public void TwoShortPressesPourAScoopButOneDoesNotAndAPressWithinASecondIsIgnored()
    {
        SodaFactoryWaterWheelMachine wheel = StartAt<SodaFactoryWaterWheelMachine>(Machine.水车, Machine.过滤机);
        SodaFactoryWaterWheelSkeet first = wheel.WaterWheel.Bailers[0];
        EngineLoop.Run(1.2f);
        // The second press starts 0.5 s after the first release and is ignored. The wheel stays at
        // 0° and the first bailer stays in "伸出".
        Hold(first, 0.5f);
        EngineLoop.Run(0.5f);
        Hold(first, 0.3f);
        EngineLoop.Run(3f);
        Assert.Equal(0f, wheel.WaterWheel.transform.localEulerAngles.z, 0);
        Assert.True(first.MachineAnimator.GetCurrentAnimatorStateInfo(0).IsName("伸出"));

        // A press after the 3 s wait counts as the second one and turns the wheel to 45°.
        Hold(first, 0.5f);
        EngineLoop.Run(3f);
        Assert.Equal(45f, wheel.WaterWheel.transform.localEulerAngles.z, 0);
    }
}
