using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerProcess;

/// The table jobs (start, drop, coin won or lost, prize won or lost, rain, shake and big coins),
/// played through the Player.
public class TableJobTests
{
    /// The coin (or prize) of that name falls into the collector, or with `into` elsewhere.
    static string Fall(string name, string into = "COIN_GET")
    {
        return "trigger FarmScene(Clone)/" + (name.StartsWith("PRIZE") ? "Prizes/" : "Coins/") + name + "(Clone) " + into;
    }

    /// How often `what` occurs in each shown "Coins" list, in order.
    static int[] Counts(string output, string what)
    {
        return output.Split("\n> ").Where(s => s.StartsWith("Coins\n")).Select(s => Regex.Matches(s, Regex.Escape(what)).Count).ToArray();
    }

    /// Edits the farm's saved table (first match of each pair), as a table left by earlier play.
    static string Farm(PlayerProcess p, params string[] fromTo)
    {
        return p.Edit("FarmScene_Data", farm =>
        {
            for (int i = 0; i + 1 < fromTo.Length; i += 2)
            {
                int at = farm.IndexOf(fromTo[i]);
                farm = farm.Substring(0, at) + fromTo[i + 1] + farm.Substring(at + fromTo[i].Length);
            }
            return farm;
        });
    }

    /// A table saved by a first run whose first plain coins are of the given types.
    static PlayerProcess TableWith(params int[] types)
    {
        var p = new PlayerProcess();
        p.Run(Started("quit"));
        Farm(p, types.SelectMany(t => new[] { "\"Type\":0,", "\"Type\":" + t + "," }).ToArray());
        return p;
    }

    [Fact]
    public void FirstRunSeedsTheTableAndALaterRunRestoresIt()
    {
        var p = new PlayerProcess();
        string first = p.Run("show", "frames 5", "show Canvas", "show FarmScene(Clone)/Coins", "show FarmScene(Clone)/Prizes", "show Machine", "tap 360 840", "pause");
        Assert.Contains("LoadingText [Text] \"Loading . . .\"", first);
        Assert.Contains("CoinBar [Image, Button]\n    Count [Text] \"80\"", first);
        Assert.Contains("JewelBar [Image, Button]\n    Count [Text] \"5\"", first);
        Assert.Equal(new[] { 29 }, Counts(first, "COIN_NORMAL(Clone)"));
        Assert.Equal(new[] { 1 }, Counts(first, "COIN_SLOTGAME(Clone)"));
        Assert.Contains("Prizes\n  PRIZE_1_1(Clone)", first);
        // Config.json's MachineInclineAngle.
        Assert.Contains("> Machine [Machine] rot=(5.0, 0.0, 0.0)", first);

        string later = p.Run("frames 5", "show Canvas/CoinBar", "show FarmScene(Clone)/Coins");
        Assert.Contains("Restore Coins: 31", later);
        Assert.Contains("Count [Text] \"79\"", later);
        Assert.Equal(new[] { 29 }, Counts(later, "COIN_NORMAL(Clone)"));
        Assert.Equal(new[] { 1 }, Counts(later, "COIN_SILVER(Clone)"));
    }

    [Fact]
    public void DropsCostACoinAndASlotThenRatePopupOnceAndNeedCoinsEverySecondTap()
    {
        var c = new List<string>(Started()) { "tap 360 840", "tap 100 840", "show Canvas/CoinBar", "show Canvas/CoinsIn", "seconds 2.7", "show Canvas/CoinsIn" };
        // 94 more drops at the slots' pace, closing each first-time coin help; the last one comes
        // before the first coin regenerated since the balance fell below 50.
        for (int i = 2; i <= 95; i++) c.AddRange(new[] { "tap 360 840", "frames 32", "click Canvas/TipsPopup(Clone)/OKBtn" });
        c.AddRange(new[] { "show Canvas/CoinBar", "show FarmScene(Clone)/Coins", "show FarmScene(Clone)/Prizes",
            "tap 360 840", "frames 5", "show Canvas/RatePopup(Clone)", "click Canvas/RatePopup(Clone)/Btn_Close",
            "tap 360 840", "frames 5", "show Canvas/NeedCoinsTip(Clone)", "tap 360 840", "frames 5", "show Canvas/NeedCoinsTip(Clone)" });
        string said = new PlayerProcess().Run(c.ToArray());

        Assert.Contains("Count [Text] \"94\"", said);
        Assert.Contains("  4 [Image]\n  5\n", said);
        Assert.Contains("  5 [Image]\n", said);
        Assert.Contains("Count [Text] \"0\"", said);
        // Silver on the first and every 10th drop, a prop coin every 20th, a prize every 30th.
        Assert.Equal(new[] { 114 }, Counts(said, "COIN_NORMAL(Clone)"));
        Assert.Equal(new[] { 10 }, Counts(said, "COIN_SILVER(Clone)"));
        Assert.Equal(new[] { 129 }, Counts(said, "(Clone)"));
        Assert.Equal(4, Regex.Matches(said, "  PRIZE_").Count);
        Assert.Contains("> RatePopup(Clone) [Popup, RatePopup]", said);
        Assert.Contains("error: no active object Canvas/NeedCoinsTip(Clone)", said);
        Assert.Contains("NeedCoinsTip(Clone) [Popup, NeedCoinsPopup]", said);
    }

