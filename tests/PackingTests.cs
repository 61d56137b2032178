/*
 * Tests the packing stage of the main scene by driving simulated pointer drags and screw gestures
 * through EngineLoop, and checking where bottles, caps and labels end up. The constructor builds
 * the whole scene once per test and leaves six filled bottles at the bottle node. The tests then
 * go in stage order: caps are screwed on, then the tag and the upper tag are stuck on, then the
 * bottles are dragged into the crate, and finally the cart runs to checkout. The static analytics
 * record and CommonData.SodaData are cleared on construction, so assertions on them only see the
 * current test.
 */
using System.Linq;
using Host;
using Soda;
using Talmenix.Product;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PackingTests
{
    private const float Frame = 1f / 30f;
    private readonly SodaMainManager _main;
    private readonly SolaSubManager _panel;
    private readonly SodaProductObject[] _bottles = new SodaProductObject[6];

    /// <summary>
    /// The main scene as the pour stage leaves it: the juice camera in charge, the filler shown and
    /// six filled bottles under the bottle node.
    /// </summary>
    public PackingTests()
    {
        // Engine time, saved prefs, analytics and the shared soda list are static, so they are
        // reset here or one test's leftovers would leak into the next.
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        Analytics.Recorded.Clear();
        CommonData.SodaData.Clear();
        GameObject root = new GameObject("汽水主场景");
        root.SetActive(false);
        SceneKit.EventSystem().transform.SetParent(root.transform, false);
        SceneKit.Add<SoundPlayManager>("SoundPlayManager", root.transform);
        MainScene.BuildCoinBar().transform.SetParent(root.transform, false);
        SodaFactoryGameManager game = FactoryScene.Build(root.transform);
        _main = JuiceLineScene.Build(root.transform);
        // The packing pieces are added only when the juice line built no MixStageManager.
        if (_main.MixStageManager == null) PackingScene.Build(root.transform, _main);
        CheckoutScene.Build(root.transform, game);
        root.SetActive(true);
        _panel = JuiceLineScene.SidePanel;
        EngineLoop.Run(0.5f);

        _main.MainCamera = Camera.main;
        _main.SkinCameraControl.DoMoveToSqueezeCamera(_main.SkinCameraControl.SqueezeBeginCamera.GetComponent<Camera>());
        JuiceLineScene.Beverage.gameObject.SetActive(true);
        for (int i = 0; i < 6; i++)
        {
            // Each clone is made from the bottle prefab with the same index and is parented under
            // ParentNode, where the label stage looks for bottles.
            _bottles[i] = Utility.InstantiateGO(_main.SodaManage.SodaBottles[i].gameObject, _main.SodaManage.ParentNode.transform).GetComponent<SodaProductObject>();
            _bottles[i].FillingSoda(Color.red);
        }
        EngineLoop.Run(1.2f);
    }

    private static void Until(System.Func<bool> done, float seconds = 10f)
    {
        // RunUntil reports false if done never turns true within seconds of engine time, which
        // fails the test instead of hanging it.
        Assert.True(Program.RunUntil(done, seconds));
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // Positions count as equal within 0.01 world units, and the message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    /// <summary>A finger pressing at from, moving in steps to to and letting go.</summary>
    private static void Drag(Vector2 from, Vector2 to, int steps = 10)
    {
        PointerEventData pointer = PointerInput.Down(from);
        EngineLoop.Step(Frame);
        for (int i = 1; i <= steps; i++)
        {
            // Each move goes a further i/steps of the way, so with 10 steps the finger passes 10%,
            // 20% and so on, and its last move lands exactly on to.
            PointerInput.Move(pointer, Vector2.Lerp(from, to, i / (float)steps));
            EngineLoop.Step(Frame);
        }
        PointerInput.Up(pointer);
        EngineLoop.Step(Frame);
    }

    /// <summary>Drags item index of a shown panel page onto a drop zone.</summary>
    private void DropItem(GameObject page, int index, GameObject zone)
    {
        // A panel page counts as shown once it has slid left of x = 1841; the extra 1.5 s lets it
        // settle before the slot's screen point is read.
        Until(() => page.transform.position.x < 1841f);
        EngineLoop.Run(1.5f);
        // A page uses either a looping or a non-looping arrow control, and the item is the
        // index-th child of whichever content is there.
        Transform slot = (page.GetComponent<ArrowLoopControl>()?.GetContent() ?? page.GetComponent<ArrowUnLoopControl>().GetContent()).transform.GetChild(index);
        Drag(SceneKit.ScreenPoint(slot), SceneKit.ScreenPoint(zone.transform));
    }

    /// <summary>Turns the cap on the bottle at the work spot clockwise by degrees, then lets go.</summary>
    private void Screw(float degrees)
    {
        Vector2 centre = SceneKit.ScreenPoint(_main.SodaManage.GetBottle(false).GetComponentInChildren<SodaCapObject>());
        // The finger starts 40 px to the right of the cap centre and then circles at that radius.
        PointerEventData pointer = PointerInput.Down(centre + new Vector2(40f, 0f));
        EngineLoop.Step(Frame);
        // Each step turns at most 20 degrees, so 1100 degrees takes 55 steps and 540 takes 27.
        int steps = Mathf.CeilToInt(degrees / 20f);
        for (int i = 1; i <= steps; i++)
        {
            // The angle is negative, so it grows clockwise on a screen whose y axis points up.
            float angle = -degrees * i / steps * Mathf.Deg2Rad;
            PointerInput.Move(pointer, centre + 40f * new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
            EngineLoop.Step(Frame);
        }
        PointerInput.Up(pointer);
        EngineLoop.Step(Frame);
    }

    private void StartLabelStage()
    {
        _main.StartCoroutine(_main.OnPutTagOnBottleStage());
        Until(() => PackingScene.PutHatZone.activeSelf);
    }

    [Fact]
    public void EachBottleGetsCapLabelAndStickerThenPackingStarts()
    {
        StartLabelStage();
        for (int i = 0; i < 6; i++)
        {
            SodaProductObject bottle = _bottles[i];
            // The items alternate, 1 for even bottles and 0 for odd ones.
            int item = 1 - i % 2;
            Until(() => PackingScene.PutHatZone.activeSelf);
            // Bottles come to the work spot one by one, in the order they were cloned.
            Near(PackingScene.WorkSpot.position, bottle.transform.position);
            DropItem(_panel.HatControl.gameObject, item, PackingScene.PutHatZone);
            Assert.False(PackingScene.PutHatZone.activeSelf);
            Assert.Equal(bottle.transform, bottle.GetComponentInChildren<SodaCapObject>().transform.parent);
            Screw(1100f);
            Until(() => PackingScene.StickTagZone.activeSelf);
            DropItem(_panel.BottomTagControl.gameObject, item, PackingScene.StickTagZone);
            EngineLoop.Run(0.2f);
            // A 150 px swipe to the right across the bottle is what sets TurnRight.
            Drag(SceneKit.ScreenPoint(bottle), SceneKit.ScreenPoint(bottle) + new Vector2(150f, 0f));
            Assert.True(bottle.GetComponent<PutOnTag>().TurnRight);
            Until(() => _main.CurrentSodaStage == SodaStage.上商标阶段);
            DropItem(_panel.UpponTagControl.gameObject, item, PackingScene.StickUpperTagZone);
        }
        for (int i = 0; i < 6; i++)
        {
            int item = 1 - i % 2;
            Assert.Equal((SodaBottleHatType)item, _bottles[i].SodaData.BottleCap);
            Assert.Equal((SodaBottleBrandTag)item, _bottles[i].SodaData.SodaBottleBrandTag);
            Assert.Equal((SodaBottleUpponTag)item, _bottles[i].SodaData.SodaBottleUpperTag);
        }
        Until(() => _main.SodaPackBoxManager.gameObject.activeSelf);
        Assert.Contains(Analytics.Recorded, r => r.Name == DataCollection.DataCollectionConfig.完成包装.GetEnumDescription());
        EngineLoop.Run(0.2f);
        // The crate's drag list must hold the same bottles in cloning order.
        Assert.Equal(_bottles, _main.SodaPackBoxManager.DragBottles.Select(d => d.GetComponent<SodaProductObject>()));
    }

    [Fact]
    public void ShortScrewDoesNotCapButReleasingPastNinetyPercentDoes()
    {
        StartLabelStage();
        DropItem(_panel.HatControl.gameObject, 0, PackingScene.PutHatZone);
        // 540 degrees is short of a full cap, so the stage must stay where it is.
        Screw(540f);
        EngineLoop.Run(1f);
        Assert.False(PackingScene.StickTagZone.activeSelf);
        Assert.Equal(SodaStage.压盖阶段, _main.CurrentSodaStage);
        // This brings the total turn to 990 degrees, after which the tag zone must appear within 2
        // s and the cap must rest at 180 degrees about y.
        Screw(450f);
        Until(() => PackingScene.StickTagZone.activeSelf, 2f);
        Assert.Equal(180f, _bottles[0].GetComponentInChildren<SodaCapObject>().transform.localEulerAngles.y, 1);
    }

    private void StartPacking()
    {
        _main.OnPutTagToDragBottleToBasket();
        EngineLoop.Run(1f);
    }

    private Vector2 FirstPlace()
    {
        // Every drag starts at place 0, so the tests depend on the next bottle moving up into that
        // place after each drop.
        return SceneKit.ScreenPoint(_main.SodaPackBoxManager.BottlePosition[0]);
    }

    [Fact]
    public void SixBottlesIntoTheCrateThenQiqiPushesTheCartToTheCheckout()
    {
        StartPacking();
        for (int i = 0; i < 6; i++)
        {
            Drag(FirstPlace(), SceneKit.ScreenPoint(PackingScene.Crate.transform));
            EngineLoop.Run(0.5f);
            Assert.Equal(_main.SodaPackBoxManager.Position[i].transform, _bottles[i].transform.parent);
            Near(_main.SodaPackBoxManager.Position[i].transform.position, _bottles[i].transform.position);
            // The bottle's own data object is added to the shared list, in drop order.
            Assert.Same(_bottles[i].SodaData, CommonData.SodaData[i]);
        }
        Assert.Contains(Analytics.Recorded, r => r.Name == DataCollection.DataCollectionConfig.完成放入冰柜.GetEnumDescription());
        Assert.Same(_main.MainCamera, Camera.main);
        Assert.False(_main.SkinCameraControl.JuiceCamera.gameObject.activeSelf);

        SodaFactoryGameManager game = Singleton<SodaFactoryGameManager>.Instance;
        // Qiqi must walk the cart to the last path point and hide within 6 s, and the checkout box
        // must then appear within 3 s.
        Until(() => !game.SellQiqi.gameObject.activeSelf, 6f);
        Near(game.SellQiqi.PathPoints.Last().position, game.SellQiqi.transform.position);
        Until(() => game.SellManager.SodaBox.gameObject.activeSelf, 3f);
    }

    [Fact]
    public void BottleDroppedOutsideTheCrateGoesBack()
    {
        StartPacking();
        Vector3 place = _main.SodaPackBoxManager.BottlePosition[0].position;
        // Dropping 250 px above the start is outside the crate, so the bottle must leave its
        // place, come back within 1 s and add nothing to the shared list.
        Drag(FirstPlace(), FirstPlace() + new Vector2(0f, 250f));
        Assert.NotEqual(place, _bottles[0].transform.position);
        EngineLoop.Run(1f);
        Near(place, _bottles[0].transform.position);
        Assert.Empty(CommonData.SodaData);
        Drag(FirstPlace(), SceneKit.ScreenPoint(PackingScene.Crate.transform));
        EngineLoop.Run(0.5f);
        Assert.Single(CommonData.SodaData);
    }
}
