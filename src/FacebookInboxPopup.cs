/*
 * Fills the social inbox for a logged-in player from four asynchronous requests: friends who can
 * receive a gift, friends' scores, received gifts and invitable friends. Each callback builds its
 * rows and sets its own flag. Update waits for all four, then hides the loading image and shows
 * the friends tab; the tab buttons do nothing before that. When the player is not logged in, the
 * content is hidden and no request is made. UnDestory, cleared in OnDestroy, stops callbacks that
 * arrive after the popup is gone from touching it.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class FacebookInboxPopup : MonoBehaviour
{
    public GameObject FacebookInboxPopupFriendItemPrefab;
    public GameObject FacebookInboxPopupItemPrefab;
    public GameObject FacebookInboxPopupItemPrefabAll;
    public GameObject FriendsObject;
    public GameObject GiftsObject;
    public Sprite FocusButtonSprite;
    public Sprite LoseFocusButtonSprite;
    public Transform GiftContent;
    public Transform FriendContent;
    public Transform Content;

    public Button SendButton;
    public Button GiftButton;
    public Button FriendButton;
    public Text SendGiftDescText;
    public Image SendGiftButtonImage;
    public Image LoadingImage;
    /// <summary>
    /// Set by the GetFriends callback and read by Btn_SendGift; it stays null until that callback
    /// runs.
    /// </summary>
    List<SocialUser> friendList;
    FacebookInboxContentType contentType;
    private bool UnDestory = true;
    private void OnDestroy()
    {
        UnDestory = false;
    }
    void Start()
    {
        ZENVETOAnalyticsManager.LogAppEvent("FacebookPageEnter");
        contentType = FacebookInboxContentType.Friend;
        MyStart();
    }
    private void MyStart()
    {
        if (SocialManager.IsLogin())
        {
            Content.gameObject.SetActive(true);
            // A non-empty list enables sending; an empty one only shows the all-sent message.
            SocialManager.GetFriends(10, f =>
            {
                if (UnDestory)
                {
                    gotCanSendGiftFriends = true;
                    if (f.Count > 0)
                    {
                        SendButton.interactable = true;
                        SendGiftButtonImage.gameObject.SetActive(true);
                        SendGiftDescText.text = LocalizationHelper.GetLocalizationString("Send your friends 5 coins");
                    }
                    else
                    {
                        SendGiftDescText.text = LocalizationHelper.GetLocalizationString("You have already sent gifts  to all friends");
                    }

                    friendList = f;
                }



            });
            SocialManager.GetScores(10, r =>
            {
                if (UnDestory)
                {
                    Debug.Log("got score");
                    gotScores = true;
                    // One score row per entry, appended in the order received.
                    for (int i = 0; i < r.userScores.Length; i++)
                    {
                        GameObject obj = Instantiate<GameObject>(FacebookInboxPopupFriendItemPrefab);
                        obj.transform.SetParent(FriendContent, false);

                        FacebookInboxPopupFriendItem fpfi = obj.GetComponent<FacebookInboxPopupFriendItem>();
                        fpfi.NameText.text = HandleName(r.userScores[i].name);
                        fpfi.CoinText.text = r.userScores[i].user_score.ToString();
                        // Avatars arrive later; a row destroyed in the meantime compares equal to
                        // null under Unity's object rules, so its sprite is dropped.
                        r.userScores[i].GetSprite(s =>
                        {
                            if (s != null && fpfi != null)
                            {
                                fpfi.AvatarImage.sprite = s;

                            }

                        });
                    }

                }



            });
            SocialManager.GetBaseAppGift(r =>
            {
                if (UnDestory)
                {
                    gotGifts = true;
                    // i is the row limit and j the index, so at most 5 gifts are shown: with 8
                    // received, j runs from 0 to 4.
                    for (int i = Mathf.Min(5, r.Count), j = 0; j < i; j++)
                    {
                        GameObject obj = Instantiate<GameObject>(FacebookInboxPopupItemPrefab);
                        obj.transform.SetParent(GiftContent, false);
                        FacebookInboxPopupItem fpi = obj.GetComponent<FacebookInboxPopupItem>();
                        fpi.ID = r[j].id;
                        fpi.Type = FacebookInboxPopupItemType.Collect;
                        fpi.NameText.text = HandleName(r[j].fromUser.name);
                        fpi.DescText.text = string.Format(LocalizationHelper.GetLocalizationString("send you {0} coins"), 5);
                        fpi.ClickButtonText.text = LocalizationHelper.GetLocalizationString("COLLECT");
                        r[j].fromUser.GetSprite(s =>
                        {
                            if (s != null && fpi != null)
                            {
                                fpi.AvatarImage.sprite = s;
                            }

                        });
                        // Moving gift j to position j keeps the gifts above the invite rows, even
                        // when the invitable-friends callback built its rows first.
                        fpi.transform.SetSiblingIndex(j);
                    }

                }


            });

            SocialManager.GetInvitableFriends(5, f =>
            {
                if (UnDestory)
                {
                    gotInviatableFriends = true;
                    for (int i = 0; i < f.Count; i++)
                    {

                        GameObject obj = Instantiate<GameObject>(FacebookInboxPopupItemPrefab);
                        obj.transform.SetParent(GiftContent, false);
                        FacebookInboxPopupItem fpi = obj.GetComponent<FacebookInboxPopupItem>();

                        fpi.Type = FacebookInboxPopupItemType.Invite;
                        fpi.ID = f[i].id;
                        fpi.NameText.text = HandleName(f[i].name);
                        fpi.DescText.text = LocalizationHelper.GetLocalizationString("Invite to get more coins gift!");
                        fpi.ClickButtonText.text = LocalizationHelper.GetLocalizationString("INVITE");
                        f[i].GetSprite(s =>
                        {
                            if (s != null && fpi != null)
                            {
                                fpi.AvatarImage.sprite = s;
                            }

                        });


                    }

                    // One extra invite-all row goes after the individual invites; only its Type is
                    // set here.
                    GameObject objAll = Instantiate<GameObject>(FacebookInboxPopupItemPrefabAll);
                    objAll.transform.SetParent(GiftContent, false);
                    FacebookInboxPopupItem fpiAll = objAll.GetComponent<FacebookInboxPopupItem>();

                    fpiAll.Type = FacebookInboxPopupItemType.Invite;
                }



            });
        }
        else
        {
            Content.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Names of 25 or more characters are cut to 25 and given three dots: a 30-character name
    /// becomes 28 characters, and a name of exactly 25 also gains the dots.
    /// </summary>
    private string HandleName(string name)
    {
        string result = name;
        if (result.Length >= 25)
        {
            result = result.Substring(0, 25);
            result += "...";
        }
        return result;
    }

    /// <summary>
    /// Resets both tabs to unfocused, then focuses the current one and makes its button
    /// non-interactable so it cannot be pressed again.
    /// </summary>
    private void SwitchContent()
    {
        FriendsObject.SetActive(false);
        GiftsObject.SetActive(false);
        FriendButton.image.sprite = LoseFocusButtonSprite;
        GiftButton.image.sprite = LoseFocusButtonSprite;
        FriendButton.interactable = true;
        GiftButton.interactable = true;
        switch (contentType)
        {
            case FacebookInboxContentType.Friend:
                FriendsObject.SetActive(true);
                FriendButton.image.sprite = FocusButtonSprite;
                FriendButton.interactable = false;
                break;
            case FacebookInboxContentType.Gift:
                GiftsObject.SetActive(true);
                GiftButton.image.sprite = FocusButtonSprite;
                GiftButton.interactable = false;
                break;
        }
    }
  
    // Update is called once per frame
    void Update()
    {
        // Checking LoadingImage.enabled makes the switch happen once, on the first frame after all
        // four flags are set.
        if (gotCanSendGiftFriends && gotScores && gotGifts && gotInviatableFriends &&  LoadingImage.enabled)
        {
            LoadingImage.enabled = false;
            SwitchContent();
        }
    }
    public void Btn_SendGift()
    {
        if (friendList == null)
        {
            return;
        }
        if (friendList.Count == 0)
        {
            return;
        }
        // Sends one gift request to every friend in the list, then disables the button; the list
        // itself is kept.
        string[] ids = friendList.Select(p => p.id).ToArray();
        SocialManager.SendBaseGift("send you 5 coins", ids);
        SendButton.interactable = false;

        SendGiftButtonImage.gameObject.SetActive(false);
        SendGiftDescText.text = LocalizationHelper.GetLocalizationString("You have already sent gifts  to all friends");
    }
    public void Btn_GiftBtn()
    {
        if (gotCanSendGiftFriends && gotScores && gotGifts && gotInviatableFriends)
        {
            contentType = FacebookInboxContentType.Gift;
            SwitchContent();
        }
    }
    public void Btn_FriendBtn()
    {
        if (gotCanSendGiftFriends && gotScores && gotGifts && gotInviatableFriends)
        {
            contentType = FacebookInboxContentType.Friend;
            SwitchContent();

        }
    }
    /// <summary>
    /// Set true by the four callbacks and never cleared; if one request never answers, the loading
    /// image stays and the tabs stay locked.
    /// </summary>
    bool gotCanSendGiftFriends;
    bool gotScores;
    bool gotGifts;
    bool gotInviatableFriends;
}
