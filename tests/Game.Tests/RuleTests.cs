/*
 * Calls the game's own classes in-process to check the rules that the Player-driven jobs rely on:
 * popup queue order, prize group levels and rewards, the error log's length, one-time tips and
 * refused purchases. Private state is reached by reflection and cleared before and after use, and
 * shared switches are set back at the end of their test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

/// The rules the jobs rest on, called in-process on the game's own classes.
public class RuleTests
{
    /// <summary>
    /// Runs when the test module loads, before any test, and points UNITY_DATA at a new temporary
    /// folder; the GUID keeps each load's saved data apart.
    /// </summary>
    [ModuleInitializer]
    internal static void OwnSavedData()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA", Path.Combine(Path.GetTempPath(), "coinpusher-rules-" + Guid.NewGuid().ToString("N")));
    }

    [Fact]
    public void PopupQueueKeepsSortOrderAndArrivalOrderAndSkipsWaitingDuplicates()
    {
        MySceneManager m = MySceneManager.Get();
        // The queue is the manager's private list, read by reflection so that its order can be
        // checked directly.
        var queue = (List<PopupData>)typeof(MySceneManager).GetField("popUpDatas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        queue.Clear();
        m.PopUI(5, "A");
        m.PopUI("B");
        m.PopUI("C");
        m.PopUILast("D");
        m.PopUIFirst("E");
        m.TryPopUI("B");
        // E jumps to the front, A with its 5 sits after the plain B and C, D stays last, and
        // TryPopUI adds no second B while one is waiting.
        Assert.Equal(new[] { "E", "B", "C", "A", "D" }, queue.Select(p => p.Name));
        Assert.True(m.IsBusy());
        queue.Clear();
    }

    [Fact]
    public void PrizeGroupLevelIsTheSmallestCountOfAFullGroupCappedAtSix()
    {
        SceneData data = new SceneData { MyPrizes = new List<MyGetPrize>(), _SceneType = SceneType.Farm };
        for (int item = 1; item <= 5; item++) data.AddPrize("1", item.ToString());
        // Items 1 to 5 are not a full group, so the level and reward stay 0.
        Assert.Equal(0, data.GetPrizeGroupLevel("1"));
        Assert.Equal(0f, data.GetPrizeGroupReward("1"));
        data.AddPrize("1", "6");
        data.AddPrize("1", "6");
        Assert.Equal(1, data.GetPrizeGroupLevel("1"));
        Assert.Equal(2, data.GetPrizeCount("1", "6"));
        Assert.Equal(10f, data.GetPrizeGroupReward("1"));
        // Eight more of each give counts 9, 9, 9, 9, 9 and 10; the smallest, 9, is capped to 6.
        for (int n = 0; n < 8; n++) for (int item = 1; item <= 6; item++) data.AddPrize("1", item.ToString());
        Assert.Equal(6, data.GetPrizeGroupLevel("1"));
        Assert.Equal(45f, data.GetPrizeGroupReward("1"));
    }

    [Fact]
    public void ErrorLogKeepsTheTwentyNewest()
    {
        ErrorLog log = ErrorLog.Get();
        log.Clear();
        for (int i = 0; i < 25; i++) log.InserErrorData("error " + i, "", UnityEngine.LogType.Error);
        Assert.Equal(20, log.ErrorDatas.Count);
        // Newest first: of 25 inserts, errors 24 down to 5 remain.
        Assert.Equal("error 24", log.ErrorDatas[0].condition);
        Assert.Equal("error 5", log.ErrorDatas[19].condition);
        log.Clear();
    }

    [Fact]
    public void TipsShowOncePerKindAndTheExperienceCoinsShareOneTip()
    {
        TipsData.CurData.CloseTip = false;
        Assert.True(TipsPopUp.NeedTips(Coin_Type.COIN_EXP_BIG));
        // EXP_SMALL shares the tip that EXP_BIG just used, so it is not shown again.
        Assert.False(TipsPopUp.NeedTips(Coin_Type.COIN_EXP_SMALL));
        Assert.True(TipsPopUp.NeedTips(Coin_Type.COIN_SPIDER));
        Assert.False(TipsPopUp.NeedTips(Coin_Type.COIN_SPIDER));
        TipsData.CurData.CloseTip = true;
        // CloseTip switches off even a tip that has not been seen yet.
        Assert.False(TipsPopUp.NeedTips(Coin_Type.COIN_SHAKE));
        TipsData.CurData.CloseTip = false;
    }

    [Fact]
    public void APaidPurchaseWhoseReceiptIsRefusedGrantsNothing()
    {
        UnityEngine.GameObject holder = new UnityEngine.GameObject("ResourceManager");
        holder.SetActive(false);
        ResourceManager.Instance = holder.AddComponent<ResourceManager>();
        ResourceManager.Instance.ShopProductInfos = UnityEngine.JsonUtility.FromJson<ProductInfos>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "products.json")));
        var granted = new List<string>();
        var bought = new UnityEevetString();
        bought.AddListener(granted.Add);
        var store = new UnityPurchasingController(bought);
        // TestPays is reset in finally, so a purchase that throws does not leave it on for the
        // other tests.
        UnityEngine.Purchasing.StandardPurchasingModule.TestPays = true;
        try { store.OnPurchaseClicked("store_jewel_1"); }
        finally { UnityEngine.Purchasing.StandardPurchasingModule.TestPays = false; }
        Assert.Empty(granted);
        UnityEngine.Object.DestroyImmediate(holder);
    }
}
