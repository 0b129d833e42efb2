/*
 * Drives the game through PlayerProcess scripts of clicks, taps, waits and show commands, and
 * checks the text each Run returns for on-screen values and logged calls; the last three tests
 * call library classes in this process instead. Tables starts a TableService process on a loopback
 * port and maps the game's table address to it through UNITY_URL_MAP, which the web stub's Map
 * reads. Uploads therefore land in a temporary JSON file that the cloud save and statistics tests
 * read back with Rows. Each Tables owns its server and its file, so it is used inside a using
 * block that kills the one and deletes the other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static PlayerProcess;

/// Settings, social, cloud save and play statistics from the Player, and the library calls
/// in-process.
public class CloudJobTests
{
    /// <summary>
    /// Clicks the connect button of the social popup; the social and cloud save tests use it to
    /// sign in.
    /// </summary>
    const string Connect = "click Canvas/FacebookConnectPopup(Clone)/Btn_Connect";
    const string Dev = "Canvas/DevDebugPopup(Clone)";

    /// Starts the table server on a free loopback port with its own file, and points the game's
    /// table endpoint at it in each player's settings.
    sealed class Tables : IDisposable
    {
        /// <summary>
        /// A fresh GUID gives each instance its own file, so tests that run at the same time never
        /// share rows; Dispose deletes it.
        /// </summary>
        public readonly string File = Path.Combine(Path.GetTempPath(), "coinpusher-tables-" + Guid.NewGuid().ToString("N") + ".json");
        readonly Process server;
        readonly int port;

        public Tables()
        {
            port = FreePort();
            // The server gets the port and the file path as arguments, and its output is
            // redirected so the constructor can wait for it to start.
            server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "TableService.dll") + "\" " + port + " \"" + File + "\"")
            { RedirectStandardOutput = true, UseShellExecute = false });
            string line;
            // Blocks until the server prints a line containing "listening", so the first request
            // does not reach a closed port; if the output ends first, the loop ends too.
            while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
            // Reads the rest of the output in the background so the server never stalls on a full
            // pipe.
            server.StandardOutput.ReadToEndAsync();
        }

        public PlayerProcess Player()
        {
            var p = new PlayerProcess();
            p.Env["UNITY_URL_MAP"] = "https://coinpusherexample.table.core.windows.net/=http://127.0.0.1:" + port + "/";
            return p;
        }

        public List<JsonElement> Rows(string table)
        {
            // Reads the whole file on each call, so it sees rows written since the last call; rows
            // are cloned because the document is disposed at the end of the using, and a table
            // with no rows yet gives an empty list.
            using (JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(File)))
                return doc.RootElement.TryGetProperty(table, out JsonElement rows) ? rows.EnumerateArray().Select(r => r.Clone()).ToList() : new List<JsonElement>();
        }

        public void Dispose()
        {
            // Kill(true) also ends any child processes before the file is removed.
            server.Kill(true);
            server.Dispose();
            System.IO.File.Delete(File);
        }
    }

    [Fact]
    public void SettingsSwitchesRateOnceHelpStatisticsAndDeveloperTools()
    {
        string s = "Canvas/SettingPopup(Clone)";
        string screen = new PlayerProcess().Run(Started("click Canvas/Btn_Setting", "frames 3", "click " + s + "/_MusicToggle", "click " + s + "/Btn_FeedBack",
            "click " + s + "/Btn_RateUS", "pause", "resume", "frames 5", "show Canvas/CoinBar/Count",
            "click Canvas/Btn_Setting", "frames 3", "click " + s + "/Btn_RateUS", "pause", "resume", "frames 5", "show Canvas/CoinBar/Count",
            "click " + s + "/Btn_Feature", "frames 3", "click Canvas/TipsPopup(Clone)/RightBtn", "show Canvas/TipsPopup(Clone)/MessageText",
            "click Canvas/TipsPopup(Clone)/OKBtn", "frames 3", "click Canvas/Btn_Setting", "frames 3", "show " + s + "/_MusicToggle",
            "click " + s + "/Btn_Statistics", "frames 3", "show Canvas/StatisticsPopup(Clone)/_PrizeCount",
            "click Canvas/StatisticsPopup(Clone)/Btn_Close", "frames 3", "click Canvas/Btn_Setting", "frames 3",
            "click " + s + "/Btn_DevDebug", "frames 3", "click " + Dev + "/AddJewel", "show " + Dev + "/_JewelText",
            "click " + Dev + "/Download", "frames 30", "show Canvas"));
        Assert.Contains("OpenURL mailto:feedback@mail.example", screen);
        Assert.Contains("OpenURL market://details?id=com.coinpusher.game", screen);
        // 80 + the day's 15 + 50 for the first rating only.
        Assert.Contains("Count [Text] \"145\"", screen);
        Assert.DoesNotContain("\"195\"", screen);
        // The help view's right button goes on from the first tip (big prop coin) to the second.
        Assert.Contains("MessageText [Text] \"Gives experience.\"", screen);
        // One click turns music off, and the setting still shows off after the popup is reopened.
        Assert.Contains("_MusicToggle [Toggle] isOn=False", screen);
        Assert.Contains("_PrizeCount [Text] \"3\"", screen);
        Assert.Contains("_JewelText [Text] \"105\"", screen);
        // An empty user id downloads nothing; the popup closes.
        Assert.DoesNotContain("Azure GET", screen);
        Assert.DoesNotContain("DevDebugPopup(Clone) [", screen);
    }

    [Fact]
    public void SocialConnectPaysOnceAndTheInboxShowsScoresGiftsAndInvites()
    {
        var p = new PlayerProcess();
        Directory.CreateDirectory(p.DataDir);
        // The keys are request paths, each with the data the checks below expect: Pat's own score
        // of 195, Ann's score of 300, one request from Bob and one invitable friend, Cat.
        p.Env["FB_GRAPH"] = Path.Combine(p.DataDir, "graph.json");
        File.WriteAllText(p.Env["FB_GRAPH"], "{\"/me\": {\"id\": \"10000000001\", \"name\": \"Pat\"},"
            + "\"/me/friends\": {\"data\": [{\"id\": \"201\", \"name\": \"Ann\"}, {\"id\": \"202\", \"name\": \"Bob\"}]},"
            + "\"/app/scores\": {\"data\": [{\"score\": 300, \"user\": {\"id\": \"201\", \"name\": \"Ann\"}}, {\"score\": 195, \"user\": {\"id\": \"10000000001\", \"name\": \"Pat\"}}]},"
            + "\"/me/apprequests\": {\"data\": [{\"id\": \"req1\", \"from\": {\"id\": \"202\", \"name\": \"Bob\"}}]},"
            + "\"/me/invitable_friends\": {\"data\": [{\"id\": \"inv1\", \"name\": \"Cat\"}]}}");
        string gifts = "Canvas/FacebookInboxPopup(Clone)/Content/GiftsObject";
        string screen = p.Run(Started("click Canvas/Btn_Facebook", "frames 3",
            "show Canvas/FacebookConnectPopup(Clone)", Connect, "seconds 1", "show Canvas/FacebookInboxPopup(Clone)/Content/FriendsObject",
            "click Canvas/FacebookInboxPopup(Clone)/Content/GiftButton", "show " + gifts,
            "click " + gifts + "/GiftContent/FacebookInboxPopupItem(Clone)/Btn_ButtonClick", "frames 2",
            "click " + gifts + "/GiftContent/FacebookInboxPopupItem(Clone)/Btn_ButtonClick",
            "click " + gifts + "/GiftContent/FacebookInboxPopupItemAll(Clone)/Btn_ButtonClick", "click " + gifts + "/SendButton", "frames 2",
            "show Canvas/CoinBar/Count"));
        Assert.Contains("LaterObject [Button]", screen);
        Assert.Contains("[FB] POST /me/scores score=195", screen);
        // The save of this user is asked for (offline here).
        Assert.Contains("Azure GET FashionCoinSynchronization() failed", screen);
        // Friends are listed with their scores, and the signed-in user, Pat, is left out.
        Assert.Contains("NameText [Text] \"Ann\"\n      CoinText [Text] \"300\"", screen);
        Assert.DoesNotContain("NameText [Text] \"Pat\"", screen);
        // The gift request came without a message.
        Assert.Contains("ClickButtonText [Text] \"COLLECT\"", screen);
        // Collecting the gift removes request req1.
        Assert.Contains("[FB] DELETE req1", screen);
        Assert.Contains("AppRequest message=\"Let's play games.\" to=inv1", screen);
        // The trailing invite-all entry asks with no recipients; the player picks them.
        Assert.Contains("AppRequest message=\"Let's play games.\" to= ", screen);
        Assert.Contains("AppRequest message=\"send you 5 coins\" to=201,202", screen);
        // 80 + the day's 15 + 100 for the first connect + 5 for the gift.
        Assert.Contains("Count [Text] \"200\"", screen);
        // At the next start the collected gift is gone and the invited friend is not offered again.
        screen = p.Run("frames 2", "seconds 1", "click Canvas/Btn_Facebook", "frames 3",
            "click Canvas/FacebookInboxPopup(Clone)/Content/GiftButton", "frames 2", "show " + gifts);
        Assert.Contains("GiftContent", screen);
        Assert.DoesNotContain("COLLECT", screen);
        Assert.DoesNotContain("\"Cat\"", screen);
    }

    [Fact]
    public void CloudSaveAsksLocalOrServerAndKeepsTheChoice()
    {
        using (var tables = new Tables())
        {
            // Two players share one table server, as two devices of the same user.
            PlayerProcess a = tables.Player(), b = tables.Player();
            // Device a signs in with 195 coins and drops two coins with the taps, leaving 193.
            a.Run(Started("click Canvas/Btn_Facebook", "frames 3", Connect, "seconds 1",
                "click Canvas/FacebookInboxPopup(Clone)/Btn_Close", "tap 360 840", "frames 10", "tap 360 840", "seconds 1", "pause", "seconds 1", "quit"));
            // A save is stamped to the second: the next one must be at least a second later.
            System.Threading.Thread.Sleep(1100);
            // Another device of the same user gets the newer server save (193 coins) and takes it;
            // then it drops a coin and uploads by id 42 from the developer tools.
            string screen = b.Run(Started("click Canvas/Btn_Facebook", "frames 3", Connect, "seconds 1",
                "click Canvas/FacebookInboxPopup(Clone)/Btn_Close", "frames 3", "show Canvas/SynchronizationPopUp(Clone)",
                "click Canvas/SynchronizationPopUp(Clone)/_Server/UseDataVersion", "seconds 1", "show Canvas/CoinBar/Count",
                "tap 360 840", "seconds 1", "click Canvas/Btn_Setting", "frames 3", "click Canvas/SettingPopup(Clone)/Btn_DevDebug", "frames 3",
                "send " + Dev + "/_UserIdText set_text 42", "click " + Dev + "/Upload", "seconds 1"));
            // Device b's own version shows 195: 80 + the day's 15 + 100 for the first connect.
            Assert.Contains("_Local [SynchronizationVersionControl]\n    UseDataVersion [Button]\n    _LevelText [Text] \"1\"\n    _LevelJinduText [Text] \"0.00%\"\n    _CoinText [Text] \"195\"", screen);
            Assert.Contains("_CoinText [Text] \"193\"", screen);
            // Three pieces mean two scene loads in this run: one at start and one after the server
            // version is taken.
            Assert.Equal(3, screen.Split("[Engine] load scene Play").Length);
            Assert.Contains("Count [Text] \"193\"", screen);
            // The table server stores each property as an array, so the id is read from element 0.
            Assert.Contains(tables.Rows("FashionCoinSynchronization"), r => r.GetProperty("PartitionKey")[0].GetString() == "42");
            // The first device downloads save 42 by id and keeps its own.
            screen = a.Run("frames 2", "seconds 1", "show Canvas/SynchronizationPopUp(Clone)", "click Canvas/Btn_Setting", "frames 3",
                "click Canvas/SettingPopup(Clone)/Btn_DevDebug", "frames 3", "send " + Dev + "/_UserIdText set_text 42", "click " + Dev + "/Download",
                "seconds 1", "show Canvas/SynchronizationPopUp(Clone)/_Server/_CoinText", "click Canvas/SynchronizationPopUp(Clone)/_Local/UseDataVersion",
                "seconds 1", "show Canvas/CoinBar/Count");
            // Its own save, uploaded last, asks nothing at start.
            Assert.Contains("error: no active object Canvas/SynchronizationPopUp(Clone)\n", screen);
            // 192 is the 193 that b took, minus the one coin it dropped before uploading.
            Assert.Contains("_CoinText [Text] \"192\"", screen);
            Assert.Contains("Count [Text] \"193\"", screen);
            // Keeping the local version loads the scene only once, at start.
            Assert.Single(screen.Split("[Engine] load scene Play").Skip(1));
        }
    }

    [Fact]
    public void PlayStatisticsMergeOneRowPerDevice()
    {
        using (var tables = new Tables())
        {
            tables.Player().Run(Started("pause", "seconds 1", "resume", "tap 360 840", "seconds 1", "pause", "seconds 1"));
            // Two pauses in one run still leave a single row for this device.
            JsonElement row = Assert.Single(tables.Rows("CoinDozerUserBasicData"));
            Assert.Equal("English", row.GetProperty("PartitionKey")[0].GetString());
            // 80 + the day's 15, minus the one coin dropped by the tap, gives 94; the values are
            // stored as strings.
            Assert.Equal("94", row.GetProperty("GoldCoin")[0].GetString());
            Assert.Equal("1", row.GetProperty("Level")[0].GetString());
            Assert.Equal("Android", row.GetProperty("Platform")[0].GetString());
        }
    }

    [Fact]
    public void XmlReaderSerializableDictionaryAndHelper()
    {
        MyTest test = (MyTest)XmlReader.DeserializeObject("<MyTest><Name>Ann</Name><Age>7</Age></MyTest>");
        Assert.Equal("Ann", test.Name);
        Assert.Equal(7, test.Age);
        // A document with a DOCTYPE must throw, not resolve the entity that reads a local file.
        Assert.Throws<InvalidOperationException>(() => XmlReader.DeserializeObject("<!DOCTYPE MyTest [<!ENTITY e SYSTEM \"file:///etc/passwd\">]><MyTest><Name>&e;</Name></MyTest>"));

        // Two keys but one value: the assertions below require a Count of 2, 1 for "a", 0 rather
        // than an exception for a missing key, and an Add of an existing key that neither throws
        // nor overwrites.
        var map = JsonUtility.FromJson<SerializableDictionary<string, int>>("{\"_keys\":[\"a\",\"b\"],\"_values\":[1]}");
        Assert.Equal(2, map.Count);
        Assert.Equal(1, map["a"]);
        Assert.Equal(0, map["missing"]);
        map.Add("a", 9);
        Assert.Equal(1, map["a"]);
        // Null key and value lists give an empty map.
        Assert.Equal(0, new SerializableDictionary<string, int> { _keys = null, _values = null }.Count);

        Assert.Equal(12, Helper.GetIntNumber("Level 12"));
        // Only the first run of digits counts: "1.5 coins" gives 1, and "v1.2.3" gives 0, as null
        // does.
        Assert.Equal(1, Helper.GetIntNumber("1.5 coins"));
        Assert.Equal(0, Helper.GetIntNumber("v1.2.3"));
        Assert.Equal(0, Helper.GetIntNumber(null));
        var effect = new GameObject("Effect");
        var spark = new GameObject("Spark", typeof(ParticleSystem));
        spark.transform.SetParent(effect.transform, false);
        spark.SetActive(false);
        // Two calls multiply the child's scale twice, 1 × 2 × 2 = 4, even though the child is
        // inactive; the root's own scale stays at one.
        Helper.ScaleParticleSystem(effect, 2);
        Helper.ScaleParticleSystem(effect, 2);
        Assert.Equal(new Vector3(4, 4, 4), spark.transform.localScale);
        Assert.Equal(Vector3.one, effect.transform.localScale);
        UnityEngine.Object.DestroyImmediate(effect);
    }

    [Fact]
    public void SpineScaleMultipliesAndShearAddsToTheSetupPose()
    {
        var skeleton = new Skeleton();
        // The setup pose and the current pose both start at scale 2 and shear 10.
        var bone = new Bone { data = new BoneData { scaleX = 2, scaleY = 2, shearX = 10, shearY = 10 }, scaleX = 2, scaleY = 2, shearX = 10, shearY = 10 };
        skeleton.bones.Items[0] = bone;
        // Frames [time, x, y] at times 1 and 2.
        var scale = new ScaleTimeline(2) { frames = new[] { 1, 1, 1, 2, 1.5f, 1.5f } };
        // Time 0.5 is before the first frame at time 1, so the scale stays at the setup value of
        // 2.
        scale.Apply(skeleton, 0, 0.5f, null, 1);
        Assert.Equal(2, bone.scaleX);
        // After the last frame: 2 + (2 x 1.5 - 2) x 0.5.
        scale.Apply(skeleton, 0, 3, null, 0.5f);
        Assert.Equal(2.5f, bone.scaleX);
        // A quarter of the way from 1 to 1.5 at time 1.25.
        scale.Apply(skeleton, 0, 1.25f, null, 1);
        // 1 + (1.5 − 1) × 0.25 = 1.125, times the setup scale of 2.
        Assert.Equal(2 * 1.125f, bone.scaleY);

        var shear = new ShearTimeline(2) { frames = new[] { 1, 0, 0, 2, 5f, 4 } };
        // Setting the current shear to zero shows that the result is added to the setup pose, not
        // to the current one.
        bone.shearX = 0;
        // After the last frame, x is 10 + 5 = 15.
        shear.Apply(skeleton, 0, 3, null, 1);
        Assert.Equal(15, bone.shearX);
        // At time 1.25, y is 0 + 4 × 0.25 = 1, and 10 + 1 = 11.
        shear.Apply(skeleton, 0, 1.25f, null, 1);
        Assert.Equal(11, bone.shearY);
    }

    [Fact]
    public void PressedSelectableReportsThePressPosition()
    {
        var go = new GameObject("Press");
        PressedSelectable press = go.AddComponent<PressedSelectable>();
        // A press before _OnPressed is set must not throw, and it is not recorded.
        press.OnPointerDown(new PointerEventData(null));
        var pressed = new List<Vector3>();
        press._OnPressed = p => pressed.Add(p);
        press.OnPointerDown(new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { screenPosition = new Vector2(120, 640) } });
        // The raycast's screen position (120, 640) comes back as a Vector3 with z set to 0.
        Assert.Equal(new[] { new Vector3(120, 640, 0) }, pressed);
        UnityEngine.Object.DestroyImmediate(go);
    }
}
