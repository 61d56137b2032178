/*
 * Checks that saved state survives a simulated app restart, and tests the key/value stores, the
 * app config check, analytics sends and the update bridge. Restart clears SodaDataTool's loaded
 * flag and PlayerStorageData's createdSoda cache through reflection, then loads from PlayerPrefs
 * again, so every value read afterwards must come from what was saved. Each class puts shared
 * state back in Dispose: DataTests wipes PlayerPrefs, AppSettingsTests rewrites app.cfg, and
 * ServiceTests restores the UI culture and the debug flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Host;
using Soda;
using Talmenix.Product;
using Talmenix.Uno;
using UnityEngine;
using UnoCfg;
using Xunit;
using DC = Soda.DataCollection.DataCollectionConfig;

/// <summary>Saved data (PlayerStorageData over MoneySettingModule and SodaDataTool) and the key/value stores.</summary>
public class DataTests : IDisposable
{
    public DataTests()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        Restart();
    }

    public void Dispose()
    {
        PlayerPrefs.DeleteAll();
        Restart();
    }

    /// <summary>What a new start of the app does: SodaDataTool loads again from PlayerPrefs, nothing cached.</summary>
    private static void Restart()
    {
        // Both static caches must be cleared, or reads after Restart would come from memory rather
        // than from PlayerPrefs.
        typeof(SodaDataTool).GetField("isDataLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        SodaDataTool.Load();
        typeof(PlayerStorageData).GetField("createdSoda", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    private static SodaConfigData Soda(SodaBottleType bottle)
    {
        var material = new Material(Shader.Find("Soda"));
        // This colour is what is read back after restart, through SodaLiquidData's Color.
        material.SetColor("_Color", new Color(1f, 0.5f, 0f, 1f));
        return new SodaConfigData
        {
            BottleType = bottle,
            BottleCap = SodaBottleHatType.盖子2,
            SodaMaterial = new SodaLiquidData(material),
            SodaMixFruitList = new List<SodaFruitType> { SodaFruitType.橙子 },
        };
    }

    [Fact]
    public void SavedProgressReadsBackAfterARestart()
    {
        SceneKit.Add<SoundPlayManager>("SoundPlayManager");
        SodaFactoryUIManager ui = MainScene.BuildCoinBar();
        EngineLoop.Step(0.02f);
        // Adding 12 and spending 5 leaves 7, which must appear both as Coin and as the bar's text
        // after restart.
        ui.AddCoin(12);
        ui.SubCoin(5);
        PlayerStorageData.SetGuideKey("榨汁");
        PlayerStorageData.SetPuchaseItem("瓶子选择瓶子3");
        PlayerStorageData.CompleteGameTime++;
        // Seven sodas are added but six come back, starting with bottle type 1, so the oldest is
        // dropped once more than six are kept.
        for (int i = 0; i < 7; i++) PlayerStorageData.AddCreatedSoda(Soda((SodaBottleType)i));

        Restart();
        Assert.Equal(7, PlayerStorageData.Coin);
        Assert.Equal("7", ui.CoinNumber.text);
        Assert.True(PlayerStorageData.GetHasGuide("榨汁"));
        Assert.False(PlayerStorageData.GetHasGuide("瓶盖"));
        Assert.True(PlayerStorageData.HasPuchaseItem("瓶子选择瓶子3"));
        Assert.False(PlayerStorageData.HasPuchaseItem("瓶子选择瓶子4"));
        Assert.Equal(1, PlayerStorageData.CompleteGameTime);
        List<SodaConfigData> made = PlayerStorageData.GetCreatedSoda();
        Assert.Equal(6, made.Count);
        Assert.Equal((SodaBottleType)1, made[0].BottleType);
        Assert.Equal(SodaBottleHatType.盖子2, made[5].BottleCap);
        Assert.Equal(SodaFruitType.橙子, made[5].SodaMixFruitList[0]);
        Assert.Equal(new Color(1f, 0.5f, 0f, 1f), (Color)made[5].SodaMaterial.Color);

        // Saved data edited outside the game: no longer readable, or holding a type the game never saves.
        PlayerPrefs.SetString("SodaStorageData", "edited");
        Restart();
        // Data that cannot be read leaves the counter at its default of 0 instead of failing the
        // load.
        Assert.Equal(0, PlayerStorageData.CompleteGameTime);
        var foreign = new MemoryStream();
#pragma warning disable SYSLIB0011
        // This data can be read by BinaryFormatter but holds a Version, which the game never
        // saves. It is rejected too, so CompleteGameTime reads 0, not 3.
        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(foreign, new Dictionary<string, object> { ["CompleteGameTime"] = 3, ["Version"] = new Version(1, 2) });
#pragma warning restore SYSLIB0011
        PlayerPrefs.SetString("SodaStorageData", Convert.ToBase64String(foreign.ToArray()));
        Restart();
        Assert.Equal(0, PlayerStorageData.CompleteGameTime);
        // After a rejected load, saving works again and the new value survives a restart.
        PlayerStorageData.CompleteGameTime = 2;
        Restart();
        Assert.Equal(2, PlayerStorageData.CompleteGameTime);
    }

    [Fact]
    public void StoresKeepValuesAndAnswerAMissingKeyTheirOwnWay()
    {
        const string key = "data-tests-key";
        string file = Path.Combine(Application.persistentDataPath, key + ".txt");
        File.Delete(file);
        try
        {
            // DataFiles writes key.txt under persistentDataPath and DataPrefs writes to
            // PlayerPrefs. The same loop checks both stores, and then the raw file and the prefs
            // entry are read directly.
            foreach (IData store in new IData[] { new DataFiles(), new DataPrefs() })
            {
                Assert.False(store.HasKey(key));
                store.SetString(key, "汽水 3");
                Assert.True(store.HasKey(key));
                Assert.Equal("汽水 3", store.GetString(key));
            }
            Assert.Equal("汽水 3", File.ReadAllText(file));
            Assert.Equal("汽水 3", PlayerPrefs.GetString(key));

            // For a missing key DataFiles throws FileNotFoundException, while DataPrefs returns an
            // empty string.
            Assert.Throws<FileNotFoundException>(() => new DataFiles().GetString("data-tests-missing"));
            Assert.Equal("", new DataPrefs().GetString("data-tests-missing"));
        }
        finally
        {
            // The file lives outside PlayerPrefs, so DeleteAll does not remove it. finally deletes
            // it even when an assert fails.
            File.Delete(file);
        }
    }
}

/// <summary>App settings: UnoConfExtTalmenixEntry over UnoCfg.AppClass and the shipped UnoCfg/app.cfg.</summary>
public class AppSettingsTests : IDisposable
{
    private static readonly string CfgPath = Path.Combine(AppContext.BaseDirectory, "UnoCfg", "app.cfg");
    /// <summary>
    /// The config text is read once per instance and written back in Dispose, because App
    /// overwrites the file for each case.
    /// </summary>
    private readonly string _shipped = File.ReadAllText(CfgPath);

    public AppSettingsTests()
    {
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        File.WriteAllText(CfgPath, _shipped);
    }

    private static AppClass App(string cfg)
    {
        File.WriteAllText(CfgPath, cfg);
        // A new AppClass is made after each write so that it reads the file just written.
        return new AppClass();
    }

    [Fact]
    public void CodeNameIsValidOnlyWhenSetAndNotInParentheses()
    {
        // A code name is valid only when it is set and not wrapped in parentheses. An empty value,
        // or a file with no code_name at all, is invalid.
        Assert.True(App("code_name = kiki").IsCodeNameValid());
        Assert.False(App("code_name =").IsCodeNameValid());
        Assert.False(App("code_name = (placeholder)").IsCodeNameValid());
        Assert.False(App("has_ad = true").IsCodeNameValid());
    }
}

/// <summary>Analytics (DataCollection) and the update bridge (AppUpdatePlugin).</summary>
public class ServiceTests : IDisposable
{
    private readonly CultureInfo _culture = CultureInfo.CurrentUICulture;

    public ServiceTests()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        Analytics.Recorded.Clear();
        BabyAndroid.Calls.Clear();
        // The UI culture is fixed to en-US because under zh-CN the update calls answer without the
        // bridge, as the last test shows.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
    }

    public void Dispose()
    {
        Debug.isDebugBuild = false;
        CultureInfo.CurrentUICulture = _culture;
    }

    [Fact]
    public void SendsReachAnalyticsWithTheDescribedIdAndLabel()
    {
        DataCollection.SendCompleteFruit(SodaFruitType.橙子);
        DataCollection.SendCompleteBottleDetail(0);
        DataCollection.SendCompleteSell();
        DataCollection.SendStartLevel(DC.场景时长宝宝果汁商店);
        DataCollection.SendEventBegin(DC.场景时长宝宝果汁商店play页面);

        AnalyticsRecord[] r = Analytics.Recorded.ToArray();
        // Five sends record six entries, because SendEventBegin records both an EventBegin and a
        // PageBegin. The 橙子 fruit is sent with the label 橘子, and bottle detail 0 is sent as 1号.
        Assert.Equal(new[] { "Event", "Event", "Event", "StartLevel", "EventBegin", "PageBegin" }, Array.ConvertAll(r, x => x.Kind));
        Assert.Equal("bbgzsd023", r[0].Name);
        Assert.Equal("橘子", ((Dictionary<string, string>)r[0].Args[0])[""]);
        Assert.Equal("1号", ((Dictionary<string, string>)r[1].Args[0])[""]);
        Assert.Equal(new object[] { "" }, r[2].Args);
        Assert.Equal("bbgzsd020", r[2].Name);
        Assert.Equal("场景时长-宝宝果汁商店", r[3].Name);
        Assert.Equal(new object[] { false, "null", "null" }, r[4].Args);
        Assert.Equal("场景时长-宝宝果汁商店-play页面", r[5].Name);
        // Outside a debug build, sending creates no ScreenDebug.
        Assert.True(ScreenDebug.Ins == null);
    }

    [Fact]
    public void OnlyADebugBuildShowsTheEventOnScreen()
    {
        Debug.isDebugBuild = true;
        DataCollection.SendCompleteSell();
        Assert.Single(Analytics.Recorded);
        string shown = (string)typeof(ScreenDebug).GetField("_debugString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ScreenDebug.Ins);
        // In a debug build the event is also logged to ScreenDebug as its label followed by a
        // space and a newline.
        Assert.Equal("完成售卖 \n", shown);
    }

    [Fact]
    public void SelfUpdateAndUpdateInfoReachTheBridgeOnTheMainThread()
    {
        string answer = null;
        var worker = new Thread(() =>
        {
            AppUpdatePlugin.SelfUpdate(true);
            AppUpdatePlugin.GetUpdateInfo("com.example.soda", 12, s => answer = s);
        });
        worker.Start();
        worker.Join();
        // Calls made from a worker thread are queued: nothing reaches BabyAndroid until the next
        // engine step, which then makes both calls in order.
        Assert.Empty(BabyAndroid.Calls);

        EngineLoop.Step(0.02f);
        Assert.Equal("selfUpdate", BabyAndroid.Calls[0].Method);
        Assert.Equal(new object[] { true }, BabyAndroid.Calls[0].Args);
        Assert.Equal("getUpdateInfo", BabyAndroid.Calls[1].Method);
        Assert.Equal("com.example.soda", BabyAndroid.Calls[1].Args[0]);
        Assert.Equal(12, BabyAndroid.Calls[1].Args[1]);
        ((AppUpdateListener)BabyAndroid.Calls[1].Args[2]).Listener("v2");
        Assert.Equal("v2", answer);
    }

    [Fact]
    public void TheChineseInternationalBuildAnswersAtOnceWithoutTheBridge()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        string answer = null;
        AppUpdatePlugin.SelfUpdate(false);
        AppUpdatePlugin.GetUpdateInfo("com.example.soda", 12, s => answer = s);
        // Under zh-CN, GetUpdateInfo answers with an empty string at once, and neither call
        // reaches the bridge, even after a step.
        Assert.Equal("", answer);

        EngineLoop.Step(0.02f);
        Assert.Empty(BabyAndroid.Calls);
    }
}
