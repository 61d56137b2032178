/*
 * Exercises the juice line after the factory: fruit picking with coin prices, squeezing, can
 * assembly and bottle filling. The constructor wipes saved prefs, soda data, events, clips and
 * bottle types, builds the scene with a coin bar, activates it and steps one frame. At(name)
 * projects a named collider through Camera.main; Item finds a slot on the side panel's shown page
 * by its SolaUIBottleSelected. Drag presses, nudges 30 px left, moves to the target and releases.
 * AfterSqueeze seeds what the squeeze stage would leave, so the pour tests can skip it.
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
using static Soda.DataCollection;

public class JuiceLineTests
{
    /// <summary>
    /// These are the expected juice colours for a round of 橙子 and a round of 辣椒. A mixed round is
    /// expected to average them: (Orange + Pepper) / 2 = (0.925, 0.325, 0.025, 1).
    /// </summary>
    private static readonly Color Orange = new Color(1f, 0.55f, 0f, 1f);
    private static readonly Color Pepper = new Color(0.85f, 0.1f, 0.05f, 1f);
    private readonly SodaMainManager _main;

    public JuiceLineTests()
    {
        EngineLoop.Reset();
        // Coins and purchases are kept in storage, so both stores are wiped to keep one test's
        // balance and unlocks out of the next.
        PlayerPrefs.DeleteAll();
        SodaDataTool.DeleteAll();
        Analytics.Recorded.Clear();
        AudioMaster.Clips.Clear();
        SodaCommonData.SodaBottleTypeList.Clear();
        GameObject root = new GameObject("汽水主场景");
        root.SetActive(false);
        SceneKit.EventSystem().transform.SetParent(root.transform, false);
        SceneKit.Add<SoundPlayManager>("SoundPlayManager", root.transform);
        // The coin bar is part of the scene so the coin text can be checked after a purchase.
        MainScene.BuildCoinBar().transform.SetParent(root.transform, false);
        _main = JuiceLineScene.Build(root.transform);
        root.SetActive(true);
        // One frame after activation lets the scene's components initialise before a test drives
        // them.
        EngineLoop.Step(Program.Frame);
    }

    [Fact]
    public void ThreeSqueezedRoundsGiveTheCansTheirJuiceColours()
    {
        PlayerStorageData.Coin = 10;
        StartSqueeze();
        SodaFruitType[][] rounds = { new[] { SodaFruitType.橙子, SodaFruitType.橙子 }, new[] { SodaFruitType.橙子, SodaFruitType.辣椒 }, new[] { SodaFruitType.辣椒, SodaFruitType.辣椒 } };
        foreach (SodaFruitType[] round in rounds)
        {
            // Each round waits until the panel is showing and an EventSystem exists, since pointer
            // input needs EventSystem.current.
            Assert.True(Program.RunUntil(() => JuiceLineScene.SidePanel.SliderControl.IsShow && EventSystem.current != null, 12f));
            EngineLoop.Run(0.5f);
            foreach (SodaFruitType fruit in round) Drag(Item(fruit), At("FruitMix"));
            EngineLoop.Run(0.5f);
            // After the round's fruits are in, a tap at a fixed screen point precedes three press
            // swipes. Each swipe goes 40 px down in two moves and waits for SqueezeControl to be
            // enabled again.
            PointerInput.Tap(new Vector2(960f, 150f));
            for (int swipe = 0; swipe < 3; swipe++)
            {
                Assert.True(Program.RunUntil(() => _main.SodaSqueezeStage.SqueezeControl.enabled && EventSystem.current != null, 5f));
                Vector2 press = At("Press");
                PointerEventData p = PointerInput.Down(press);
                PointerInput.Move(p, press + new Vector2(0f, -15f));
                PointerInput.Move(p, press + new Vector2(0f, -40f));
                PointerInput.Up(p);
                EngineLoop.Run(0.1f);
            }
        }
        Assert.True(Program.RunUntil(() => _main.BeveraManage.gameObject.activeSelf, 5f));

        Color[] juice = { Orange, (Orange + Pepper) / 2f, Pepper };
        Assert.Equal(juice, _main.ColorList);
        Assert.Equal(rounds.SelectMany(r => r), _main.SodaFruitTypeList);
        // Round ends are cumulative fruit counts: three rounds of two give 2, 4, 6.
        Assert.Equal(new[] { 2, 4, 6 }, _main.SodaFruitRoundEnd);
        Assert.Equal(3, _main.SodaSqueezeStage.CarManager.Index);
        for (int i = 0; i < 3; i++)
        {
            Color can = juice[i];
            // Each can shows its round's juice with alpha 200/255 ≈ 0.784.
            can.a = 200f / 255f;
            Assert.Equal(can, _main.InstallationBoxManage.MeshColor[i].materials[1].color);
            Material bin = _main.SodaSqueezeStage.FruitMix.MeshRender[i].materials[1];
            // The bin colour is compared with Near, allowing a summed channel difference below
            // 0.001, and each bin's level must be 0.0933.
            Assert.True(Near(juice[i], bin.color));
            Assert.Equal(0.0933f, bin.GetFloat("_high"), 3);
        }
        Assert.Contains(Analytics.Recorded, r => r.Name == DataCollectionConfig.完成水果添加.GetEnumDescription());
    }

    [Fact]
    public void OneFruitIsNamedAndOpensNeitherTheTickNorThePress()
    {
        AudioClip voice = SceneKit.SilentClip("橙子", 2f);
        // The voice key uses the fruit enum's plain name, not its description.
        AudioMaster.Clips["am://Voice/" + SodaFruitType.橙子] = voice;
        StartSqueeze();
        Drag(Item(SodaFruitType.橙子), At("FruitMix"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip == voice && s.isPlaying);
        EngineLoop.Run(3f);
        // With one fruit only, after 3 s the completion element stays hidden and the press stays
        // disabled.
        Assert.Single(_main.SodaSqueezeStage.FruitType);
        Assert.False(UnityEngine.Object.FindObjectOfType<SodaCompleteUI>().SodaCompleteUIElement.activeSelf);
        Assert.False(_main.SodaSqueezeStage.SqueezeControl.enabled);
    }

    [Fact]
    public void EachCanDraggedOntoTheDeskSendsItsCartAwayThenThePourBegins()
    {
        AfterSqueeze(new[] { Orange, Color.green, Pepper });
        _main.FruitMixToPourStage();
        InstallationBoxManager cans = _main.InstallationBoxManage;
        for (int i = 0; i < 3; i++)
        {
            // The index is copied so the lambda sees this iteration's can, not the final loop
            // value.
            int can = i;
            Assert.True(Program.RunUntil(() => cans.DragBox[can].enabled, 10f));
            EngineLoop.Run(0.1f);
            Drag(SceneKit.ScreenPoint(cans.DragBox[i]), At("碰撞体"));
        }
        Assert.True(Program.RunUntil(() => _main.CurrentSodaStage == SodaStage.灌溉阶段, 10f));

        for (int i = 0; i < 3; i++)
        {
            // Every can ends at its guide position, detached from any parent, with its cart
            // hidden.
            Assert.True(Vector3.Distance(cans.PutCansGuideManager.GuidePosition[i].position, cans.MeshColor[i].transform.position) < 0.01f);
            Assert.Null(cans.MeshColor[i].transform.parent);
            Assert.False(cans.CarAnimatorList[i].gameObject.activeSelf);
        }
        Assert.Contains(Analytics.Recorded, r => r.Name == DataCollectionConfig.完成罐子组装.GetEnumDescription());
    }

    [Fact]
    public void SixBottlesFillLayerByLayerFromTheThreeSwitchesThenTheNextStageStarts()
    {
        Color[] juice = { Orange, Color.green, Pepper };
        AfterSqueeze(juice);
        _main.FruitMixToPourStage();
        // CallBack is called directly to skip the can assembly that the previous test covers.
        EngineLoop.Run(1.1f);
        _main.InstallationBoxManage.CallBack();
        BeverageManager filler = _main.BeveraManage;
        for (int bottle = 0; bottle < 6; bottle++)
        {
            Assert.True(Program.RunUntil(() => JuiceLineScene.SidePanel.BottleControl.IsShow && EventSystem.current != null, 10f));
            EngineLoop.Run(1.2f);
            Drag(Item(i => i.bottletype == SodaBottleType.瓶子1), At("Bottle"));
            // Two bottles per switch: bottles 0–1 use Switch1, 2–3 use Switch2 and 4–5 use
            // Switch3, matching juice[i / 2] below. The switch is held until PourTime counts this
            // bottle.
            PointerEventData hold = PointerInput.Down(At("Switch" + (bottle / 2 + 1)));
            int poured = bottle + 1;
            Assert.True(Program.RunUntil(() => filler.PourTime == poured, 6f));
            PointerInput.Up(hold);
            EngineLoop.Run(1.25f);
            Assert.True(Vector3.Distance(filler.TargetPotion.position, filler.TargetObject.transform.position) < 0.01f);
        }
        Assert.True(Program.RunUntil(() => _main.CurrentSodaStage != SodaStage.灌溉阶段, 3f));

        Transform bottles = _main.SodaManage.ParentNode.transform;
        Assert.Equal(6, bottles.childCount);
        for (int i = 0; i < 6; i++)
        {
            SodaProductObject product = bottles.GetChild(i).GetComponent<SodaProductObject>();
            Material liquid = product.GetComponent<SkinnedMeshRenderer>().materials[1];
            Assert.Equal(0.18f, liquid.GetFloat("_high"), 3);
            Assert.Equal(juice[i / 2], liquid.GetColor("_Color6"));
            Assert.Equal(juice[i / 2], (Color)product.SodaData.SodaMaterial._Color1);
            // Round ends 3, 5, 8 split the eight fruits into three rounds. The first round (橙子,
            // 辣椒, 辣椒) gives {橙子, 辣椒}, the second (辣椒, 辣椒) gives {辣椒} and the third (three 橙子)
            // gives {橙子}. Each pair of bottles gets its round's distinct fruits in first-seen
            // order.
            Assert.Equal(i < 2 ? new[] { SodaFruitType.橙子, SodaFruitType.辣椒 } : i < 4 ? new[] { SodaFruitType.辣椒 } : new[] { SodaFruitType.橙子 }, product.SodaData.SodaMixFruitList);
        }
        Assert.True(JuiceLineScene.Conveyor.ConveyorMaterial.mainTextureOffset.x > 0f);
        Assert.Contains(Analytics.Recorded, r => r.Name == DataCollectionConfig.完成灌装玻璃杯.GetEnumDescription());
    }

    [Fact]
    public void APricedFruitIsChargedOnceInTheStage()
    {
        // Two drags of the priced fruit drop the balance from 10 to 7, so it is charged once. The
        // purchase record "榨汁阶段辣椒" makes the second drag free, and the price badge hides.
        PlayerStorageData.Coin = 10;
        StartSqueeze();
        Drag(Item(SodaFruitType.辣椒), At("FruitMix"));
        Drag(Item(SodaFruitType.辣椒), At("FruitMix"));
        Assert.Equal(2, _main.SodaSqueezeStage.FruitType.Count);
        Assert.Equal(7, PlayerStorageData.Coin);
        Assert.Equal("7", Singleton<SodaFactoryUIManager>.Instance.CoinNumber.text);
        Assert.True(PlayerStorageData.HasPuchaseItem("榨汁阶段辣椒"));
        Assert.False(Badge(SodaFruitType.辣椒).MoneyUIPlane.activeSelf);
    }

    [Fact]
    public void TooFewCoinsKeepTheFruitLockedAndSaySo()
    {
        // One coin is too few: the voice plays, no fruit is added, the balance stays at 1 and the
        // lock stays shown.
        PlayerStorageData.Coin = 1;
        AudioClip voice = SceneKit.SilentClip("哦啊你的金币不够哦", 2f);
        AudioMaster.Clips["am://Voice/" + SodaGuideSounds.哦啊你的金币不够哦] = voice;
        StartSqueeze();
        Drag(Item(SodaFruitType.辣椒), At("FruitMix"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip == voice && s.isPlaying);
        Assert.Empty(_main.SodaSqueezeStage.FruitType);
        Assert.Equal(1, PlayerStorageData.Coin);
        Assert.True(Badge(SodaFruitType.辣椒).LockUI.activeSelf);
    }

    [Fact]
    public void APanelItemGoesBackToWhereItRestsAfterAMissAndAfterADrop()
    {
        // The fruit's panel entry is given a rest position of (0, 12) before the stage opens, so
        // the returns checked below are to that position and not to some layout default.
        GameObject orange = Array.Find(Singleton<SolaSubManager>.Instance.SodaFruitMix, f => f.GetComponent<SolaUIBottleSelected>().fruitType == SodaFruitType.橙子);
        Vector2 rest = new Vector2(0f, 12f);
        ((RectTransform)orange.transform).anchoredPosition = rest;
        StartSqueeze();
        RectTransform item = (RectTransform)Item(SodaFruitType.橙子).GetComponentInChildren<SolaUIBottleSelected>().transform;
        // A drop at (700, 900) misses and the item springs back to rest; a drop on FruitMix adds
        // the fruit and the item also returns to rest.
        Drag(item.parent, new Vector2(700f, 900f));
        Assert.Equal(rest, item.anchoredPosition);
        Drag(item.parent, At("FruitMix"));
        Assert.Single(_main.SodaSqueezeStage.FruitType);
        Assert.Equal(rest, item.anchoredPosition);
    }

    private static bool Near(Color a, Color b)
    {
        // The absolute differences of all four channels are summed; the colours count as near when
        // the total is under 0.001.
        return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) + Mathf.Abs(a.a - b.a) < 0.001f;
    }

    /// <summary>Starts the squeeze stage and runs until the fruit panel is in (camera, cart, panel).</summary>
    private void StartSqueeze()
    {
        _main.SqueenFruitStage();
        Assert.True(Program.RunUntil(() => JuiceLineScene.SidePanel.FruitControl.IsShow, 8f));
        EngineLoop.Run(1.5f);
        Assert.NotNull(EventSystem.current);
    }

    /// <summary>What the squeeze stage leaves: the juice camera on, three juices from rounds of three, two and three fruits.</summary>
    private void AfterSqueeze(Color[] juice)
    {
        _main.SkinCameraControl.JuiceCamera.gameObject.SetActive(true);
        // Array.Copy writes into the existing ColorList, which must already hold at least three
        // entries.
        Array.Copy(juice, _main.ColorList, 3);
        _main.SodaFruitTypeList.AddRange(new[] { SodaFruitType.橙子, SodaFruitType.辣椒, SodaFruitType.辣椒, SodaFruitType.辣椒, SodaFruitType.辣椒, SodaFruitType.橙子, SodaFruitType.橙子, SodaFruitType.橙子 });
        // Cumulative ends 3, 5, 8 mean rounds of three, two and three fruits.
        _main.SodaFruitRoundEnd.AddRange(new[] { 3, 5, 8 });
    }

    /// <summary>The slot of the shown panel page holding the fruit (or bottle).</summary>
    private static Transform Item(SodaFruitType fruit)
    {
        return Item(i => i.fruitType == fruit);
    }

    private static Transform Item(Func<SolaUIBottleSelected, bool> match)
    {
        // The slot is the parent of the first matching SolaUIBottleSelected on the shown page;
        // First throws if the page has no match.
        return JuiceLineScene.SidePanel.SliderControl.GetContent().GetComponentsInChildren<SolaUIBottleSelected>().First(match).transform.parent;
    }

    private static MoneyUI Badge(SodaFruitType fruit)
    {
        // Passing true also finds the badge when it is inactive.
        return Item(fruit).GetComponentInChildren<MoneyUI>(true);
    }

    /// <summary>Where the named scene object stands on screen through the juice camera.</summary>
    private static Vector2 At(string name)
    {
        // Only active colliders are searched, and the first with the name wins. Projecting through
        // Camera.main assumes the juice camera is the main one by then.
        Collider target = UnityEngine.Object.FindObjectsOfType<Collider>().First(c => c.name == name);
        return Camera.main.WorldToScreenPoint(target.transform.position);
    }

    private static Vector2 At(Component target)
    {
        return SceneKit.ScreenPoint(target);
    }

    /// <summary>A finger's sideways drag from one screen point to another, then a moment's wait.</summary>
    private static void Drag(Transform from, Vector2 to)
    {
        Drag(At(from), to);
    }

    private static void Drag(Vector2 from, Vector2 to)
    {
        PointerEventData p = PointerInput.Down(from);
        EngineLoop.Step(Program.Frame);
        // The pointer first moves 30 px left, then jumps to the target, with one frame after each
        // step. The 0.2 s after release lets the drop settle before the caller asserts.
        PointerInput.Move(p, from + new Vector2(-30f, 0f));
        EngineLoop.Step(Program.Frame);
        PointerInput.Move(p, to);
        EngineLoop.Step(Program.Frame);
        PointerInput.Up(p);
        EngineLoop.Run(0.2f);
    }
}
