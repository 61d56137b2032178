/*
 * Drives the checkout scene through simulated frames and pointer input, and checks selling,
 * pricing and coin collection. The constructor clears the static stores, builds every part under
 * one inactive root and switches it on once, then looks up the sell manager and the cart
 * character. Each test adds soda configs to CommonData.SodaData and advances time only with
 * EngineLoop.Step, EngineLoop.Run or Program.RunUntil. The helpers chain into one sale:
 * NextCustomer waits for a customer to face the counter, GiveSoda drags a box slot's soda onto
 * that customer, and TapCoins taps the coins the register has put on the counter.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using Soda;
using Talmenix.Product;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class CheckoutTests
{
    private readonly SodaFactorySellManager _sell;
    private readonly SodaFactorySellQiQi _qiqi;
    private readonly SodaFactoryUIManager _ui;
    private readonly Camera _camera;
    /// <summary>
    /// Name of the last scene loaded, set by the sceneLoaded handler; it stays null until a load
    /// happens.
    /// </summary>
    private string _loaded;

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test; without the
    /// clearing below, soda configs, saved coins and analytics would carry over from an earlier
    /// test.
    /// </summary>
    public CheckoutTests()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        Analytics.Recorded.Clear();
        CommonData.SodaData.Clear();
        SceneManager.sceneLoaded += (scene, mode) => _loaded = scene.name;
        GameObject root = new GameObject("汽水主场景");
        // Every part is attached while the root is inactive, and the root is switched on once
        // after the checkout scene is built.
        root.SetActive(false);
        SceneKit.EventSystem().transform.SetParent(root.transform, false);
        SceneKit.Add<SoundPlayManager>("SoundPlayManager", root.transform);
        _ui = MainScene.BuildCoinBar();
        _ui.transform.SetParent(root.transform, false);
        _camera = FactoryScene.BuildCameraController(root.transform).MainCamera;
        CheckoutScene.Build(root.transform, null);
        root.SetActive(true);
        // Looked up only after activation, since Unity's FindObjectOfType skips inactive objects.
        _sell = Object.FindObjectOfType<SodaFactorySellManager>();
        _qiqi = Object.FindObjectOfType<SodaFactorySellQiQi>();
    }

    /// <summary>
    /// Only bottle, cap, tag and fruits vary; the liquid material, its values and the upper tag are
    /// the same for every soda, and passing no fruits gives an empty list.
    /// </summary>
    private static SodaConfigData Soda(SodaBottleType bottle, SodaBottleHatType cap, SodaBottleBrandTag tag, params SodaFruitType[] fruits)
    {
        Material liquid = new Material(Shader.Find("Standard"));
        liquid.SetColor("_Color", Color.red);
        liquid.SetFloat("_Scale", 1f);
        liquid.SetFloat("_high", 0.8f);
        return new SodaConfigData
        {
            BottleType = bottle, BottleCap = cap, SodaBottleBrandTag = tag, SodaBottleUpperTag = SodaBottleUpponTag.星星,
            SodaMaterial = new SodaLiquidData(liquid), SodaMixFruitList = fruits.ToList(),
        };
    }

    /// <summary>Runs until a customer other than previous has come in and turned to the counter.</summary>
    private SodaFactorySellCharacter NextCustomer(SodaFactorySellCharacter previous)
    {
        SodaFactorySellCharacter next = null;
        // Fails the test if no such customer appears within the limit of 20 given to
        // Program.RunUntil; passing null lets any child customer qualify.
        Assert.True(Program.RunUntil(() =>
        {
            next = _sell.CharacterParent.GetComponentsInChildren<SodaFactorySellCharacter>().FirstOrDefault(c => c != previous);
            // DeltaAngle handles the wrap at 360: a yaw of 180.05 gives Repeat(-0.05, 360) =
            // 359.95, which is over 180 and becomes -0.05, inside the 0.1 tolerance.
            return next != null && Mathf.Abs(Mathf.DeltaAngle(next.transform.eulerAngles.y, 180f)) < 0.1f;
        }, 20f));
        return next;
    }

    private static bool InState(Animator animator, string state)
    {
        // Checks layer 0 only, by the full state path under Base Layer.
        return animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer." + state);
    }

    /// <summary>Drags the soda in the box slot onto the customer's body.</summary>
    private void GiveSoda(int slot, SodaFactorySellCharacter customer)
    {
        SodaFactorySellSodaItem soda = _sell.SodaBox.SodaParents[slot].GetComponentInChildren<SodaFactorySellSodaItem>();
        Vector2 from = SceneKit.ScreenPoint(soda);
        // Aims one unit above the customer's origin, the height of the collider centre the first
        // test gives its customer.
        Vector2 to = Camera.main.WorldToScreenPoint(customer.transform.position + Vector3.up);
        PointerEventData drag = PointerInput.Down(from);
        // Ten moves along a straight line with a 1/30 step after each, so the drag takes a third
        // of a simulated second.
        for (int i = 1; i <= 10; i++)
        {
            PointerInput.Move(drag, Vector2.Lerp(from, to, i / 10f));
            EngineLoop.Step(1f / 30f);
        }
        // Checked before release: the customer must already react while the soda hovers over it,
        // and the pointer up then ends the drag.
        Assert.True(InState(customer.CharacterAnimator.CharacterAnimator, "期待"));
        PointerInput.Up(drag);
    }

    /// <summary>Taps a coin still lying on the counter, n times.</summary>
    private static void TapCoins(int n)
    {
        for (int i = 0; i < n; i++)
        {
            SodaFactorySellCoins pile = Object.FindObjectOfType<SodaFactorySellCoins>();
            // The pile is looked up again on each pass because taps take coins away; only an
            // active coin exactly two levels under the pile counts as still on the counter, and
            // First throws when none is left.
            GameObject coin = pile.Coins.First(c => c.activeSelf && c.transform.parent.parent == pile.transform);
            PointerInput.Tap(SceneKit.ScreenPoint(coin.transform));
            EngineLoop.Run(0.2f);
        }
    }

    [Fact]
    public void CustomersBuyEverySodaForItsPriceThenTheShopClosesAndTheWelcomeSceneLoads()
    {
        // Starting from 20 coins makes each sale show in the total: 20 + 8 = 28, then + 2 = 30.
        PlayerStorageData.Coin = 20;
        string soldOut = "am://Voice/" + SodaGuideSounds.对不起果汁都卖完了.GetEnumDescription();
        // A silent 2-second clip under the sold-out voice key, so the playing source can be found
        // by the name 卖完了 and the final 2.1-second run just outlasts it.
        AudioMaster.Clips[soldOut] = SceneKit.SilentClip("卖完了", 2f);
        CommonData.SodaData.Add(Soda(SodaBottleType.瓶子9, SodaBottleHatType.盖子8, SodaBottleBrandTag.标签5, SodaFruitType.辣椒));
        CommonData.SodaData.Add(Soda(SodaBottleType.瓶子1, SodaBottleHatType.盖子1, SodaBottleBrandTag.标签1));
        EngineLoop.Step(0.1f);
        _sell.StartSell();
        SodaFactorySellCharacter first = NextCustomer(null);
        // A 0.6 cube centred one unit up, where GiveSoda aims the drop.
        SceneKit.Collider(first.gameObject, new Vector3(0.6f, 0.6f, 0.6f)).center = new Vector3(0f, 1f, 0f);
        int sold = 0;
        _sell.SodaBox.SodaParents[0].GetComponentInChildren<SodaFactorySellSodaItem>().OnGetSodaSuccess += item => sold++;
        GiveSoda(0, first);
        Assert.Equal(1, sold);
        Assert.True(InState(first.CharacterAnimator.CharacterAnimator, "喝汽水"));
        Assert.NotNull(first.CharacterSoda.SodaParent.GetComponentInChildren<SodaFactorySellSodaItem>());
        Assert.Equal(1, _sell.SodaBox.RemainSodaNumber);
        EngineLoop.Run(2.5f);
        // The soda with a fruit ends with the fire effect; the plain second soda ends with the
        // like effect instead.
        Assert.True(first.FireEffect.gameObject.activeSelf);
        Assert.False(first.LikeEffect.gameObject.activeSelf);
        EngineLoop.Run(1.2f);
        Animator register = _sell.CashRegister.CashRegisterAnimator;
        Assert.True(register.GetBool("Open"));
        // Eight coins for the first soda's price of 8; six taps then collect all eight, as the
        // theory test shows for prices from seven up.
        Assert.Equal(8, Object.FindObjectOfType<SodaFactorySellCoins>().Coins.Count(c => c.activeSelf));
        EngineLoop.Run(2f);
        TapCoins(6);
        EngineLoop.Run(2f);
        Assert.Equal(8, _sell.CashRegister.CoinManager.SaveCoinPosition.childCount);
        Assert.Equal("8", _sell.CashRegister.PriceNumber.text);
        Assert.Equal("28", _ui.CoinNumber.text);
        Assert.Equal(28, PlayerStorageData.Coin);
        // The register closes once every coin is collected, and only then does the next customer
        // come in.
        Assert.False(register.GetBool("Open"));

        SodaFactorySellCharacter second = NextCustomer(first);
        // Each customer differs in CharacterType from the ones before.
        Assert.NotEqual(first.CharacterType, second.CharacterType);
        GiveSoda(1, second);
        EngineLoop.Run(2.5f);
        Assert.True(second.LikeEffect.gameObject.activeSelf);
        Assert.False(second.FireEffect.gameObject.activeSelf);
        EngineLoop.Run(3.5f);
        // The second soda costs 2 (28 to 30), so two taps, one per coin.
        TapCoins(2);
        EngineLoop.Run(2f);
        Assert.Equal(30, PlayerStorageData.Coin);
        Assert.Equal("30", _ui.CoinNumber.text);

        SodaFactorySellCharacter third = NextCustomer(second);
        Assert.Equal(3, new[] { first.CharacterType, second.CharacterType, third.CharacterType }.Distinct().Count());
        // With the box empty the third customer ends in 失落 and the sold-out voice plays, but no
        // scene loads until the clip is over.
        Assert.True(InState(third.CharacterAnimator.CharacterAnimator, "失落"));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "卖完了");
        Assert.Null(_loaded);
        EngineLoop.Run(2.1f);
        Assert.Equal(ProjectScene.欢迎界面.ToString(), _loaded);
        // Finishing the round counts one completed game and adds no coins.
        Assert.Equal(1, PlayerStorageData.CompleteGameTime);
        Assert.Equal(30, PlayerStorageData.Coin);
    }

    [Fact]
    public void QiqiPushesTheCartToTheCounterWhileTheCameraFollowsThePathLegByLeg()
    {
        Camera[] path = _qiqi.CameraPath;
        // The camera starts 3 local units left of the first path camera, which is the length used
        // for the first leg.
        _camera.transform.localPosition = path[0].transform.localPosition + new Vector3(-3f, 0f, 0f);
        EngineLoop.Step(0.1f);
        bool arrived = false;
        _qiqi.MoveToCheckstand(() => arrived = true);
        Assert.True(_qiqi.QiQiAnimator.GetBool("Move"));
        // Arrival times assume the whole path takes 3 seconds at constant speed: with legs of 3, 2
        // and 1, the camera reaches the three path cameras after 1.5, 2.5 and 3 seconds.
        float[] legs = { 3f, Vector3.Distance(path[0].transform.position, path[1].transform.position), Vector3.Distance(path[1].transform.position, path[2].transform.position) };
        float end = Time.time;
        for (int i = 0; i < legs.Length; i++)
        {
            end += legs[i] / legs.Sum() * 3f;
            // Runs up to the absolute expected time, so any overshoot of an earlier run is taken
            // out of the next one.
            EngineLoop.Run(end - Time.time);
            Assert.True(Vector3.Distance(path[i].transform.position, _camera.transform.position) < 0.15f, "leg " + i);
        }
        // After the last leg the callback has run, the cart has stopped and the character stands
        // on the last path point.
        EngineLoop.Run(0.2f);
        Assert.True(arrived);
        Assert.False(_qiqi.CartAnimator.GetBool("Move"));
        Assert.True(Vector3.Distance(_qiqi.PathPoints[2].position, _qiqi.transform.position) < 0.01f);
    }

    [Fact]
    public void PriceIsTwoPlusUpToThreeEachForBottleCapAndTag()
    {
        // Each price is 2 plus at most 3 for each of bottle, cap and tag, so 11 is the highest:
        // the third soda scores 3 on all three parts, the first scores 0 on all three.
        CommonData.SodaData.Add(Soda(SodaBottleType.瓶子1, SodaBottleHatType.盖子3, SodaBottleBrandTag.标签2));
        CommonData.SodaData.Add(Soda(SodaBottleType.瓶子5, SodaBottleHatType.盖子8, SodaBottleBrandTag.标签10));
        CommonData.SodaData.Add(Soda(SodaBottleType.瓶子10, SodaBottleHatType.盖子9, SodaBottleBrandTag.标签9));
        CommonData.SodaData.Add(Soda(SodaBottleType.瓶子7, SodaBottleHatType.盖子4, SodaBottleBrandTag.标签6));
        _sell.SodaBox.Init();
        // The true argument lets GetComponentInChildren find inactive soda items too.
        int[] prices = _sell.SodaBox.SodaParents.Take(4).Select(p => p.GetComponentInChildren<SodaFactorySellSodaItem>(true).GetPrice()).ToArray();
        Assert.Equal(new[] { 2, 8, 11, 6 }, prices);
        Assert.Equal(4, _sell.SodaBox.RemainSodaNumber);
    }

    /// <summary>
    /// With price 5 each tap takes one coin; with price 11, six taps take all eleven.
    /// </summary>
    [Theory]
    [InlineData(5, 5)]
    [InlineData(11, 6)]
    public void ThePileHoldsOneCoinPerPriceUnitAndFromSevenSixTapsTakeThemAll(int price, int taps)
    {
        PlayerStorageData.Coin = 10;
        EngineLoop.Step(0.1f);
        int closed = 0;
        SodaFactorySellCashRegister register = _sell.CashRegister;
        register.SetGetCoinEndCallback(() => closed++);
        register.Init();
        register.SetPriceAndCreateCoin(price);
        Assert.Equal(price, Object.FindObjectOfType<SodaFactorySellCoins>().Coins.Count(c => c.activeSelf));
        EngineLoop.Run(2f);
        // All taps but the last.
        TapCoins(taps - 1);
        EngineLoop.Run(2f);
        Assert.True(register.CashRegisterAnimator.GetBool("Open"));
        // Coins are credited only when the last coin is taken; until then the total stays at 10
        // and the price label shows the number of taps so far, 4 or 5.
        Assert.Equal(10, PlayerStorageData.Coin);
        Assert.Equal((taps - 1).ToString(), register.PriceNumber.text);
        TapCoins(1);
        EngineLoop.Run(3f);
        // After the final tap the end callback has run exactly once and the label shows the full
        // price.
        Assert.Equal(1, closed);
        Assert.False(register.CashRegisterAnimator.GetBool("Open"));
        Assert.Equal(price.ToString(), register.PriceNumber.text);
        Assert.Equal(10 + price, PlayerStorageData.Coin);
        Assert.Equal((10 + price).ToString(), _ui.CoinNumber.text);
    }

    [Fact]
    public void ATapOnAStackWhoseCoinsAreAllTakenCollectsNothing()
    {
        PlayerStorageData.Coin = 10;
        EngineLoop.Step(0.1f);
        int closed = 0;
        SodaFactorySellCashRegister register = _sell.CashRegister;
        register.SetGetCoinEndCallback(() => closed++);
        register.Init();
        register.SetPriceAndCreateCoin(4);
        EngineLoop.Run(2f);
        SodaFactorySellCoins pile = Object.FindObjectOfType<SodaFactorySellCoins>();
        // A coin of the first stack, clicked five times with no time passing in between.
        GameObject touched = pile.CoinGroups[0].Coins[0];
        for (int i = 0; i < 5; i++) pile.CoinOnClick(touched);
        EngineLoop.Run(3f);
        // Extra clicks on an emptied stack collect nothing: the register still closes once, and
        // the total is 10 + 4 = 14.
        Assert.Equal(1, closed);
        Assert.Equal(14, PlayerStorageData.Coin);
    }
}
