/*
 * Each test except the last runs the built Player through PlayerProcess with a command script,
 * usually after the Started prefix that closes the daily bonus, and checks the printed object tree
 * with substrings and regular expressions. Tests that call Run twice on one PlayerProcess share
 * its saved-data folder, so the second run sees what the first saved. The last test calls
 * PlayerData directly, with a MyGameConfig instance set up first and the shared static state put
 * back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static PlayerProcess;

/// Level-ups, spiders and carrots, prop tips, quitting, the error report and sound, played through
/// the Player, and PlayerData's level-up rule.
public class PlayJobTests
{
    [Fact]
    public void LevelUpShowsThePopupAndOkDropsTheRewardCoinAndAPrize()
    {
        // The first prize gives 20 exp, three bought ones (random kinds, so every name is tried) 60 more:
        // level 1 needs 30, level 2 needs 50, so exactly one level-up.
        var commands = new List<string>(Started("send Canvas CreatePrizeBuy")) { "send Canvas CreatePrizeBuy", "send Canvas CreatePrizeBuy" };
        // The bought prizes are random kinds, so all 24 names, groups 1 to 4 and items 1 to 6, are
        // triggered, and whichever ones exist get collected.
        for (int g = 1; g <= 4; g++) for (int i = 1; i <= 6; i++) commands.Add("trigger FarmScene(Clone)/Prizes/PRIZE_" + g + "_" + i + "(Clone) COIN_GET");
        // The popup and the prizes are shown before OK; the 30 frames after OK give the reward
        // coin and the prize time to drop before the scene is printed again.
        commands.AddRange(new[] { "frames 5", "show Canvas/LevelUpPopup(Clone)", "show FarmScene(Clone)/Prizes", "click Canvas/LevelUpPopup(Clone)/Btn_OK", "frames 30", "show Canvas", "show FarmScene(Clone)" });
        string o = new PlayerProcess().Run(commands.ToArray());
        Assert.Contains("Text_Level [Text] \"2\"", o);
        Assert.Contains("Image_Reward2 [Image] sprite=LongPush", o);
        Assert.Contains("Text [Text] \"Level 2\"", o);
        Assert.Contains("COIN_PLATE_LONG(Clone)", o);
        Assert.Contains("New clothes for your pig are unlocked!", o);
        // The prizes listed before OK (two spaces in) and after it (four spaces in, under the scene).
        Assert.Equal(Regex.Matches(o, "^  PRIZE_", RegexOptions.Multiline).Count + 1, Regex.Matches(o, "^    PRIZE_", RegexOptions.Multiline).Count);
    }

    [Fact]
    public void PowerUpsCountDownActAndOfferToBuyWhenNoneAreLeft()
    {
        string o = new PlayerProcess().Run(Started("click Canvas/Btn_Spider", "show Canvas/Btn_Spider", "show Canvas/SpiderTip",
            "tap 310 340", "show Canvas/SpiderTip", "seconds 2", "tap 360 840", "show Canvas/CoinBar/Count",
            "send Spider Catched", "seconds 4", "tap 360 840", "show Canvas/CoinBar/Count",
            "click Canvas/Btn_LongPush", "show FarmScene(Clone)/PushPlate", "trigger FarmScene(Clone)/PushPlate FarmScene(Clone)/PP_F_L", "show FarmScene(Clone)/PushPlate",
            "click Canvas/Btn_Carrot", "click Canvas/Btn_Carrot", "click Canvas/Btn_Carrot", "frames 5", "show Canvas"));
        // Right after the click, the spider button reads one left with a 24 s timer.
        Assert.Contains("Count [Text] \"1\"\n  RemainTime [Text] \"24s\"", o);
        Assert.Contains("> SpiderTip [Image]\n> tapped 310 340\n> error: no active object Canvas/SpiderTip", o);
        // The spider holds the game until it has thrown the coin; then a tap drops one again.
        Assert.Contains("> Count [Text] \"95\"", o);
        Assert.Contains("> Count [Text] \"94\"", o);
        // Once Btn_LongPush is clicked, the push plate prints as playing.
        Assert.Contains("MeshRenderer] rot=(90.0, 0.0, 0.0) playing\n  Light [Light]", o);
        // Once the plate enters PP_F_L, its line no longer ends in "playing".
        Assert.Contains("entered FarmScene(Clone)/PP_F_L\n> PushPlate [PushPlate, Rigidbody, BoxCollider, AudioSource, MeshRenderer] rot=(90.0, 0.0, 0.0)\n", o);
        // After three carrot clicks the count reads 0 and the buy popup offers 5 carrots.
        Assert.Contains("Btn_Carrot [Image, Button]\n    Count [Text] \"0\"", o);
        Assert.Contains("_CountText [Text] \"5 Carrots\"", o);
    }

    [Fact]
    public void FirstPropCoinShowsItsTipWithTheSwitchAndATappedHintStaysHidden()
    {
        var p = new PlayerProcess();
        // Sixty taps, 40 frames apart, keep coins falling long enough for the tips popup to be up
        // before it is shown.
        string o = p.Run(Started("click Canvas/TapHereTip").Concat(Enumerable.Repeat(new[] { "tap 360 840", "frames 40" }, 60).SelectMany(c => c))
            .Concat(new[] { "show Canvas/TipsPopup(Clone)", "click Canvas/TipsPopup(Clone)/ToggleBtn", "quit" }).ToArray());
        Assert.Matches("TipsPopup\\(Clone\\) \\[Popup, TipsPopUp\\]\n.*\n  MessageText \\[Text\\] \"[^\"]+\"", o);
        Assert.Contains("ToggleBtn [Toggle] isOn=False", o);
        Assert.Contains("ToggleBtn (isOn True)", o);
        // A second run on the same data folder shows the tapped hint at alpha 0, so the tap was
        // saved.
        Assert.Contains("TapHereTip [Image, TipTapHere, Button] alpha=0\n", p.Run("seconds 1", "show Canvas/TapHereTip"));
    }

    [Fact]
    public void BackKeyOpensTheQuitDialogThatCancelsOrEndsTheApp()
    {
        string o = new PlayerProcess().Run("seconds 1", "key Escape", "key Escape", "show Quit", "click Quit/Btn_Cancel", "show Quit",
            "key Escape", "click Quit/Btn_Quit", "show Canvas");
        // Escape is pressed three times but the scene loads only twice: the second press, with the
        // dialog already open, loads nothing more.
        Assert.Equal(2, Regex.Matches(o, "load scene Quit \\(additive\\)").Count);
        Assert.Contains("> Quit [Canvas, QuitScene]\n  Btn_Quit [Image, Button]\n  Btn_Cancel [Image, Button]", o);
        // This error comes from "show Quit" after Cancel, when the dialog is gone.
        Assert.Contains("error: no active object Quit", o);
        Assert.Contains("[Application] Quit", o);
        // Once Btn_Quit ends the app, the final "show Canvas" prints no Canvas.
        Assert.DoesNotContain("> Canvas [Canvas, PlayScene]", o);
    }

    [Fact]
    public void TheEleventhLoggedErrorAsksToSendAReport()
    {
        var commands = new List<string>(Started());
        // With no spider present, each send throws a logged NullReferenceException; ten of them
        // open no popup, which the error at 334 confirms.
        commands.AddRange(Enumerable.Repeat("send Spider Catched", 10));
        commands.AddRange(new[] { "frames 5", "show Canvas/TipsPopup(Clone)", "send Spider Catched", "frames 5", "click Canvas/TipsPopup(Clone)/OKBtn" });
        string o = new PlayerProcess().Run(commands.ToArray());
        Assert.Equal(11, Regex.Matches(o, "\\[Exception\\] NullReferenceException").Count);
        Assert.Contains("error: no active object Canvas/TipsPopup(Clone)", o);
        Assert.Contains("[Application] OpenURL mailto:feedback@mail.example?subject=RoyalCoin_v1.0.0_Android", o);
    }

    [Fact]
    public void MusicFollowsTheSceneAndItsSwitchAndEffectsPlayOnlyWithSoundOn()
    {
        var p = new PlayerProcess();
        // The six taps make the SoundManager play the coin-in effect; then both switches in the
        // settings popup are turned off.
        string o = p.Run(Started("show BackgroundMusic").Concat(Enumerable.Repeat("tap 360 840", 6)).Concat(new[] { "show SoundManager",
            "click Canvas/Btn_Setting", "frames 5", "click Canvas/SettingPopup(Clone)/_BackgroundMusicToggle", "click Canvas/SettingPopup(Clone)/_MusicToggle", "frames 2", "show BackgroundMusic", "quit" }).ToArray());
        Assert.Contains("> BackgroundMusic [AudioSource, BackgroundMusic] playing=Farm\n", o);
        Assert.Contains("> SoundManager [AudioSource, SoundManager] playing=AUDIO_COIN_IN_CD", o);
        // With music off, Farm keeps playing at volume 0.
        Assert.Contains("> BackgroundMusic [AudioSource, BackgroundMusic] playing=Farm volume=0", o);
        // The switches were saved, so in the second run the same six taps play no effect.
        o = p.Run(new[] { "seconds 1" }.Concat(Enumerable.Repeat("tap 360 840", 6)).Concat(new[] { "show SoundManager" }).ToArray());
        Assert.Contains("> SoundManager [AudioSource, SoundManager]\n", o);
    }

    [Fact]
    public void ExperienceLevelsUpOnceACallDropsTheSurplusAndStopsAtSixty()
    {
        // The instance is set and GetConfigString called before any PlayerData call; the finally
        // block clears it so that later tests start without it.
        MyGameConfig config = new GameObject("MyGameConfig").AddComponent<MyGameConfig>();
        MyGameConfig.Instance = config;
        config.GetConfigString();
        try
        {
            PlayerData data = new PlayerData { Level = 1 };
            // 29 is below the 30 that level 1 needs, so there is no level-up and the bar reads
            // 29/30, about 0.967.
            Assert.False(data.AddExp(29));
            Assert.Equal(29f / 30f, data.CurExpPercent(), 3);
            // 129 exp would cover levels 1 and 2 (30 + 50), yet only one level is gained and nothing kept.
            Assert.True(data.AddExp(100));
            Assert.Equal(2, data.Level);
            Assert.Equal(0f, data.CurExp);
            Assert.Equal(50, data.CurLevelUpNeedExp());
            data.Level = 59;
            Assert.Equal(1190, data.CurLevelUpNeedExp());
            // Level 59 needs 1190 exp, so 5000 reaches level 60.
            Assert.True(data.AddExp(5000));
            Assert.Equal(60, data.Level);
            // At 60 no exp counts: CurExp stays 0, the need is 0 and the bar reads full.
            Assert.False(data.AddExp(5000));
            Assert.Equal(60, data.Level);
            Assert.Equal(0f, data.CurExp);
            Assert.Equal(0, data.CurLevelUpNeedExp());
            Assert.Equal(1f, data.CurExpPercent());
        }
        finally
        {
            MyGameConfig.Instance = null;
            Object.DestroyImmediate(config.gameObject);
            // AddExp recorded Level_Reach in the shared achievement data; the value is removed at
            // the key's index before the key goes, keeping the two parallel lists aligned.
            var progress = AchievementData.Current().Data;
            progress._values.RemoveAt(progress._keys.IndexOf(AchievementType.Level_Reach));
            progress._keys.Remove(AchievementType.Level_Reach);
        }
    }
}
