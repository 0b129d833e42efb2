/*
 * Out-of-coins popup. When it opens, it logs the player's jewels and prop counts. Each frame it
 * records whether a rewarded video is loaded and counts down to the next free online coin grant,
 * closing itself when that reaches zero. Its buttons lead to the coin shop, to the video (or to
 * the free-reward popup when no video is loaded), or to a login prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeedCoinsPopup : MonoBehaviour
{
    public Text _TimeText;
    bool WatchVideoButtonInteractable;

    RewardBasedVideoAdController videoADScript;

    void Start()
    {
        videoADScript = ResourceManager.Instance.VideoObject.GetComponent<RewardBasedVideoAdController>();

        ZENVETOAnalyticsManager.LogAppEvent("Out_Of_Coins"
            , new ZENVETOAnalyticsParameter("Jewel", PlayerData.CurPlayerData.JewelCount)
            , new ZENVETOAnalyticsParameter("LongPushCount", PlayerData.CurPlayerData.Prop_LongPushCount)
            , new ZENVETOAnalyticsParameter("SlotGameCount", PlayerData.CurPlayerData.Prop_SlotGameCount)
            , new ZENVETOAnalyticsParameter("SpiderCount", PlayerData.CurPlayerData.Prop_SpiderCount)
            , new ZENVETOAnalyticsParameter("CarrotOnCount", PlayerData.CurPlayerData.Prop_CarrotOnCount));
    }

    void Update()
    {
        CanWatch(videoADScript.IsLoaded());

        int timeSeconds = (int)(MyGameConfig.Instance.GetCoinGiveIntervalSecondOnline() - GiveOnlineCoinController.m_CurCoinGiveTime);
        // Only seconds are shown after a fixed "00:", so a 45-second wait reads 00:45.
        _TimeText.text = string.Format("00:{0:D2}", timeSeconds);
        // The cast truncates, so any remaining time under one second gives 0 and closes the popup.
        if (timeSeconds == 0)
        {
            GetComponent<Popup>().Close();
        }
    }

    void CanWatch(bool can)
    {
        WatchVideoButtonInteractable = can;
    }

    public void Btn_Buy()
    {
        GetComponent<Popup>().Close();

        MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Coins));
    }

    public void Btn_WatchVideo()
    {
        // The popup closes before either choice opens the next screen.
        GetComponent<Popup>().Close();
        if (WatchVideoButtonInteractable)
        {
            videoADScript.TryShow();
        }
        else
        {
            MySceneManager.Get().TryPopUI("FreeReward");
        }
    }

    public void Btn_Close()
    {
        // The login prompt appears only when the social SDK is initialized and the player is
        // logged out.
        if (SocialManager.IsInitialized() && !SocialManager.IsLogin())
        {
            MySceneManager.Get().TryPopUI("FacebookConnectPopup");
        }
    }
}
