/*
 * Plays the game's Player through scripted command lists (waits, taps, clicks, key presses and
 * "show" dumps of the scene tree) and asserts on the text it prints, for achievements, the prize
 * cabinet, pig attire and scene switching. Most tests make a first run with Started, rewrite the
 * saved data with Save to set a level, coin, jewel or prize amount, then run the same
 * PlayerProcess again so the game loads that data. Several asserts compare positions in the output
 * or match across lines, so the order of the "show" commands is part of what is tested.
 */
using Xunit;
using static PlayerProcess;

/// Achievements, prize cabinet, pig attire and scene switching, played through the Player. A test
/// reaches a level or amount by editing the saved data of a first run; the game computes the rest.
public class ProgressJobTests
{

    [Fact]
    public void AchievementsRecordCompleteSortAndPayEachTierOnce()
    {
        var p = new PlayerProcess();
        // Below level 5 the achievement button only answers with this notice, and the run leaves
        // the saved data that the next line edits.
        Assert.Contains("\"Achievements open at level 5\"", p.Run(Started("click Canvas/Btn_Achievement", "frames 5", "show Canvas/Btn_Achievement", "quit")));
        // 5001 coins already meet all three Coin Keeper tiers, so three completion tips are
        // waiting on the next run.
        p.Save(PlayerKey, "Level=5", "CoinCount=5001");
        string tip = "Canvas/AchievementCompleteTip(Clone)", row = "Canvas/AchievementPopup(Clone)/Items/ContentTrans/AchievementPopupItem(Clone)";
        // The tip is shown and closed three times, once per tier, before the list is dumped; the
        // first row's reward button is then tapped four times, two at a time with a dump after
        // each pair.
        string output = p.Run("seconds 1", "tap 360 840", "seconds 2", "click Canvas/Btn_Achievement", "frames 5",
            "show " + tip, "click " + tip + "/Btn_Close", "frames 5", "show " + tip, "click " + tip + "/Btn_Close", "frames 5",
            "show " + tip, "click " + tip + "/Btn_Close", "frames 5", "show Canvas/AchievementPopup(Clone)/Items/ContentTrans",
            "click " + row + "/Btn_GetReward", "frames 5", "click " + row + "/Btn_GetReward", "frames 5", "show " + row,
            "click " + row + "/Btn_GetReward", "frames 5", "click " + row + "/Btn_GetReward", "frames 5", "show " + row,
            "show Canvas/CoinBar/Count", "show Canvas/JewelBar/Count", "quit");
        Assert.Contains("Title [Text] \"Coin Keeper  I\"", output);
        Assert.Contains("Title [Text] \"Coin Keeper  II\"", output);
        Assert.Contains("Title [Text] \"Coin Keeper  III\"", output);
        // Ordered by progress: the full bar first, then the one coin dropped, then the untouched.
        int list = output.IndexOf("> ContentTrans"), keeper = output.IndexOf("\"Coin Keeper  I\"", list);
        // Both searches start at the list dump, so tip text printed earlier cannot match.
        int dropper = output.IndexOf("\"Coin Dropper  I\"", list), hunter = output.IndexOf("\"Prize Hunter  I\"", list);
        Assert.True(list < keeper && keeper < dropper && dropper < hunter);
        // The one coin dropped by the tap counts toward Coin Dropper I.
        Assert.Contains("TargetText [Text] \"1/500\"", output);
        Assert.Contains("[AchievementPopupItem]\n  Complete\n", output);
        // Coin Keeper III is finished at 5000 held, so its target reads Complete and its reward is
        // 10.
        Assert.Contains("Title [Text] \"Coin Keeper  III\"\n  Desc [Text] \"Hold 5000 coins\"\n  TargetText [Text] \"Complete\"\n  RewardAmountText [Text] \"10\"", output);
        // 50 + 200 coins and 10 jewels, the last tap on a finished row paying nothing.
        Assert.Contains("Count [Text] \"5250\"", output);
        // A new game's 5 jewels, as the table tests show, plus the 10 paid.
        Assert.Contains("Count [Text] \"15\"", output);
    }

