/*
 * Runs the Player through the shop, promotion sale, reminder notifications, new-version notice and
 * rewarded-video jobs, and asserts on its printed output. Where the game downloads a file,
 * LocalServer serves it from Files on a loopback port, and UNITY_URL_MAP redirects the game's
 * server address there. The file has to be in Files before the run starts. After cuts the output
 * at a marker, so an assert only sees what happened from that point on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static PlayerProcess;

/// The shop, promotions, reminders, new-version notice and rewarded-video jobs, from the Player.
public class StoreJobTests
{
    /// Serves Files (path -> body) on a free loopback port, 404 for anything else; Map is the
    /// setting that points the game's server address at it.
    sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// Keyed by the request's absolute path, such as /CoinDozer/v2/PromotionsJson.json, and
        /// read from the listener's background loop.
        /// </summary>
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Has the form "from=to": the game's https base address is replaced by this server's http
        /// URL.
        /// </summary>
        public readonly string Map;

        public LocalServer()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            Map = "https://cdn.example/=" + url;
            listener.Prefixes.Add(url);
            listener.Start();
            // The loop answers one request at a time on a background task until Dispose closes the
            // listener.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    // Closing the listener makes the pending GetContextAsync throw; the catch
                    // swallows that, and the IsListening check then ends the loop.
                    try
                    {
                        HttpListenerContext c = await listener.GetContextAsync();
                        string body;
                        c.Response.StatusCode = Files.TryGetValue(c.Request.Url.AbsolutePath, out body) ? 200 : 404;
                        // A path not in Files leaves body null, so the reply is an empty 404.
                        byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                        await c.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                        c.Response.Close();
                    }
                    catch (Exception) { }
                }
            });
        }

        public void Dispose() { listener.Close(); }
    }

    /// <summary>
    /// Throws if mark is absent, because IndexOf returns -1 and Substring rejects it, so a missing
    /// marker fails the test.
    /// </summary>
    static string After(string output, string mark) { return output.Substring(output.IndexOf(mark, StringComparison.Ordinal)); }

    [Fact]
    public void ShopPurchasesAnswerUnpaidWhilePropShopAndCollectionPackageSpendJewels()
    {
        // Money purchases are answered as declined, while the debug popup's AddJewel pays for the
        // prop-shop buys at the end.
        string shown = new PlayerProcess().Run(Started("click Canvas/JewelBar", "frames 5",
            "show Canvas/ShopPopup(Clone)/store_jewel_2", "click Canvas/ShopPopup(Clone)/store_jewel_2/_BuyButton", "frames 3",
            "click Canvas/ShopPopup(Clone)/Btn_Close", "frames 5",
            "click Canvas/Btn_PropShop", "frames 5", "click Canvas/ShopPropPopup(Clone)/PROP_Btn_CollectionPackage", "frames 5",
            "show Canvas/CommonBuyPopup(Clone)", "click Canvas/CommonBuyPopup(Clone)/_ShopCommonBuyButton/_BuyButton", "frames 3",
            "send ResourceManager ShopProductBuySuccess store_jewel_3", "show Canvas/JewelBar", "click Canvas/CommonBuyPopup(Clone)/CloseBtn", "frames 5", "click Canvas/ShopPopup(Clone)/Btn_Close", "frames 5",
            "click Canvas/Btn_Setting", "frames 5", "click Canvas/SettingPopup(Clone)/Btn_DevDebug", "frames 5",
            "click Canvas/DevDebugPopup(Clone)/AddJewel", "click Canvas/DevDebugPopup(Clone)/Btn_Close", "frames 5",
            "click Canvas/Btn_PropShop", "frames 5", "click Canvas/ShopPropPopup(Clone)/PROP_Btn_Spider_Buy", "frames 3",
            "click Canvas/ShopPropPopup(Clone)/PROP_Btn_CollectionPackage", "frames 5",
            "show Canvas/JewelBar", "show Canvas/Btn_Spider", "show FarmScene(Clone)/Prizes"));
        Assert.Contains("_AmountText [Text] \"110\"", shown);
        Assert.Contains("[Store] purchase store_jewel_2: payment declined, nothing paid", shown);
        Assert.Contains("_CountText [Text] \"15 Jewels\"", shown);
        Assert.Contains("[Store] purchase store_common: payment declined, nothing paid", shown);
        // The store's success handler is the game's own: no command reaches it.
        Assert.Contains("no method ShopProductBuySuccess on ResourceManager", shown);
        // Both declined purchases leave the 5 jewels untouched.
        Assert.Contains("JewelBar [Image, Button]\n  Count [Text] \"5\"", shown);
        // The ShopPopup close is printed as clicked after the CommonBuyPopup close, which shows a
        // shop popup was still open behind it.
        Assert.Contains("clicked Canvas/ShopPopup(Clone)/Btn_Close", After(shown, "clicked Canvas/CommonBuyPopup(Clone)/CloseBtn"));
        // 5 + 100 jewels, 5 for a spider, 20 for the collection package's prize.
        Assert.Contains("JewelBar [Image, Button]\n  Count [Text] \"80\"", shown);
        Assert.Contains("Btn_Spider [Image, Button]\n  Count [Text] \"3\"", shown);
        // Two prize lines: the table's first prize and the one that the package bought.
        Assert.Equal(2, After(shown, "> Prizes").Split('\n').Count(l => l.Contains("PRIZE_")));
    }

    [Fact]
    public void SaleFileOpensItsPopupOncePerSaleAndShowsTheCountdownButton()
    {
        using (var server = new LocalServer())
        {
            // The sale ends two hours from now in UTC, so the countdowns below start with 01:5.
            server.Files["/CoinDozer/v2/PromotionsJson.json"] = "{\"_UTCTimeEnd\": \"" + DateTime.UtcNow.AddHours(2).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                + "\", \"_store_sales_id\": \"store_sales_2\", \"IsSwitch\": true, \"Jewels\": 50, \"Coins\": 500, \"Sale\": \"-60%\"}";
            var p = new PlayerProcess();
            p.Env["UNITY_URL_MAP"] = server.Map;
            // The sale is downloaded at launch: its button shows at once, its popup after the bonus.
            string first = p.Run("seconds 2", "show Canvas/Promotions", CloseBonus, "frames 5",
                "show Canvas/PromotionsPopup(Clone)", "click Canvas/PromotionsPopup(Clone)/ShopSaleBuyButton/_BuyButton", "quit");
            // Only the output before the first click is searched, so the button has to show before
            // the popup is used.
            Assert.Contains("Btn_Promotions [Image, Button]\n    LeftTime [Text] \"01:5", first.Substring(0, first.IndexOf("> clicked")));
            Assert.Contains("_BuyButton [Button]\n    _CoinsText [Text] \"500\"\n    _JewelsText [Text] \"50\"\n    _SaleText [Text] \"-60%\"\n    _LeftTimeText [Text] \"01:5", first);
            Assert.Contains("[Store] purchase store_sales_2: payment declined, nothing paid", first);
            // A second launch on the same data does not pop the sale again, but its button still
            // opens it.
            string later = p.Run("seconds 2", "pause", "resume", "seconds 1", "show Canvas/PromotionsPopup(Clone)", "click Canvas/Promotions/Btn_Promotions", "frames 5", "show Canvas/PromotionsPopup(Clone)");
            Assert.Contains("> error: no active object Canvas/PromotionsPopup(Clone)\n> clicked Canvas/Promotions/Btn_Promotions", later);
            Assert.Contains("_SaleText [Text] \"-60%\"", later);
        }
    }

    [Fact]
    public void RemindersAreScheduledOnPauseWithNotificationsOnAndCancelledOnResume()
    {
        var p = new PlayerProcess();
        // The first run turns the notification setting on, and the second run's toggle turns it
        // off again.
        p.Run(Started("click Canvas/Btn_Setting", "frames 5", "click Canvas/SettingPopup(Clone)/_NotificationToggle", "quit"));
        p.Save(PlayerKey, "CoinCount=44");
        // The first pause schedules reminders, the resume cancels them, and the last pause comes
        // after notifications are off.
        string shown = p.Run("seconds 1", "pause", "resume", "seconds 1", "click Canvas/Btn_Setting", "frames 5", "click Canvas/SettingPopup(Clone)/_NotificationToggle", "pause");
        // 44 coins are 6 below the cap of 50, one coin per 300 s away.
        Assert.Contains("[Notification] 1 in 1800s: Fashion Coin - Your coins are full. Come back and play!", shown);
        Assert.Contains("[Notification] 3 in 86400s: Fashion Coin - Your daily bonus is ready!", shown);
        // Resume cancels the two reminders that the first pause scheduled.
        Assert.Contains("[Notification] cancel all (2 pending)", shown);
        // After the toggle, the last pause schedules no daily reminder.
        Assert.DoesNotContain("[Notification] 3", After(shown, "_NotificationToggle (isOn False)"));
    }

    [Fact]
    public void NewerVersionFileShowsTheNoticeAndANewVersionShowsItsTipOnce()
    {
        using (var server = new LocalServer())
        {
            server.Files["/CoinDozer/v2/English/Version/Android.json"] = "{\"version\": \"1.2.0\", \"describe\": \"New scenes and prizes\"}";
            var p = new PlayerProcess();
            p.Env["UNITY_URL_MAP"] = server.Map;
            // The served version 1.2.0 is newer than the running one, so the notice opens and its
            // button goes to the store.
            string first = p.Run(Started("show Canvas/NotificationPopup(Clone)", "click Canvas/NotificationPopup(Clone)/OnClick", "quit"));
            Assert.Contains("Text_Describe [Text] \"New scenes and prizes\"", first);
            Assert.Contains("[Application] OpenURL market://", first);
            // Running as 1.2.0 makes the same data look like an updated install: the thanks tip
            // shows and the notice does not.
            p.Env["UNITY_VERSION"] = "1.2.0";
            string updated = p.Run("seconds 2", "pause", "resume", "seconds 1", "show Canvas/TipsPopup(Clone)", "show Canvas/NotificationPopup(Clone)", "quit");
            Assert.Contains("MessageText [Text] \"Thanks for updating!\\nEnjoy the new version.\"", updated);
            Assert.Contains("error: no active object Canvas/NotificationPopup(Clone)", updated);
            // A third launch at the same version no longer shows the tip.
            string again = p.Run("seconds 2", "pause", "resume", "seconds 1", "show Canvas/TipsPopup(Clone)");
            Assert.Contains("error: no active object Canvas/TipsPopup(Clone)", again);
        }
    }

    [Fact]
    public void CompletedVideosFromTheButtonAndTheShopPayTheRewardWithAToast()
    {
        string shown = new PlayerProcess().Run(Started("show Canvas/CoinBar/Count", "click Canvas/VideoButton/Btn_Video", "frames 3",
            "show Canvas/CoinBar/Count", "show Canvas/Toste", "click Canvas/CoinBar", "frames 5", "click Canvas/ShopPopup(Clone)/WatchAD/Btn_Click", "frames 3",
            "show Canvas/CoinBar/Count", "show Canvas/ShopPopup(Clone)/WatchAD"));
        Assert.Contains("[Ad] view completed", shown);
        Assert.Contains("_Text [Text] \"You got 100 coins!\"", shown);
        // Each view pays 100 coins over the count after the day's bonus.
        int[] coins = Regex.Matches(shown, "> Count \\[Text\\] \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        Assert.Equal(new[] { coins[0], coins[0] + 100, coins[0] + 200 }, coins);
        // Once watched, the shop's video item no longer has its Btn_Click.
        Assert.DoesNotContain("Btn_Click", After(shown, "> WatchAD [ShopPopupWatchADItem]"));
    }
}
