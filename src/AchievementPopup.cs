/*
 * Builds the scrollable achievement list, with one row per configured achievement showing the
 * first tier whose reward is unclaimed. Rows are cloned from a template, filled by
 * SetAchievementPopupItemUI, kept in m_Items and reordered so finished rows sink to the bottom.
 * When a row's reward is claimed, the row sends MyMesgNextAchievement here, which moves it to the
 * next tier or marks it finished. Opening the unlocked list also increments a persisted open
 * counter and logs an analytics event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPopup : MonoBehaviour
{
    public AchievementPopupItemIconSprite[] AchievementPopupItemIconSprites;
    public AchievementPopupItemRewardIconSprite[] AchievementPopupItemRewardIconSprites;
    public ScrollRect ItemsRect;
    public GameObject ItemObject;
    public Transform ContentTrans;
    public Text TipUnLock;
    public GameObject Items;

    /// <summary>
    /// Rows in display order after OrderByTheList; MyMesgNextAchievement finds rows here by type.
    /// </summary>
    private List<AchievementPopupItem> m_Items = new List<AchievementPopupItem>();

    void Start()
    {
        if (PlayerData.CurPlayerData.Level >= GameSetting.Achievement_UnLock_Level)
        {
            Items.SetActive(true);
            TipUnLock.gameObject.SetActive(false);
        }
        else
        {
            // Below the unlock level only the localized lock text shows; the early return skips
            // building rows and the open counter.
            Items.SetActive(false);
            TipUnLock.gameObject.SetActive(true);
            TipUnLock.text = string.Format(LocalizationHelper.GetLocalizationString("Achievement will open at level"), GameSetting.Achievement_UnLock_Level);
            return;
        }
        foreach (var type in AchievementManager.Instance.Config.Achievements.Keys)
        {
            AchievementItemData itemData = null;
            var curAchievementLevel = 0;
            // Tier choice is the first tier with an unclaimed reward, else 2 when every listed
            // tier is claimed. Example: statuses claimed, unclaimed, unclaimed give tier 1. With
            // no saved data the row starts at tier 0 and itemData stays null.
            if (AchievementData.Current().Data.ContainsKey(type))
            {
                itemData = AchievementData.Current().Data[type];
                curAchievementLevel = 2;
                for (int i = 0; i < itemData.Status.Count; i++)
                {
                    if (!itemData.Status[i].IsGotReward)
                    {
                        curAchievementLevel = i;
                        break;
                    }    
                }
            }

            var object_item = Instantiate(ItemObject);
            var api = object_item.GetComponent<AchievementPopupItem>();
            SetAchievementPopupItemUI(api, type, curAchievementLevel, itemData);
            m_Items.Add(api);

            object_item.transform.SetParent(ContentTrans, false);
        }

        OrderByTheList();   
        //1 统计成就界面的打开次数
        CollectData.Get().ClickTheNumberOfAchievementsButton++;
        CollectData.Get().Save();
        ZENVETOAnalyticsManager.LogAppEvent("AchievementEnter");
    }

    /// <summary>
    /// Fills one row for a tier; it is also called again when a row advances, so it sets every
    /// field that differs between tiers. The tier indexes both the config's TargetAndRewards and
    /// the saved Status list.
    /// </summary>
    void SetAchievementPopupItemUI(AchievementPopupItem api, AchievementType type, int curAchievementLevel, AchievementItemData itemData)
    {
        var config = AchievementManager.Instance.Config.Achievements[type];

        api.Type = type;
        api.CurAchievementIndex = curAchievementLevel;
        api.Icon.sprite = GetAchievementPopupItemIconSprite(type);
        api.RewardIcon.sprite = GetAchievementPopupItemRewardIconSprite(config.TargetAndRewards[curAchievementLevel].RewardType);

        if (itemData != null)
        {
            if (itemData.Status[curAchievementLevel].IsComplete)
            {
                api.TargetBar.fillAmount = 1f;
                api.TargetText.text = "Complete";
                // The finished overlay and disabled button appear only on tier 2 once its reward
                // is taken; a completed but unclaimed tier keeps a full bar and stays claimable.
                if(curAchievementLevel == 2 && itemData.Status[curAchievementLevel].IsGotReward)
                {
                    api.Complete.SetActive(true);
                    api.GotButton.interactable = false;
                    api.Reward.SetActive(false);
                }
            }
            else
            {
                var tartget = config.TargetAndRewards[curAchievementLevel].Target;
                // The bar uses the raw count before the text is capped. Example: count 120 with
                // target 100 gives fill 1.2 while the text reads 100/100.
                api.TargetBar.fillAmount = (float)itemData.Count / tartget;

                var amount = itemData.Count;
                if (amount > tartget)
                {
                    amount = tartget;
                }

                // For Time_Play both numbers are divided by 3600 for the text only; the bar
                // already used the undivided values.
                if (type == AchievementType.Time_Play)
                {
                    amount /= 3600;
                    tartget /= 3600;
                }

                api.TargetText.text = amount + "/" + tartget;
            }
        }
        else
        {
            api.TargetBar.fillAmount =0;
            api.TargetText.text = "0/" + config.TargetAndRewards[curAchievementLevel].GetTarget(type);
        }

        api.Title.text = config.GetTitle() + "  " + GetRoman123Str(curAchievementLevel + 1);
        api.Desc.text = string.Format(config.GetDesc(), config.TargetAndRewards[curAchievementLevel].GetTarget(type));
        api.RewardAmountText.text = config.TargetAndRewards[curAchievementLevel].RewardCount.ToString();
    }

    string GetRoman123Str(int no)
    {
        switch (no)
        {
            case 1: return "I";
            case 2: return "II";
            case 3: return "III";
        }
        return "Ⅰ";
    }

    void OrderByTheList()
    {
        // LINQ ordering is stable, so the second OrderBy puts unfinished rows first and keeps
        // fill-descending order within each group. Example: fills 0.3, 1.0 (finished) and 0.8 end
        // up as 0.8, 0.3, then the finished row.
        m_Items = m_Items.OrderByDescending(p => p.TargetBar.fillAmount).OrderBy(p => p.Complete.activeSelf).ToList();
        for (int i = 0; i < m_Items.Count; i++)
        {
            m_Items[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Falls back to the first configured sprite when no entry matches the type, so the sprite
    /// arrays must not be empty.
    /// </summary>
    Sprite GetAchievementPopupItemIconSprite(AchievementType type)
    {
        var api = AchievementPopupItemIconSprites.FirstOrDefault(p => p.Type == type);
        if (api == null)
        {
            return AchievementPopupItemIconSprites[0].Image;
        }
        return api.Image;
    }

     Sprite GetAchievementPopupItemRewardIconSprite(AchievementRewardType type)
    {
        var api = AchievementPopupItemRewardIconSprites.FirstOrDefault(p => p.Type == type);
        if (api == null)
        {
            return AchievementPopupItemRewardIconSprites[0].Image;
        }
        return api.Image;
    }

    /// <summary>
    /// Receives the row's SendMessage after a claim; First throws if no row has this type. Tiers
    /// below 2 advance and are redrawn, while tier 2 switches to the finished state without a
    /// redraw.
    /// </summary>
    public void MyMesgNextAchievement(AchievementType type)
    {
        var api = m_Items.First(p => p.Type == type);
        var itemData = AchievementData.Current().Data[type];

        if (api.CurAchievementIndex < 2)
        {
            api.CurAchievementIndex++;
            SetAchievementPopupItemUI(api, type, api.CurAchievementIndex, itemData);
        }
        else
        {
            api.Complete.SetActive(true);
            api.GotButton.interactable = false;
            api.Reward.SetActive(false);
        }
    }
}
