using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerProcess;

/// The slot and wheel games, free coins, the daily bonus and challenge and the ghost collection,
/// played from the Player; then the calendar and tier rules they rest on, in-process.
public class MiniGameJobTests
{
    const string Coin = "FarmScene(Clone)/Coins/COIN_NORMAL(Clone)", Box = "FarmScene(Clone)/MovingBox";
    const string WheelSpin = "click Canvas/WheelGamePopup(Clone)/Btn_Spin", LuckySpin = "click Canvas/LuckyWheelGamePopup(Clone)/Btn_Spin";

    /// Every value shown by the Texts called name, in order.
    static List<string> Texts(string output, string name)
    {
        return Regex.Matches(output, @"(?m)^(?:> )? *" + Regex.Escape(name) + @" \[Text\] ""([^""]*)""").Select(m => m.Groups[1].Value).ToList();
    }

    static List<string> Repeat(int times, params string[] commands)
    {
        return Enumerable.Range(0, times).SelectMany(i => commands).ToList();
    }

    [Fact]
    public void TheSlotCoinOpensTheSlotGameWhoseSpinsUseAPropAndPayTheTablePlusTheBeachBonus()
    {
        var p = new PlayerProcess();
        // Prize group 2 of the Beach held once over: slot wins pay 5 % more, rounded up.
        string beach = "{\"_SceneType\":1,\"MyPrizes\":[" + string.Join(",", Enumerable.Range(1, 6).Select(i => "{\"GroupID\":\"2\",\"ItemID\":\"" + i + "\",\"Count\":1}")) + "]}";
        p.Edit("BeachScene_Data", none => beach);
        var c = new List<string>(Started("trigger FarmScene(Clone)/Coins/COIN_SLOTGAME(Clone) COIN_GET", "seconds 2", "show Canvas/SlotGamePopup(Clone)/Text_slotPropCount"));
        c.AddRange(Repeat(3, "click Canvas/SlotGamePopup(Clone)/Btn_Spin", "seconds 4", "show Canvas/SlotGamePopup(Clone)", "show Canvas/CoinBar/Count"));
        c.AddRange(new[] { "click Canvas/SlotGamePopup(Clone)/Btn_Spin", "click Canvas/SlotGamePopup(Clone)/Btn_Close", "frames 5", "show Canvas/Btn_Slots", "click Canvas/Btn_Slots", "frames 5", "show Canvas/CommonBuyPopup(Clone)" });
        string o = p.Run(c.ToArray());

        Assert.Equal(new[] { "X 3", "X 2", "X 1", "X 0" }, Texts(o, "Text_slotPropCount"));
        // Each reel's first symbol is where it stopped; three of a kind pay 1000 to 80 by symbol,
        // and symbol 5 pays 30, 40 or 50 for one, two or three.
        int[][] table = { new[] { 0, 0, 1000 }, new[] { 0, 0, 500 }, new[] { 0, 0, 200 }, new[] { 0, 0, 100 }, new[] { 0, 0, 80 }, new[] { 30, 40, 50 } };
        List<int> reels = Regex.Matches(o, @"Item_0 \[Image\] sprite=Item_(\d)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        List<string> wins = Texts(o, "Text_rewardCount"), bonuses = Texts(o, "Text_AddCount"), coins = Texts(o, "Count");
        int had = 95;
        for (int i = 0; i < 3; i++)
        {
            int win = reels.Skip(3 * i).Take(3).GroupBy(s => s).Sum(g => table[g.Key][g.Count() - 1]), bonus = (int)Math.Ceiling(win * 0.05);
            Assert.Equal(win.ToString(), wins[i]);
            Assert.Equal("+" + bonus, bonuses[i]);
            Assert.Equal((had += win + bonus).ToString(), coins[i]);
        }
        // No prop left: the spin is off, the slot button (on since the first game) offers a buy.
        Assert.Contains("not interactable: Canvas/SlotGamePopup(Clone)/Btn_Spin", o);
        Assert.Equal("0", coins[3]);
        Assert.Contains("_CountText [Text] \"5 Slots\"", o);
    }

    [Fact]
    public void TenCoinsInTheMovingBoxChargeTheWheelWhoseSpinPaysAndTheLuckyWheelSpinsForThreeJewels()
    {
        var c = new List<string>(Started("click Canvas/Btn_Wheel", "frames 3", "show Canvas/Btn_Wheel", "trigger " + Coin + " " + Box, "seconds 1",
            WheelSpin, "seconds 4", "show Canvas/WheelGamePopup(Clone)/Text_RewardCount", "seconds 2",
            LuckySpin, "seconds 4", "show Canvas/LuckyWheelGamePopup(Clone)/Text_RewardCount", "show Canvas/JewelBar/Count", "seconds 2"));
        c.AddRange(Repeat(10, "trigger " + Coin + " " + Box));
        c.AddRange(new[] { "seconds 1", WheelSpin, "seconds 4", "show Canvas/WheelGamePopup(Clone)/Text_RewardCount", "show Canvas/CoinBar/Count",
            "seconds 2", LuckySpin, "frames 5", "show Canvas/CommonBuyJewelsPopup(Clone)" });
        string o = new PlayerProcess().Run(c.ToArray());

        // The seeded charge is 9 of 10: the button only says what it needs.
        Assert.Contains("Count [Text] \"9/10\"", o);
        Assert.Contains("\"10 coins drop into the moving box to activate it\"", o);
        // The first spins stop on the set slices: 30 coins, and 50 on the lucky wheel for 3 jewels.
        List<string> wins = Texts(o, "Text_RewardCount");
        Assert.Equal(new[] { "30", "50" }, wins.Take(2));
        Assert.Equal("2", Texts(o, "Count")[1]);
        int win = int.Parse(wins[2]);
        Assert.Contains(win, new[] { 40, 10, 5, 20, 80, 30 });
        Assert.Equal((95 + 30 + 50 + win).ToString(), Texts(o, "Count")[2]);
        // Two jewels are too few: the jewel offer comes first.
        Assert.Contains("CommonBuyJewelsPopup(Clone) [Popup, CommonBuyPopup]", o);
        Assert.Contains("_CountText [Text] \"15 Jewels\"", o);
    }

    [Fact]
    public void BelowTheCapACoinComesEveryIntervalAndTimeAwayIsCreditedUpToTheCap()
    {
        var p = new PlayerProcess();
        var c = new List<string>(Started("show Canvas/CoinBar"));
        // Drop 55 coins, turning the first-coin tips off on the way.
        c.AddRange(Repeat(11, "tap 360 840", "tap 360 840", "tap 360 840", "tap 360 840", "tap 360 840", "seconds 2.7",
            "click Canvas/TipsPopup(Clone)/ToggleBtn", "click Canvas/TipsPopup(Clone)/OKBtn"));
        c.AddRange(new[] { "show Canvas/CoinBar", "seconds 31", "show Canvas/CoinBar", "quit" });
        string o = p.Run(c.ToArray());
        List<string> coins = Texts(o, "Count"), next = Texts(o, "NextCoinIn");
        Assert.Equal("Max", next[0]);
        int low = int.Parse(coins[1]);
        Assert.True(low < 50, o);
        Assert.Matches(@"^00:\d\d$", next[1]);
        Assert.Equal(low + 1, int.Parse(coins[2]));

        // Ten hours away: far more than the cap of 50 allows, one coin per 300 s.
        p.Save(PlayerKey, "ExitGameTime=" + DateTime.Now.AddHours(-10).Ticks);
        o = p.Run("seconds 1", "show Canvas/WelcomeBack(Clone)", "show Canvas/CoinBar");
        Assert.Equal((50 - low - 1).ToString(), Texts(o, "Text_Offline_Gained_Coin").Single());
        Assert.Contains("\"300 sec\"", o);
        Assert.Equal("50", Texts(o, "Count").Single());
        Assert.Equal("Max", Texts(o, "NextCoinIn").Single());
    }

    [Fact]
    public void TheFirstStartOfADayGrantsTheDaysBonusOnceAndTheCalendarMarksIt()
    {
        var p = new PlayerProcess();
        string o = p.Run("seconds 1", "show Canvas/DailyBouns(Clone)/Grids", "show Canvas/CoinBar/Count", CloseBonus,
            "frames 5", "click Canvas/Btn_DailyBonus", "seconds 1", "show Canvas/DailyBouns(Clone)/Grids", "show Canvas/CoinBar/Count", "quit");
        // Day 1 is 15 coins: claimed (and today's) in the calendar, granted once, not on reopening.
        Assert.Equal(new[] { "95", "95" }, Texts(o, "Count"));
        Assert.Equal(2, Regex.Matches(o, "countText \\[Text\\] \"15\"\n    Compeleted\n    shang\n  DailyBonusDay\\(Clone\\)").Count);
        Assert.Equal(2, Regex.Matches(o, "Compeleted").Count);
        Assert.Equal(30, Texts(o, "dayText").Count);

        // A later start on the same day opens nothing.
        o = p.Run("seconds 1", "show Canvas");
        Assert.DoesNotContain("DailyBouns", o);
        Assert.Equal("95", Texts(o, "Count")[0]);

        // With all 15 days of the month claimed, a new day opens nothing but is recorded as seen.
        if (DateTime.Now.Day > 1)
        {
            const string key = "__COINPUSHERDailyBonusData";
            p.Save(key, "dayInMonth=15", "_LastTime=" + DateTime.Now.AddDays(-1).Ticks);
            o = p.Run("seconds 1", "show Canvas");
            Assert.DoesNotContain("DailyBouns", o);
            Assert.Equal(DateTime.Now.Date, new DateTime((long)JsonNode.Parse(p.Edit(key, s => s))["_LastTime"]).Date);
        }
    }

    [Fact]
    public void FromLevelThreeADailyMissionRunsAndPaysItsThreeTiersAsItsItemsCome()
    {
        var p = new PlayerProcess();
        // Below level 3 there is no challenge.
        Assert.Contains("error: no active object Canvas/DailyChallenge", p.Run("seconds 1", "show Canvas/DailyChallenge", "quit"));
        p.Save(PlayerKey, "Level=3");
        string o = p.Run(Started("show Canvas/DailyChallenge", "click Canvas/DailyChallenge", "frames 5", "show Canvas/DailyChallengePopup(Clone)", "quit"));
        Assert.Contains("\"A new daily challenge is here!\"", o);
        Assert.Matches("Text_tip \\[Text\\] \"(Drop|Win|Play|Spin) \\d+ ", o);
        Assert.Equal(3, Texts(o, "Amount").Count);
        Assert.Equal("0", Texts(o, "Text_curCount").Single());

        // Today's mission set to the wheel: tiers at 1, 3 and 5 spins pay 30 coins, a spider and 5 jewels.
        p.Save(PlayerKey, "DailyChallengeCurIndex=3");
        var c = new List<string> { "seconds 1", "show Canvas/CoinBar/Count", "trigger " + Coin + " " + Box, "seconds 1", WheelSpin, "seconds 4",
            "show Canvas/DailyChallengeRewardTip(Clone)", "show Canvas/CoinBar/Count", "seconds 2", LuckySpin, "seconds 6" };
        for (int spin = 3; spin <= 5; spin++)
        {
            c.AddRange(Repeat(10, "trigger " + Coin + " " + Box));
            c.AddRange(new[] { "seconds 1", WheelSpin, "seconds 6", "click Canvas/LuckyWheelGamePopup(Clone)/Btn_Close", "frames 3",
                "show Canvas/DailyChallenge", "show Canvas/Btn_Spider/Count", "show Canvas/JewelBar/Count" });
        }
        o = p.Run(c.ToArray());
        List<string> counts = Texts(o, "Count");
        Assert.Equal((int.Parse(counts[0]) + 30 + 30).ToString(), counts[1]);
        Assert.Contains("Text_Amount [Text] \"+30\"", o);
        // After spins 3, 4 and 5: the spider, nothing, then the jewels, and the mission is done.
        Assert.Equal(new[] { "3", "2", "3", "2", "3", "7" }, counts.Skip(2));
        Assert.Equal(2, Regex.Matches(o, "DailyChallenge \\[Image, Button\\]").Count);
        Assert.Contains("error: no active object Canvas/DailyChallenge", o);
    }

    [Fact]
    public void AHundredGhostCoinsTradeForFiftyJewelsOnceWithinTheCollectionsThirtyDays()
    {
        var p = new PlayerProcess();
        string o = p.Run(Started("click Canvas/Btn_GhostCollection", "seconds 1", "show Canvas", "quit"));
        // No collection running: the popup closes at once.
        Assert.DoesNotContain("GhostCollcetionPopup", o);

        p.Save(PlayerKey, "GhostCoinCount=200", "GhostCollectionBeginTime=" + DateTime.Now.AddDays(-1).Ticks);
        var twice = Repeat(2, "click Canvas/Btn_GhostCollection", "seconds 1", "show Canvas/GhostCollcetionPopup(Clone)",
            "click Canvas/GhostCollcetionPopup(Clone)/Btn_OK", "frames 3", "show Canvas/JewelBar/Count");
        o = p.Run(new[] { "seconds 1" }.Concat(twice).ToArray());
        Assert.Equal(new[] { "GET", "OK" }, Texts(o, "Text_OkButton"));
        Assert.Equal(new[] { "x200", "x100" }, Texts(o, "Text_GhostCoinCount"));
        Assert.StartsWith("28d23h", Texts(o, "Text_Time")[0]);
        Assert.Equal(new[] { "55", "55" }, Texts(o, "Count"));
    }

    [Fact]
    public void TheDailyBonusCalendarAdvancesOnceADayAndRestartsEachMonth()
    {
        const string key = "__COINPUSHERDailyBonusData";
        MyStateManager.DeleteKey(key);
        var data = DailyBonusController.DailyBonusData.GetDailyBonusData();
        Assert.Equal(0, data.dayInMonth);
        Assert.False(data.LaunchDay(DateTime.Now));
        Assert.True(data.LaunchDay(DateTime.Now));
        Assert.Equal(1, DailyBonusController.DailyBonusData.GetDailyBonusData().dayInMonth);
        if (DateTime.Now.Day > 1)
        {
            data._LastTime = DateTime.Now.AddDays(-1).Ticks;
            data.dayInMonth = 3;
            Assert.False(data.LaunchDay(DateTime.Now));
            Assert.Equal(4, data.dayInMonth);
        }
        data._LastTime = DateTime.Now.AddMonths(-1).Ticks;
        data.dayInMonth = 9;
        Assert.False(data.LaunchDay(DateTime.Now));
        Assert.Equal(1, data.dayInMonth);
        // A clock set back a day claims nothing.
        data._LastTime = DateTime.Now.AddDays(1).Ticks;
        Assert.True(data.LaunchDay(DateTime.Now));
        data._LastTime = new DateTime(2024, 2, 27).Ticks;
        Assert.Equal(3, data.SurplusOfMonth());
        MyStateManager.DeleteKey(key);
    }

    [Fact]
    public void TheDailyChallengeTierIsTheHighestReachedAndProgressStopsAtTheSumOfTheTiers()
    {
        var go = new UnityEngine.GameObject("MyGameConfig");
        MyGameConfig config = MyGameConfig.Instance = go.AddComponent<MyGameConfig>();
        config.MyNumericConfig = new GamePropNumericConfig { DailyChallengeMissionsConfig = new List<DailyChallengeConfig> { new DailyChallengeConfig {
            type = DailyChallengeType.Spin_Wheel, prizes = new[] { 1, 3, 5 }.Select(n => new DailyChallengePrize { needMissionItemCount = n }).ToList() } } };
        PlayerData d = PlayerData.CurPlayerData;
        d.DailyChallengeBeginTime = 0;
        Assert.False(config.DailyChallengeRecordIfNeed(DailyChallengeType.Spin_Wheel, 1));
        d.DailyChallengeBeginTime = DateTime.Now.Ticks;
        d.DailyChallengeCurIndex = 0;
        var tiers = new List<int>();
        foreach (int count in new[] { 0, 1, 2, 3, 4, 5, 9 })
        {
            d.DailyChallengeItemGetCount = count;
            tiers.Add(config.DailyChallengeIsPartComplete());
        }
        Assert.Equal(new[] { -1, 0, 0, 1, 1, 2, 2 }, tiers);
        // With every tier paid, only the mission's own items count, up to 1 + 3 + 5.
        d.DailyChallengePrizesIsGetted = new List<bool> { true, true, true };
        d.DailyChallengeItemGetCount = 4;
        Assert.False(config.DailyChallengeRecordIfNeed(DailyChallengeType.Coin_In, 1));
        Assert.True(config.DailyChallengeRecordIfNeed(DailyChallengeType.Spin_Wheel, 20));
        Assert.Equal(9, d.DailyChallengeItemGetCount);
        d.DailyChallengeBeginTime = 0;
        d.DailyChallengeItemGetCount = 0;
        d.DailyChallengePrizesIsGetted = new List<bool> { false, false, false };
        MyGameConfig.Instance = null;
        UnityEngine.Object.DestroyImmediate(go);
    }
}
