/*
 * Grants a one-time 50-coin reward for rating. The rate button logs the event, sets a flag and
 * opens the platform rating flow. When the app regains focus or resumes, that flag is consumed:
 * the player is marked as rated, paid, shown the reward tip and this popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePopup: MonoBehaviour
{
    bool click_rate = false;
    public void Rate_Btn()
    {
        ZENVETOAnalyticsManager.LogAppEvent("RateUs", new ZENVETOAnalyticsParameter("Type", "RatePopPage"));
        click_rate = true;
        PlatformTools.OnRateUs();
    }
    /// <summary>
    /// Both focus and unpause can fire on return, and clearing the flag first keeps the second call
    /// from paying again.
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
        if (click_rate)
        {
            click_rate = false;
            PlayerData.CurPlayerData.IsRating = true;
            PlayerData.CurPlayerData.CoinCount += 50;
            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, 50);
            transform.GetComponent<Popup>().Close();
        }
    }
}
