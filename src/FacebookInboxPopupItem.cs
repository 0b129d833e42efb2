/*
 * One inbox row that acts on a tap according to its Type. A Collect row grants 5 coins, lowers the
 * play scene's pending gift count, shows the reward, clears the gift by its ID and removes itself
 * at once. An Invite row sends an app request and removes itself only when the request callback
 * reports success. ID and Type are hidden from the Inspector, so the code that builds the row must
 * set them before any tap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FacebookInboxPopupItem : MonoBehaviour
{
    [HideInInspector] public string ID;
    [HideInInspector] public FacebookInboxPopupItemType Type;
    public Text NameText;
    public Text DescText;
    public Text ClickButtonText;
    public Image AvatarImage;

    public void Btn_ButtonClick()
    {
        switch (Type)
        {
            case FacebookInboxPopupItemType.Collect:
                {
                    ZENVETOAnalyticsManager.LogAppEvent("CollectGift");
                    PlayerData.CurPlayerData.CoinCount += 5;
                    // The guard keeps the pending gift counter from going below zero when it is
                    // already 0.
                    if (PlayScene.instance.FacebookGiftCount > 0) PlayScene.instance.FacebookGiftCount--;
                    MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, 5);
                    SocialManager.ClearAppGift(ID);
                    Destroy(gameObject);
                }
                break;
            case FacebookInboxPopupItemType.Invite:
                {
                    ZENVETOAnalyticsManager.LogAppEvent("InviteFriend");

                    // An empty ID means there is no specific friend, so the request goes out with
                    // no recipients and the player picks friends in the dialog.
                    if (string.IsNullOrEmpty(ID))
                    {
                        SocialManager.AppRequest("Let's play games.", null, (success) =>
                        {
                            if (success)
                            {
                                Destroy(gameObject);
                            }
                        });
                        // Returning here stops the targeted request below from also being sent.
                        return;
                    }

                    SocialManager.AppRequest("Let's play games.", new[] { ID }, (success) =>
                    {
                        if (success)
                        {
                            Destroy(gameObject);
                        }
                    });
                }
                break;
        }
    }
}
