using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 社交接口
/// </summary>
public abstract class SocialPlatform
{
    /// <summary>
    /// Cached current user, filled by GetPlayerInfo. It may be null.
    /// </summary>
    public SocialUser _Self;

    protected SocialPlatform() 
    { 
    }

    #region 基础接口

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void Initial(Action callBack)
    {
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="LoginCallBack"></param>
    public virtual void Login(Action<bool> LoginCallBack)
    {
    }

    /// <summary>
    /// 是否登录
    /// </summary>
    /// <returns></returns>
    public virtual bool IsLogin()
    {
        // Default for a provider that does not implement login.
        return false;
    }

    /// <summary>
    /// 是否初始化
    /// </summary>
    /// <returns></returns>
    public virtual bool IsInitialized()
    {
        return false;
    }

    /// <summary>
    /// 用户ID
    /// </summary>
    public virtual string UserId
    {
        get
        {
            return string.Empty;
        }
    }
    #endregion

    #region 高级接口

    /// <summary>
    /// 获取当前账户信息
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void GetPlayerInfo(Action<SocialUser> callBack)
    {

    }

    /// <summary>
    /// 查询
    /// 优先查询本地
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void CheckPlayerInfo(Action<SocialUser> callBack)
    {
    }

    #region 分享

    /// <summary>
    /// 分享连结
    /// </summary>
    /// <param name="contentURL"></param>
    /// <param name="contentTitle"></param>
    /// <param name="contentDescription"></param>
    /// <param name="photoURL"></param>
    /// <param name="callback"></param>
    public virtual void ShareLink(
        Uri contentURL = null,
        string contentTitle = "",
        string contentDescription = "",
        Uri photoURL = null,
        Action<string> callback = null)
    {

    }

    /// <summary>
    /// 好友秀
    /// </summary>
    /// <param name="toId"></param>
    /// <param name="link"></param>
    /// <param name="linkName"></param>
    /// <param name="linkCaption"></param>
    /// <param name="linkDescription"></param>
    /// <param name="picture"></param>
    /// <param name="mediaSource"></param>
    /// <param name="callback"></param>
    public virtual void FeedShare(
        string toId = "",
        Uri link = null,
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        Uri picture = null,
        string mediaSource = "",
        Action<string> callback = null)
    {

    }

    /// <summary>
    /// Returns true only if the post was started. The result arrives via callBack.
    /// </summary>
    public virtual bool SendSate(
        string _namespace,
        string _type,
        string _object,
        string title,
        string openUrl,
        string imageUrl,
        Action<bool> callBack)
    {
        return false;
    }
    #endregion

    #region 好友

    /// <summary>
    /// 呼朋唤友
    /// </summary>
    public virtual void AppRequest(
        string message,
        IEnumerable<string> to = null,
        Action<bool> callback = null)
    {
    }

    /// <summary>
    /// 获取邀请列表
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void GetInvitableFriends(int limit, Action<List<SocialUser>> callBack)
    {

    }

    /// <summary>
    /// 获取好友列表
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void GetFriends(int limit, Action<List<SocialUser>> callBack)
    {

    }

    /// <summary>
    /// 获取用户头像
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void GetUserIcon(System.Action<Sprite> callBack)
    {

    }

    /// <summary>
    /// 获取自己的头像图片路径
    /// </summary>
    /// <returns></returns>
    public virtual string GetUserProfilePicUrl()
    {
        return string.Empty;
    }

    /// <summary>
    /// 获取指定玩家头像地址
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public virtual string GetUserProfilePicUrl(string userId)
    {
        return string.Empty;
    }

    /// <summary>
    /// 发送基础礼物
    /// </summary>
    /// <param name="message">消息内容</param>
    /// <param name="to">发送的好友ID</param>
    /// <param name="data">交互的数据</param>
    /// <param name="callback"></param>
    public virtual void SendBaseGift(
        string message,
        IEnumerable<string> to,
        string data = "",
        Action<bool> callback = null)
    {

    }

    /// <summary>
    /// 领取基础礼物
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void GetBaseAppGift(Action<List<RequestData>> callBack)
    {

    }
    /// <summary>
    /// 未接收礼物数量
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void GetBaseAppGiftCount(Action<int> callBack)
    {

    }

    /// <summary>
    /// 清除之前的礼物
    /// </summary>
    /// <param name="requestId"></param>
    public virtual void ClearAppGift(string requestId)
    {

    }
    #endregion

    #region 统计

    /// <summary>
    /// Link跳转统计
    /// </summary>
    /// <param name="callBack"></param>
    public virtual void FetchDeferredAppLinkData(Action<bool> callBack)
    {
    }

    /// <summary>
    /// 自定义打点
    /// </summary>
    /// <param name="logEvent"></param>
    /// <param name="valueToSum"></param>
    /// <param name="parameters"></param>
    public virtual void LogAppEvent(
        string logEvent,
        float? valueToSum = null,
        Dictionary<string, object> parameters = null)
    {
    }

    /// <summary>
    /// 购买打点
    /// </summary>
    /// <param name="logPurchase"></param>
    /// <param name="currency"></param>
    /// <param name="parameters"></param>
    public virtual void LogPurchase(
        float logPurchase,
        string currency = null,
        Dictionary<string, object> parameters = null)
    {
    }
    #endregion

    /// <summary>
    /// 上报排行榜
    /// </summary>
    /// <param name="score"></param>
    /// <param name="callBack"></param>
    public virtual void UploadScore(int score, int jewel, Action<bool> callBack)
    {
    }

    /// <summary>
    /// 分数列表
    /// </summary>
    /// <param name="limit"></param>
    /// <param name="calls"></param>
    public virtual void GetScores(int limit, Action<HighscoreResults> calls)
    {
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="buy"></param>
    /// <param name="callBack"></param>
    public virtual void Buy(string buy, Action<bool> callBack)
    {
    }

    /// <summary>
    /// Shop物品信息
    /// 1.服务器获取的信息
    /// 2.具体信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public virtual string GetPurchasingInfo(string id)
    {
        // Default sentinel string used when a provider has no purchasing info.
        return "None";
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public virtual void Logout()
    {

    }
    #endregion
}
