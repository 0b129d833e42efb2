/*
 * Shows the current daily challenge from MyGameConfig: its tip and icon, three prize slots, a
 * countdown to the end of its 24-hour window and a progress bar split into thirds. Start caches
 * the bar image and milestone format, reads the start time and lays out the static parts; Update
 * then redraws the time, count and bar every frame from PlayerData. MyMesgDailyChallengeRefresh
 * rereads the start time and the layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
public class DailyChallengePopup : MonoBehaviour
{
    public Text Text_time;
    public Text Text_tip;
    public Text Text_curCount;
    public Transform PrizesTransform;
    public Transform FillTransform;
    public Text Text_nextMileStone;
    public Image IconImage;
    public DailyChallengeRewardSprite[] DailyChallengeRewardSprites;
    public DailyChallengeSprite[] DailyChallengeSprites;
    public GameObject[] DailyChallengeCompeleteSprites;
    void Start()
    {
        fill = FillTransform.GetComponent<Image>();
        // The authored milestone text becomes the format string for UpdateBar, which overwrites
        // the text each frame.
        nextMileStoneFormat = Text_nextMileStone.text;
        m_MissionBeginTime = new System.DateTime(PlayerData.CurPlayerData.DailyChallengeBeginTime);
        m_MissionTotalTime = new System.TimeSpan(1, 0, 0, 0);
        ApplyLayout();

        for (int i = 0; i < DailyChallengeCompeleteSprites.Length; i++)
        {
            // DailyChallengePrizesIsGetted needs at least as many entries as there are completion
            // marks.
            DailyChallengeCompeleteSprites[i].SetActive(PlayerData.CurPlayerData.DailyChallengePrizesIsGetted[i]);
        }
    }

    void ApplyLayout()
    {
        Text_tip.text = MyGameConfig.Instance.DailyChallengeCurGet().GetTip();
        IconImage.sprite = GetImage(MyGameConfig.Instance.DailyChallengeCurGet().type);

        // Each prize child must hold its icon Image at child 0 and its amount Text at child 1;
        // prize i fills child i.
        for (int i = 0; i < PrizesTransform.childCount; i++)
        {

            PrizesTransform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = GetPrizeImage(MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].type);
            PrizesTransform.GetChild(i).GetChild(1).GetComponent<Text>().text = MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].amount.ToString();
        }
    }
    void UpdateBar()
    {
        var totalCount = PlayerData.CurPlayerData.DailyChallengeItemGetCount;
        // Finds the first of the three milestones not yet reached and fills the bar to that third
        // plus the share of its segment covered. With thresholds 10, 30, 60 and 20 items: i = 1,
        // 10 of 20, fill = 1/3 + 1/3 * 0.5 = 0.5. Once all three are reached, nothing is set and
        // the bar and text keep their last values.
        for (int i = 0; i < 3; i++)
        {
            if (totalCount < MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].needMissionItemCount)
            {
                int curCount = 0;
                int maxCount = 0;

                if (i > 0)
                {
                    curCount = totalCount - MyGameConfig.Instance.DailyChallengeCurGet().prizes[i - 1].needMissionItemCount;
                    maxCount = MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].needMissionItemCount - MyGameConfig.Instance.DailyChallengeCurGet().prizes[i - 1].needMissionItemCount;
                }
                else
                {
                    curCount = totalCount;
                    maxCount = MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].needMissionItemCount;
                }


                fill.fillAmount = i / 3f + .33333334f * curCount / maxCount;
                Text_nextMileStone.text = string.Format(nextMileStoneFormat, MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].needMissionItemCount);
                break;
            }
        }

    }
    void Update()
    {

        Text_time.text = RemianTimeStrGet();
        Text_curCount.text = PlayerData.CurPlayerData.DailyChallengeItemGetCount.ToString();
        UpdateBar();

    }


    /// <summary>
    /// First throws when no sprite is configured for a type, so every prize and challenge type in
    /// use needs an entry.
    /// </summary>
    Sprite GetPrizeImage(DailyChallengePrizeType type)
    {
        return DailyChallengeRewardSprites.First(p=>p.Type ==  type).Image;
    }
    Sprite GetImage(DailyChallengeType type)
    {
        return DailyChallengeSprites.First(p => p.Type == type).Image;
    }
    DateTime m_MissionBeginTime;
    TimeSpan m_MissionTotalTime;
    TimeSpan m_RemainTime;
    string RemianTimeStrGet()
    {
        // The remaining time is the 24-hour window minus the time since the start: begun 10 hours
        // ago gives 14:00:00. The day-prefixed form appears only when a whole day or more remains.
        m_RemainTime = m_MissionTotalTime.Subtract(System.DateTime.Now.Subtract(m_MissionBeginTime));
        var day = (int)m_RemainTime.TotalDays;
        if(day == 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", m_RemainTime.Hours, m_RemainTime.Minutes, m_RemainTime.Seconds);
        }
        else
        {
            return string.Format("{0:D2}|{1:D2}:{2:D2}:{3:D2}", day, m_RemainTime.Hours, m_RemainTime.Minutes, m_RemainTime.Seconds);
        }
    }
    Image fill;
    string nextMileStoneFormat;


    public void MyMesgDailyChallengeRefresh()
    {
        Debug.Log("Refresh UI");
        m_MissionBeginTime = new System.DateTime(PlayerData.CurPlayerData.DailyChallengeBeginTime);
        ApplyLayout();
    }
}
[Serializable]
public class DailyChallengeRewardSprite
{
    public DailyChallengePrizeType Type;
    public Sprite Image;
}
[Serializable]
public class DailyChallengeSprite
{
    public DailyChallengeType Type;
    public Sprite Image;
}
