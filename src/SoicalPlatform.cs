using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 社群平台  Facebook  apple gameCenter google 等平台
/// </summary>
public abstract class SocialPlatform
{
    #region 初始化

    /// <summary>
    /// 初始化平台
    /// </summary>

    public abstract void Initial(Action callBack);
    #endregion

    #region 登入
    /// <summary>
    /// 執行登入
    /// </summary>
    /// <param name="LoginCallBack"></param>
    public abstract void Login(Action<bool> LoginCallBack);

    /// <summary>
    /// 檢查登入狀況
    /// </summary>
    /// <returns></returns>
    public abstract bool IsLogin();

    /// <summary>
    /// 檢查平台初始化狀況
    /// </summary>
    /// <returns></returns>
    public abstract bool IsInitialized();


    /// <summary>
    /// Read-only. The id comes from the platform, and callers cannot set it.
    /// </summary>
    public abstract string UserId { get; }

    /// <summary>
    /// The player arrives through callBack rather than as a return value. An implementation may
    /// answer later or never, as TencentPlatform does.
    /// </summary>
    public abstract void GetPlayerInfo(Action<SocialUser> callBack);


    /// <summary>
    /// 檢查玩家資訊
    /// </summary>
    /// <param name="callBack"></param>
    public abstract void CheckPlayerInfo(Action<SocialUser> callBack);


    #endregion

    #region Share

    /// <summary>
    /// <para>Perform an app share dialog</para>
    /// </summary>
    /// <param name="contentURL">This is the URL that can be passed back to the app by Facebook if appropriate link data is setup in the backend (optional)</param>
    /// <param name="contentTitle">Maximum length is 200 characters (optional)</param>
    /// <param name="contentDescription">Maximum length is 500 characters (optional)</param>
    /// <param name="photoURL">This URL must be absolute (optional)</param>
    /// <param name="callback">A callback when the share dialog is complete (optional)</param>
    public abstract void ShareLink(
             Uri contentURL = null,
             string contentTitle = "",
             string contentDescription = "",
             Uri photoURL = null,
             Action<string> callback = null);

    /// <summary>
    /// <para>Perform a Feed Share dialog (this should be preferred over FB.ShareLink, but FB.ShareLink is available on more platforms than this will work on)</para>
    /// </summary>
    /// <param name="toId">An Id of a given user. For example, if you know the user's Facebook ID, then you can enter it here and it will populate the dialog box.</param>
    /// <param name="link">The URI associated with the story you're sharing.</param>
    /// <param name="linkName">The name of the story you're sharing.</param>
    /// <param name="linkCaption">The caption of the story you're sharing.</param>
    /// <param name="linkDescription">The description of the story you're sharing.</param>
    /// <param name="picture">TThe URI of a picture to attach to this post. The dimensions of the picture should be at least 200px by 200px.</param>
    /// <param name="mediaSource">Both source and picture need to be specified to show a media attachment.  The URL to the media source (Flash file, mp3 etc).</param>
    /// <param name="callback">A callback to fire when a share has been completed.</param>
    public abstract void FeedShare(string toId = "",
        Uri link = null,
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        Uri picture = null,
        string mediaSource = "",
        Action<string> callback = null);
    #endregion

    #region Game Social

    /// <summary>
    /// 送朋友狀態，交友
    /// </summary>
    /// <param name="_namespace"></param>
    /// <param name="_type"></param>
    /// <param name="_object"></param>
    /// <param name="openUrl"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    public abstract bool SendSate(string _namespace, string _type, string _object, string title, string openUrl, string imageUrl, System.Action<bool> callBack);



    /// <summary>
    /// to and callback are optional and default to null.
    /// </summary>
    public abstract void AppRequest(
        string message,
            IEnumerable<string> to = null,
            Action<bool> callback = null );
    #endregion



    #region Get Fb Friends


    /// <summary>
    /// 取得可以邀請的朋友
    /// </summary>
    /// <param name="limit">取得多少可邀請的玩家</param>
    /// <param name="callBack">回調玩家清單</param>
    public abstract void GetInvitableFriends(int limit, Action<List<SocialUser>> callBack);


    /// <summary>
    /// 取得使用者想要的朋友數量
    /// </summary>
    /// <param name="limit">朋友數量</param>
    /// <param name="callBack">回調玩家清單</param>
    public abstract void GetFriends(int limit, Action<List<SocialUser>> callBack);


    /// <summary>
    /// The avatar is delivered asynchronously as a Sprite through callBack.
    /// </summary>
    public abstract void GetUserIcon(Action<Sprite> callBack);


    /// <summary>
    /// Picture URL of the current player. The overload below takes any user id.
    /// </summary>
    public abstract string GetUserProfilePicUrl();

    public abstract string GetUserProfilePicUrl(string userId);


    #endregion

