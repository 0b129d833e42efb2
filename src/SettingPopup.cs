/*
 * Settings popup that binds three toggles to saved player preferences and the notification state,
 * logging analytics on each change. Its buttons route to feedback, external pages, other popups
 * and the rating flow. In Start, each toggle's value is set before its listener is attached.
 * Rating works through a flag set on click and consumed when the app returns to the foreground,
 * paying 50 coins if the player has not rated yet.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingPopup : MonoBehaviour
{
    public Text VersionText;
    public Toggle _MusicToggle,_BackgroundMusicToggle,_NotificationToggle;
    bool click_rate=false;
    // Use this for initialization
    void Start()
    {
        VersionText.text = "Version: " + Application.version;
		// The saved state is assigned before AddListener, so loading it neither logs an event nor
		// writes the value back.
		_BackgroundMusicToggle.isOn = !PlayerData.CurPlayerData.BackgroundMusicClosed;
		_BackgroundMusicToggle.onValueChanged.AddListener((state) =>
		{
            // The stored value is inverted: an enabled toggle means background music is not
            // closed.
            PlayerData.CurPlayerData.BackgroundMusicClosed = !state;
			ZENVETOAnalyticsManager.LogAppEvent("BackgroundMusicSwitch", new ZENVETOAnalyticsParameter("State", PlayerData.CurPlayerData.BackgroundMusicClosed), new ZENVETOAnalyticsParameter("SceneType", PlayerData.CurPlayerData._SceneType));
		});
		_MusicToggle.isOn = PlayerData.CurPlayerData.MusicSwitch;
		_MusicToggle.onValueChanged.AddListener((state) =>
		{
            PlayerData.CurPlayerData.MusicSwitch = state;
			ZENVETOAnalyticsManager.LogAppEvent("MusicSwitch", new ZENVETOAnalyticsParameter("State", PlayerData.CurPlayerData.MusicSwitch), new ZENVETOAnalyticsParameter("SceneType", PlayerData.CurPlayerData._SceneType));
		});

        _NotificationToggle.isOn = ZENVETONotification.GetNotificationsState();
        _NotificationToggle.onValueChanged.AddListener((state) =>
        {
            // The handler ignores the new toggle state and flips the notification setting, so the
            // toggle and the stored state must start in step. The logged value is read back after
            // the flip.
            ZENVETONotification.SwitchState();
            ZENVETOAnalyticsManager.LogAppEvent("Notification", new ZENVETOAnalyticsParameter("State", ZENVETONotification.GetNotificationsState()));
        });
    }


    public void Btn_FeedBack()
    {
        PlatformTools.FeedBack();
        ZENVETOAnalyticsManager.LogAppEvent("FeedBack", new ZENVETOAnalyticsParameter("Type", "SettingPage"));
    }
    

    public void Btn_Achievement()
    {
        GetComponent<Popup>().Close();
        MySceneManager.Get().TryPopUI("AchievementPopup");
    }

    public void Btn_Facebook()
    {
        Application.OpenURL("https://www.facebook.com/SampleGamePage/");
        ZENVETOAnalyticsManager.LogAppEvent("Facebook_Home", new ZENVETOAnalyticsParameter("Type", "SettingPage"));
    }
    public void Btn_Statistics()
    {
        GetComponent<Popup>().Close();
        ZENVETOAnalyticsManager.LogAppEvent("ShowStatistics", new ZENVETOAnalyticsParameter("Type", "SettingPage"));
        MySceneManager.Get().TryPopUI("StatisticsPopup");
    }
    public void Btn_RateUS()
    {
        ZENVETOAnalyticsManager.LogAppEvent("RateUs", new ZENVETOAnalyticsParameter("Type", "SettingPage"));
        click_rate = true;
        PlatformTools.OnRateUs();
    }
    public void Btn_Privacy()
    {
        ZENVETOAnalyticsManager.LogAppEvent("WatchPrivacy");
        Application.OpenURL("http://www.studio.example/privacy/");
    }
    public void Btn_Feature()
    {
        ZENVETOAnalyticsManager.LogAppEvent("WatchHelp");
        GetComponent<Popup>().Close();
        MySceneManager.Get().PopUI("TipsPopup", null, true);

    }
    public void Btn_NewVersion()
    {
        GetComponent<Popup>().Close();
        ZENVETOAnalyticsManager.LogAppEvent("WatchHowToPlay");
        // Players above level 5 get the second how-to-play text and levels 1 to 5 get the first;
        // both are shown left-aligned.
        if (PlayerData.CurPlayerData.Level > 5)
        {
            MySceneManager.Get().PopUI("TipsPopup",null,new TipsSceneParameter(LocalizationHelper.GetLocalizationString("How to play2")) { TextAnchor = TextAnchor.MiddleLeft });
        }
        else
        {
            MySceneManager.Get().PopUI("TipsPopup", null, new TipsSceneParameter(LocalizationHelper.GetLocalizationString("How to play1")) { TextAnchor = TextAnchor.MiddleLeft });
        }
    }

    public void Btn_DevDebug()
    {
        GetComponent<Popup>().Close();
        MySceneManager.Get().TryPopUI("DevDebugPopup");
    }

    /// <summary>
    /// Either callback may fire on return from the rating page; after the first one pays out, the
    /// checks in OnBackGame make the second do nothing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            OnBackGame();
        }
    }
    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            OnBackGame();
        }
    }
    void OnBackGame()
    {
        // Payment also requires IsRating to be false. If the player has already rated, click_rate
        // stays set and nothing else happens.
        if (click_rate&& !PlayerData.CurPlayerData.IsRating)
        {
            PlayerData.CurPlayerData.IsRating = true;
            click_rate = false;
            PlayerData.CurPlayerData.CoinCount += 50;
            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, 50);
            transform.GetComponent<Popup>().Close();
        }
    }
}
