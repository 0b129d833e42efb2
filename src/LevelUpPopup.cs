/*
 * Level-up popup. On start it logs the event and fills in the new level, the offline regen
 * reduction in seconds, a +1 max regen bonus and the reward sprite supplied by the play scene. OK
 * grants the level-up rewards; if the share toggle is on, it also posts a share using one image
 * picked at random from the list and logs whether the share succeeded.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using I2.MiniGames;

public class LevelUpPopup : MonoBehaviour
{
    public Text Text_Level;
    public Text Text_OfflineRegen;
    public Text Text_MaxRegen;
    public Image Image_Reward2;
    public Toggle ShareToggle;

    static Action<bool> gg;

    string[] shareIconUrls = new string[]
    {
        "https://i.imgur.com/g2ZL6Bk.png",
        "https://imgur.com/ciuk1l3.png",
        "https://imgur.com/KvheHvx.png",
        "https://i.imgur.com/vJdY0aZ.png",
        "https://i.imgur.com/HY5Fyja.png"
    };

    void Start()
    {
        ZENVETOAnalyticsManager.LogAppEvent("Level_Up");
        Text_Level.text = PlayerData.CurPlayerData.Level.ToString();
        Text_OfflineRegen.text = string.Format(LocalizationHelper.GetLocalizationString("-{0} sec"), GameSetting.LEVEL_UP_REDUCE_OFFLINE_REGEN_TIME_SECOND);
        Text_MaxRegen.text = "+1";
        Image_Reward2.sprite = PlayScene.instance.GetLevelUpRewardSprite();
    }

    public void Btn_OK()
    {
        PlayScene.instance.DoLevelUpRewards();
        if (ShareToggle.isOn)
        {
            // Random.Range with int bounds excludes the upper bound, so the index is always inside
            // the array.
            var url = shareIconUrls[UnityEngine.Random.Range(0, shareIconUrls.Length)];
            SocialManager.SendSate("pig_coin_dozer", "rose", "level", "Level Up", "https://www.game-site.example/RoyalCoin", url, (state) =>
             {
                 ZENVETOAnalyticsManager.LogAppEvent("ShareFacebook", new ZENVETOAnalyticsParameter("Type", "LevelUp"), new ZENVETOAnalyticsParameter("Success", state));
             });
        }
    }
}