    #region Base Request



    /// <summary>
    /// 送朋友禮物
    /// </summary>
    /// <param name="message">訊息</param>
    /// <param name="to">目標者</param>
    /// <param name="data">給予禮物者 例如 Gift1</param>
    /// <param name="callback">完成訊號</param>
    public abstract void SendBaseGift(string message, IEnumerable<string> to,string data = "" ,Action<bool> callback = null);

    /// <summary>
    /// 取得禮物
    /// </summary>
    /// <param name="callBack">回調禮物清單</param>
    public abstract void GetBaseAppGift(Action<List<RequestData>> callBack);


    /// <summary>
    /// 取得禮物數量
    /// </summary>
    /// <param name="callBack"></param>
    public abstract void GetBaseAppGiftCount (Action<int> callBack);


    /// <summary>
    /// 收到禮物使用 刪除玩家禮物
    /// </summary>
    public abstract void ClearAppGift(string requestId);

    #endregion



    #region deferred App Link

    /// <summary>
    /// Fetch deferred app link data, i.e. information gathered prior to the app link click and app install.  For more information, see https://developers.facebook.com/docs/ios/deferred-app-links.  Note: iOS and Desktop only.
    /// </summary>
    public abstract void FetchDeferredAppLinkData(Action<bool> callBack);

    #endregion






    #region Game Score & Jewel

    /// <summary>
    /// 記錄玩家購買事件 建立在 appPurchase 事件
    /// </summary>
    /// <param name="logPurchase"></param>
    /// <param name="currency"></param>
    /// <param name="parameters"></param>
    public abstract void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null);


    /// <summary>
    /// 記錄玩家事件
    /// </summary>
    /// <param name="logEvent"></param>
    /// <param name="valueToSum"></param>
    /// <param name="parameters"></param>
    public abstract void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null);


    /// <summary>
    /// 上傳自己的分數
    /// </summary>
    /// <param name="score"></param>
    /// <param name="jewel"></param>
    /// <param name="callBack"></param>
    public abstract void UploadScore(int score, int jewel, Action<bool> callBack);

    /// <summary>
    /// 取得排行榜
    /// </summary>
    /// <param name="limit"></param>
    /// <param name="calls"></param>
    public abstract void GetScores(int limit, Action<HighscoreResults> calls);
    #endregion

    #region Game Buy
    /// <summary>
    /// The outcome of the purchase identified by buy is reported only through callBack.
    /// </summary>
    public abstract void Buy(string buy, Action<bool> callBack);

    /// <summary>
    /// Virtual with a null default, so only platforms that have purchase info need to override it.
    /// Callers must accept null.
    /// </summary>
    public virtual string GetPurchasingInfo(string id)
    {
        return null;
    }


    #endregion

    #region Fb Logout

    /// <summary>
    /// 登出
    /// </summary>
    public abstract void Logout();
    #endregion

}



/// <summary>
/// Serializable for JsonUtility and the inspector, which handle public fields only. JsonUtility
/// does not serialize DateTime, so birthday is not kept in JSON.
/// </summary>
[Serializable]
public class SocialUser
{

    /// <summary>
    /// 玩家Id
    /// </summary>
    public string id;
    /// <summary>
    /// 姓名
    /// </summary>
    public string name;





    /// <summary>
    /// 頭像連結
    /// </summary>
    public string picture;


    /// <summary>
    /// 生日
    /// </summary>
    public DateTime birthday;

    /// <summary>
    /// 電子信箱
    /// </summary>
    public string email;

    /// <summary>
    /// 姓別
    /// </summary>
    public string gender;



    /// <summary>
    /// A parameterless constructor lets serializers create an instance before filling its fields.
    /// </summary>
    public SocialUser()
    {

    }


    /// <summary>
    /// 取得產生的頭像
    /// </summary>
    /// <param name="callBack"></param>
    public void GetSprite(Action<Sprite> callBack)
    {
        // picture holds the image URL. The sprite comes back through callBack, not as a return
        // value.
        Coroutiner.LoadImgFromURL(this.picture, callBack);
    }
}

/// <summary>
/// 取得玩家列表
/// </summary>
[Serializable]
public class HighscoreResults
{
    /// <summary>
    /// Ranking rows for the leaderboard.
    /// </summary>
    public SocialUserScore[] userScores;
    /// <summary>
    /// The current player's own entry, kept apart from userScores.
    /// </summary>
    public SocialUserScore _Self;

}

/// <summary>
/// Inherits id, name and picture, so a ranking row can load its avatar with GetSprite.
/// </summary>
[Serializable]
public class SocialUserScore : SocialUser
{
    /// <summary>
    /// Score shown on the leaderboard.
    /// </summary>
    public int user_score;

    /// <summary>
    /// Position of this row in the ranking.
    /// </summary>
    public int rank;
}
