/*
 * Shows ghost-coin progress: the coins held against the count needed, and a live countdown to the
 * end of a collection window that starts at a stored time. When the goal is met and not yet
 * claimed, the OK button becomes a claim that trades the needed coins for 50 jewels, marks the
 * collection done and saves. The popup closes itself once the window has run out, or if the clock
 * reads earlier than the start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GhostCollectionPopup : MonoBehaviour
{
    public Text Text_GhostCoinCount;
    public Text Text_GhostCoinNeedCount;
    public Text Text_OkButton;
    public Text Text_Time;

    DateTime m_CollectionBeginTime;
    TimeSpan m_CollectionTotalTime;
    TimeSpan m_CollectionRemainTime;

    bool close;
    bool IsGet;
    void Start()
    {
        Text_GhostCoinCount.text = "x" + PlayerData.CurPlayerData.GhostCoinCount.ToString();
        Text_GhostCoinNeedCount.text = "x" + GameSetting.GHOST_COLLECTION_NEED_COUNT.ToString();

        // The stored begin time is read as a DateTime tick count.
        m_CollectionBeginTime = new DateTime(PlayerData.CurPlayerData.GhostCollectionBeginTime);
        // GHOST_COLLECTION_CD is 30 days in seconds.
        m_CollectionTotalTime = new TimeSpan(0, 0, GameSetting.GHOST_COLLECTION_CD);

        if (!PlayerData.CurPlayerData.GhostCollectionCompleted && PlayerData.CurPlayerData.GhostCoinCount >= GameSetting.GHOST_COLLECTION_NEED_COUNT)
        {
            Text_OkButton.text = LocalizationHelper.GetLocalizationString("GET");
            IsGet = true;
        }
    }

    void Update()
    {
        Text_Time.text = RemianTimeStrGet();

        // A negative elapsed time, for example after the device clock is set back, also closes the
        // popup; the close flag makes Close run only once while Update keeps firing.
        if (DateTime.Now.Subtract(m_CollectionBeginTime).TotalSeconds >= GameSetting.GHOST_COLLECTION_CD
            || DateTime.Now.Subtract(m_CollectionBeginTime).TotalSeconds < 0)
        {
            if (!close)
            {
                close = true;
                transform.GetComponent<Popup>().Close();
            }
        }
    }

    string RemianTimeStrGet()
    {
        // Remaining time is the total minus the elapsed time; with a 30-day window and 2 days 3
        // hours elapsed, this shows 27d21h00m00s.
        m_CollectionRemainTime = m_CollectionTotalTime.Subtract(DateTime.Now.Subtract(m_CollectionBeginTime));
        return string.Format(LocalizationHelper.GetLocalizationString("{0:D2}d{1:D2}h{2:D2}m{3:D2}s"),
            m_CollectionRemainTime.Days, m_CollectionRemainTime.Hours, m_CollectionRemainTime.Minutes, m_CollectionRemainTime.Seconds);
    }

    public void Btn_OK()
    {
        // IsGet is set only in Start, so a claim happens only if the goal was already met when the
        // popup opened.
        if (IsGet)
        {
            PlayerData.CurPlayerData.GhostCoinCount -= GameSetting.GHOST_COLLECTION_NEED_COUNT;
            PlayerData.CurPlayerData.JewelCount += 50;
            PlayerData.CurPlayerData.GhostCollectionCompleted = true;
            PlayerData.CurPlayerData.Save();

            MySceneManager.Get().ShowBuySuccess(ShopItemType.Jewel, 50, new Vector3(0, -70, 0), true);
            transform.GetComponent<Popup>().Close();

            ZENVETOAnalyticsManager.LogAppEvent("Ghost_Game_Complete");
            return;
        }
        transform.GetComponent<Popup>().Close();
    }
}