    [Fact]
    public void CabinetLightsOwnedPrizesAndSellsOnlyCopiesAboveTheGroupLevel()
    {
        var p = new PlayerProcess();
        // This run only creates the saved data that the next two lines overwrite.
        p.Run(Started("quit"));
        p.Save(PlayerKey, "CoinCount=80");
        // Group 1 holds all six items with a lowest count of 2, so its group level is 2; group 2
        // holds only item 6 and is not a full group.
        p.Save("FarmScene_Data", "MyPrizes=[{\"GroupID\":\"1\",\"ItemID\":\"1\",\"Count\":3},{\"GroupID\":\"1\",\"ItemID\":\"2\",\"Count\":2},{\"GroupID\":\"1\",\"ItemID\":\"3\",\"Count\":2},"
            + "{\"GroupID\":\"1\",\"ItemID\":\"4\",\"Count\":2},{\"GroupID\":\"1\",\"ItemID\":\"5\",\"Count\":2},{\"GroupID\":\"1\",\"ItemID\":\"6\",\"Count\":2},{\"GroupID\":\"2\",\"ItemID\":\"6\",\"Count\":1}]");
        // The tap at 360 788 opens item 2's sale panel and the tap at 83 788 opens item 1's; Sell
        // is clicked twice on item 1, then Btn_Next and the left arrow go to group 2 and back.
        string output = p.Run("seconds 1", "click Canvas/Btn_PrizeCabinet", "seconds 2", "show Canvas/Reward/Desc",
            "tap 360 788", "frames 30", "show Canvas/SellControl", "click Canvas/SellControl/Btn_Close", "frames 30",
            "tap 83 788", "frames 30", "show Canvas/SellControl/Price", "click Canvas/SellControl/Btn_Sell", "frames 5",
            "click Canvas/SellControl/Btn_Sell", "show Farm(Clone)/PRIZE_1_1", "click Canvas/SellControl/Btn_Close",
            "click Canvas/Btn_Next", "frames 60", "show Canvas/Reward/Desc", "show Farm(Clone)/PRIZE_2_5", "show Farm(Clone)/PRIZE_2_6",
            "key LeftArrow", "frames 60", "show Canvas/Reward/Desc", "click Canvas/Btn_Back", "seconds 2", "show Canvas/CoinBar/Count", "quit");
        // Item 2 (x2 at group level 2) keeps its copies; item 1 (x3) sells one for (7 - 1) * 2.
        Assert.Contains("Price [Text] \"10\"\n  Btn_Sell [Image, Button] (not interactable)", output);
        Assert.Contains("Price [Text] \"12\"", output);
        // After one sale item 1 is down to 2, equal to the group level, so the second Sell click
        // finds the button disabled.
        Assert.Contains("not interactable: Canvas/SellControl/Btn_Sell", output);
        Assert.Matches("PRIZE_1_1\n  PRIZE_1_1 \\[MeshRenderer, PrizeShowInCabinet, BoxCollider\\][^\n]*\n  Amount \\[TextMesh\\] \"x2\"", output);
        Assert.Contains("Desc [Text] \"Coin Walls stay up longer.\"", output);
        // PRIZE_2_5 is not owned, so its line is followed directly by the next dump with no Amount
        // child.
        Assert.Matches("PRIZE_2_5\n  PRIZE_2_5 \\[MeshRenderer, PrizeShowInCabinet, BoxCollider\\][^\n]*\n>", output);
        Assert.Contains("Amount [TextMesh] \"x1\"", output);
        // Group 1's description appears once on opening and once after the left arrow returns from
        // group 2.
        Assert.Equal(2, output.Split("Desc [Text] \"Increase Coin regeneration limit\"").Length - 1);
        // 80 coins plus the 12 from the one sale.
        Assert.Contains("Count [Text] \"92\"", output);
    }

