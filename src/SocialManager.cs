/*
 * Static facade the rest of the game calls for social features. Initial creates a
 * FacebookPlatform, stores it in a static field and initializes it, and every other member
 * forwards to that instance. Initial must come first. Until then the forwarding methods return
 * without calling their callbacks, IsLogin and IsInitialized report false, UserId is empty and
 * SendSate returns false, apart from GetPurchasingInfo and Buy, which call the instance without
 * checking it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialManager
{
    /// <summary>
    /// The one platform instance shared by all static methods. It is null until Initial runs.
    /// </summary>
    static SocialPlatform _SocialPlatform;

    public SocialManager()
    {

    }

    public static void Initial(Action callBack)
    {
        // Each call replaces the instance, so a second Initial drops the cached _Self and the
        // friend paging cursors of the previous one.
        _SocialPlatform = new FacebookPlatform();
        _SocialPlatform.Initial(callBack);
    }

    public static void Login(Action<bool> LoginCallBack)
    {
        // Like the other wrappers, a missing platform ends the call silently, and a caller waiting
        // on LoginCallBack gets no answer.
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.Login(LoginCallBack);
    }

    public static bool IsLogin()
    {
        if (_SocialPlatform == null)
            return false;
        return _SocialPlatform.IsLogin();
    }

    public static bool IsInitialized()
    {
        if (_SocialPlatform == null)
            return false;
        return _SocialPlatform.IsInitialized();
    }

    public static string UserId
    {
        get
        {
            if (_SocialPlatform == null)
                return string.Empty;
            return _SocialPlatform.UserId;
        }
    }

    public static void GetPlayerInfo(Action<SocialUser> callBack)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.GetPlayerInfo(callBack);
    }

    public static void CheckPlayerInfo(Action<SocialUser> callBack)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.CheckPlayerInfo(callBack);
    }

    public static void ShareLink(
        Uri contentURL = null, 
        string contentTitle = "", 
        string contentDescription = "", 
        Uri photoURL = null, 
        Action<string> callback = null)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.ShareLink(contentURL, contentTitle, contentDescription, photoURL, callback);
    }

    public static void FeedShare(
        string toId = "", 
        Uri link = null, 
        string linkName = "", 
        string linkCaption = "", 
        string linkDescription = "", 
        Uri picture = null, 
        string mediaSource = "", 
        Action<string> callback = null)
    { 
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.FeedShare(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, callback);
    }

    /// <summary>
    /// True only means the first Open Graph request was sent. Whether the story was published
    /// arrives later through callBack.
    /// </summary>
    public static bool SendSate(
        string _namespace, 
        string _type, 
        string _object, 
        string title, 
        string openUrl, 
        string imageUrl, 
        Action<bool> callBack)
    {
        if (_SocialPlatform == null)
            return false;
        return _SocialPlatform.SendSate(_namespace, _type, _object, title, openUrl, imageUrl, callBack);
    }

    public static void AppRequest(
        string message, 
        IEnumerable<string> to = null, 
        Action<bool> callback = null)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.AppRequest(message, to, callback);
    }

    public static void GetInvitableFriends(
        int limit, 
        Action<List<SocialUser>> callBack)
    {
        if (_SocialPlatform == null)
            return;
        // Repeated calls continue from the paging cursor held by the current platform instance.
        _SocialPlatform.GetInvitableFriends(limit, callBack);
    }

    public static void GetFriends(
        int limit, 
        Action<List<SocialUser>> callBack)
    {
        if (_SocialPlatform == null)
            return;
        // Each call returns the next page after the one returned last, until a short page resets
        // the cursor.
        _SocialPlatform.GetFriends(limit, callBack);
    }

    public static void GetUserIcon(Action<Sprite> callBack)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.GetUserIcon(callBack);
    }

    public static void SendBaseGift(
        string message,
        IEnumerable<string> to,
        string data = "",
        Action<bool> callback = null)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.SendBaseGift(message, to, data, callback);
    }

    public static void GetBaseAppGift(Action<List<RequestData>> callBack)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.GetBaseAppGift(callBack);
    }
    public static void GetBaseAppGiftCount(Action<int> callBack)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.GetBaseAppGiftCount(callBack);
    }
    public static void ClearAppGift(string requestId)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.ClearAppGift(requestId);
    }

    public static void FetchDeferredAppLinkData(Action<bool> callBack)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.FetchDeferredAppLinkData(callBack);
    }

    public static void LogAppEvent(
        string logEvent,
        float? valueToSum = null,
        Dictionary<string, object> parameters = null)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.LogAppEvent(logEvent, valueToSum, parameters);
    }

    public static void LogPurchase(
      float logPurchase,
      string currency = null,
      Dictionary<string, object> parameters = null)
    {
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.LogPurchase(logPurchase, currency, parameters);
    }

    public static void UploadScore(int score, int jewel, Action<bool> callBack)
    {
        if (_SocialPlatform == null) return;
        _SocialPlatform.UploadScore(score, jewel, callBack);
    }

    /// <summary>
    /// Reports nothing while the SDK is uninitialized, because the ranking waits on
    /// CheckPlayerInfo.
    /// </summary>
    public static void GetScores(int limit, Action<HighscoreResults> calls)
    {
        if (_SocialPlatform == null) return;
        _SocialPlatform.GetScores(limit, calls);
    }

    public static string GetPurchasingInfo(string id)
    {
        // There is no null check here, so Initial must have run before this call.
        return _SocialPlatform.GetPurchasingInfo(id);
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="id"></param>
    /// <param name="callBack"></param>
    public static void Buy(string id, Action<bool> callBack)
    {
        // Needs Initial to have run first, like GetPurchasingInfo.
        _SocialPlatform.Buy(id, callBack);
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public static void Logout()
    {
        // Calling Logout before Initial does nothing.
        if (_SocialPlatform == null)
            return;
        _SocialPlatform.Logout();
    }

}
