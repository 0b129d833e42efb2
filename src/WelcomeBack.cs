/*
 * Credits coins for the time spent offline, at one coin per regen interval and capped at the
 * maximum regen count, then fills the tip texts with the rates and limit. At the end it zeroes the
 * offline time and stamps the exit time, so the same period is not credited again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WelcomeBack : MonoBehaviour
{
    public Text Text_Offline_Gained_Coin;
    public Text Text_Tip_Offline_Rates;
    public Text Text_Tip_Playing_Rates;
    public Text Text_Tip_Coins_Limit;
    public Text Text_Tip_PurchaseRemoveAD;
    [HideInInspector]
    public int OfflineGainedCoinCount;

    [HideInInspector]
    public bool IsMaxedOut;

    void Start()
    {
        // The cast truncates the offline time to whole seconds.
        int offlineSeconds = (int)ResourceManager.Instance.OfflineTime;
        Debug.Log("offline time : " + offlineSeconds + " s");
        // At or above the cap, nothing is granted and "Maxed Out" is shown; a count already above
        // the cap is left as it is.
        if (PlayerData.CurPlayerData.CoinCount >= MyGameConfig.Instance.GetCoinMaxRegenCount())
        {
            IsMaxedOut = true;
        }
        else
        {
            // Integer division drops any remainder: 250 s with a 60 s interval gives 4 coins, and
            // the remaining 10 s are lost.
            int gainedCoin = offlineSeconds / MyGameConfig.Instance.GetOfflineRegenTime();
            OfflineGainedCoinCount = gainedCoin;
            int beforeCount = PlayerData.CurPlayerData.CoinCount;
            PlayerData.CurPlayerData.CoinCount += gainedCoin;
            // The reported gain is clamped too: with 95 coins, a cap of 100 and a gain of 10, the
            // count becomes 100 and the shown gain is 5.
            if (PlayerData.CurPlayerData.CoinCount > MyGameConfig.Instance.GetCoinMaxRegenCount())
            {
                PlayerData.CurPlayerData.CoinCount = MyGameConfig.Instance.GetCoinMaxRegenCount();
                OfflineGainedCoinCount = PlayerData.CurPlayerData.CoinCount - beforeCount;
            }
            AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);
        }
        if (!IsMaxedOut)
        {
            Text_Offline_Gained_Coin.text = OfflineGainedCoinCount.ToString();
        }
        else
        {
            Text_Offline_Gained_Coin.text = LocalizationHelper.GetLocalizationString("Maxed Out");
        }
        if (PlayerData.CurPlayerData.ShowBannerAD)
        {
            Text_Tip_PurchaseRemoveAD.enabled = true;
        }
        else
        {
            Text_Tip_PurchaseRemoveAD.enabled = false;
        }
        Text_Tip_Offline_Rates.text = string.Format(LocalizationHelper.GetLocalizationString("{0} sec"), MyGameConfig.Instance.GetOfflineRegenTime());
        Text_Tip_Playing_Rates.text = string.Format(LocalizationHelper.GetLocalizationString("{0} sec"), MyGameConfig.Instance.GetCoinGiveIntervalSecondOnline());
        Text_Tip_Coins_Limit.text = string.Format(LocalizationHelper.GetLocalizationString("{0} coins"), MyGameConfig.Instance.GetCoinMaxRegenCount());
        ResourceManager.Instance.OfflineTime = (float)0.0;
        // Setting the exit time to now starts the next offline period from this moment.
        PlayerData.CurPlayerData.ExitGameTime = DateTime.Now.Ticks;
    }
}
