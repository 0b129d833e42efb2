/*
 * FacebookParameter carries a callback to run after a successful login and whether the later
 * button shows; the popup receives it through ReceiverParameter. Btn_Connect pauses game time
 * while the login runs and resumes it on any result. On success it pays the one-time login reward.
 * If the popup still exists, it also closes it, clears and re-downloads synced data, and runs the
 * callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class FacebookParameter
{
    public UnityEngine.Events.UnityAction Action;
    public bool ShowLater;

    /// <summary>
    /// Both shorter constructors leave the later button shown.
    /// </summary>
    public FacebookParameter()
    {
        Action = null;
        ShowLater = true;
    }
    public FacebookParameter(UnityAction action)
    {
        this.Action = action;
        ShowLater = true;
    }
    public FacebookParameter(UnityAction action , bool showLater)
    {
        this.Action = action;
        this.ShowLater = showLater;
    }
}
public class FacebookConnectPopup : MonoBehaviour
{
    FacebookParameter _FacebookParameter;
    public GameObject LaterObject;
    private void ReceiverParameter(FacebookParameter facebookParameter)
    {
        _FacebookParameter = facebookParameter;
        LaterObject.SetActive(facebookParameter.ShowLater);
    }
    /// <summary>
    /// OnDestroy clears this, so a login callback that arrives after the popup is gone skips
    /// touching it.
    /// </summary>
    bool UnDestory = true;
    private void OnDestroy()
    {
        UnDestory = false;
    }
    public void Btn_Connect()
    {
        Time.timeScale = 0;
        SocialManager.Login((s) =>
        {
            Time.timeScale = 1;
            if (s)
            {
                if (!PlayerData.CurPlayerData.FirstLoginFacebookSuccess)
                {
                    PlayerData.CurPlayerData.FirstLoginFacebookSuccess = true;
                    PlayerData.CurPlayerData.CoinCount += GameSetting.FacebookLoginReward;
                    MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, GameSetting.FacebookLoginReward);
                }
                if (UnDestory)
                {
                    transform.GetComponent<Popup>().Close();
                    SynchronizationManager.Clear();
                    SynchronizationManager.Download();
                    if (_FacebookParameter != null && _FacebookParameter.Action != null)
                    {
                        _FacebookParameter.Action();
                    }
                }
                ZENVETOAnalyticsManager.LogAppEvent("LoginSuccessFacebook");
            }
           
        });
    }
}