    [Fact]
    public void PigWearsBoughtAndRushedAttireAndAFullSetAddsItsBonuses()
    {
        var p = new PlayerProcess();
        p.Run(Started("quit"));
        // Level 10 is below the level-12 set pieces, so each of them has to be rushed.
        p.Save(PlayerKey, "Level=10", "JewelCount=250", "CoinCount=80");
        var commands = new System.Collections.Generic.List<string> { "seconds 1", "click Canvas/Btn_PigAttire", "seconds 2" };
        // Each tab's third item is a Christmas set piece of level 12: rushed for its price + 10.
        foreach (string tab in new[] { "Tab_Clothes", "Tab_Hat", "Tab_Glass" })
            commands.AddRange(new[] { "click Canvas/" + tab, "click Canvas/Btn_Right", "click Canvas/Btn_Right", "click Canvas/Btn_Right", "click Canvas/Btn_Buy", "frames 5",
                "click Canvas/CommonBuyPopup(Clone)/CloseBtn", "frames 5", "show Canvas/LockPopup(Clone)/Buy", "click Canvas/LockPopup(Clone)/Buy", "frames 5" });
        commands.AddRange(new[] { "show Canvas", "show PigCreate", "click Canvas/Btn_Left", "click Canvas/Btn_Buy", "frames 5", "show Canvas/CommonBuyPopup(Clone)/_CountText",
            "click Canvas/Btn_Close", "seconds 2", "show Canvas/Level/Exp", "click Canvas/VideoButton/Btn_Video", "frames 2", "show Canvas/CoinBar/Count", "quit" });
        string output = p.Run(commands.ToArray());
        Assert.Contains("_ButtonText [Text] \"90\"", output);
        Assert.Contains("_ButtonText [Text] \"70\"", output);
        // 250 jewels less the 20 left means the three rushed pieces cost 230 in all.
        Assert.Contains("JewelBar [Image, Button]\n    Count [Text] \"20\"", output);
        Assert.Contains("Text [Text] \"Used\"\n  Desc [Text] \"Presbyopic Glasses\"", output);
        Assert.Contains("Tab_Glass [Image, Toggle] isOn=True", output);
        Assert.Contains("Tab_Hat [Image, Toggle] isOn=False", output);
        Assert.Contains("√ Christmas Hat\\n√ Presbyopic Glasses\\n√ Christmas Suit\\n\\nSet bonus active", output);
        Assert.Contains("Hat\n      Christmas hat [MeshRenderer]\n    Glass\n      Presbyopic glasses [MeshRenderer]\n    Clothes\n      yifu_Christmas [MeshRenderer]", output);
        // Round glasses cost 40 jewels: with 20 the jewel offer opens instead.
        Assert.Contains("_CountText [Text] \"15 Jewels\"", output);
        // 5 + 5 + 5 % from the pieces and 10 % from the set; the video pays 100 coins twice.
        Assert.Contains("Exp [Text] \"Exp +25%\"", output);
        Assert.Contains("Count [Text] \"280\"", output);
    }

    [Fact]
    public void BeachOpensAtLevelTenAndEachSceneKeepsItsOwnTable()
    {
        var p = new PlayerProcess();
        string scenes = "Canvas/SwitchScenePopup(Clone)/Scenes";
        string output = p.Run(Started("click Canvas/Btn_Scene", "frames 5", "show " + scenes, "click " + scenes + "/Beach", "frames 5", "show Canvas/Btn_Wheel/Count", "quit"));
        // Below level 10 the Beach entry carries a Lock child, and clicking it loads no scene.
        Assert.Contains("Beach [Button]\n    Lock", output);
        Assert.Contains("Count [Text] \"9/10\"", output);
        Assert.DoesNotContain("load scene Loading", output);
        // Level 10 unlocks the Beach for the second run.
        p.Save(PlayerKey, "Level=10");
        output = p.Run("seconds 1", "tap 360 840", "seconds 3", "click Canvas/Btn_Scene", "frames 5", "click " + scenes + "/Beach", "seconds 2",
            "show Canvas/Btn_Wheel/Count", "show BeachScene(Clone)/Prizes", "click Canvas/TipsPopup(Clone)/OKBtn", "frames 5",
            "click Canvas/Btn_Scene", "frames 5", "click " + scenes + "/Farm", "seconds 2", "show Canvas/Btn_Wheel/Count", "quit");
        // The farm's 30 coins and the one dropped are saved, the beach starts its own 30, and the
        // farm's 31 come back.
        Assert.Matches("(?s)Save Coins: 31\\n.*Count \\[Text\\] \"0/10\".*Save Coins: 30\\n.*Restore Coins: 31\\n.*Count \\[Text\\] \"9/10\"", output);
    }
}