    [Fact]
    public void ACoinIsWonOnceByItsTypeOrLostInTheWater()
    {
        // Experience, jewel, spider, silver and big coins on the saved table.
        string said = TableWith(3, 5, 15, 2, 1).Run("frames 5",
            Fall("COIN_EXP_SMALL"), Fall("COIN_JEWEL"), Fall("COIN_SPIDER"), Fall("COIN_NORMAL"), Fall("COIN_BIG"),
            Fall("COIN_NORMAL"), "show Canvas/CurGetCoins", Fall("COIN_SILVER", "Water"), "show", Fall("COIN_SILVER"),
            "seconds 3", "show Canvas");
        Assert.Contains("CurGetCoins [Text] \"+3\"", said);
        Assert.Contains("WaterEffect(Clone) [ParticleSystem]", said);
        Assert.Contains("CoinBar [Image, Button]\n    Count [Text] \"98\"", said);
        Assert.Contains("JewelBar [Image, Button]\n    Count [Text] \"6\"", said);
        Assert.Contains("Btn_Spider [Image, Button]\n    Count [Text] \"3\"", said);
        Assert.Contains("ExpBar [ProgressBar]\n      Fill [Image] fill=0.33", said);
    }

    [Fact]
    public void APrizeIsCollectedOnceOrCountedAsLost()
    {
        var p = TableWith();
        string others = string.Concat(Enumerable.Range(2, 5).Select(i => "{\"GroupID\":\"1\",\"ItemID\":\"" + i + "\",\"Count\":1},"));
        Farm(p, "\"MyPrizes\":[", "\"MyPrizes\":[" + others);
        string won = p.Run("frames 5", Fall("PRIZE_1_1"), Fall("PRIZE_1_1"), "seconds 1.5", "show",
            "click Canvas/PrizeCollectionCompletePopup(Clone)/Btn_Close", "frames 5", "show Canvas/TipsPopup(Clone)");
        Assert.Single(Regex.Matches(won, "Prize new set 1"));
        Assert.Contains("SHOW_PRIZE_1_1(Clone)", won);
        Assert.Contains("ExpBar [ProgressBar]\n      Fill [Image] fill=0.67", won);
        Assert.Contains("Btn_PrizeCabinet [Image, Button]\n    New [Image]", won);
        Assert.Contains("NewAmount [Image]\n      Count [Text] \"1\"", won);
        Assert.Contains("DescText [Text] \"Increase Coin regeneration limit\"", won);
        Assert.Contains("MessageText [Text] \"A new prize for your cabinet!\"", won);

        string lost = new PlayerProcess().Run(Started(Fall("PRIZE_1_1", "Water"), Fall("PRIZE_1_1"), "seconds 1",
            "click Canvas/Btn_Setting", "frames 5", "click Canvas/SettingPopup(Clone)/Btn_Statistics", "frames 5", "show Canvas"));
        Assert.Contains("ExpBar [ProgressBar]\n      Fill [Image] fill=0\n", lost);
        Assert.Contains("_PrizeCount [Text] \"3\"", lost);
        Assert.Contains("_DropPrizeCount [Text] \"1\"", lost);
    }

    [Fact]
    public void RainBigCoinsAndShakeFallOneByOneAndPushTheCoins()
    {
        // Coin rain, jewel rain, shake and big-coin coins on the saved table.
        var p = TableWith(7, 8, 9, 10);
        string said = p.Run("frames 5", Fall("COIN_RAIN"), "frames 30", "show FarmScene(Clone)/Coins", "seconds 2",
            "show FarmScene(Clone)/Coins", Fall("COIN_PROP_BIG"), Fall("COIN_JEWEL_RAIN"), "seconds 1.1",
            "show FarmScene(Clone)/Coins", "seconds 2", "show FarmScene(Clone)/Coins", Fall("COIN_SHAKE"), "seconds 3.2", "quit");
        Assert.Equal(new[] { 29, 40, 40, 40 }, Counts(said, "COIN_NORMAL(Clone)"));
        Assert.Equal(new[] { 0, 0, 1, 3 }, Counts(said, "COIN_BIG(Clone)"));
        Assert.Equal(new[] { 0, 0, 3, 3 }, Counts(said, "COIN_JEWEL(Clone)"));
        // The shakes are used up and every coin still in play was pushed upward.
        string farm = Farm(p);
        Assert.Contains("\"ShakeWaitDoCount\":0", farm);
        var inPlay = JsonNode.Parse(farm)["CoinsStoreData"].AsArray().Where(c => !(bool)c["IsGet"]).ToList();
        Assert.Equal(47, inPlay.Count);
        Assert.All(inPlay, c => Assert.True((float)c["Velocity"]["y"] > 0));
    }
}
