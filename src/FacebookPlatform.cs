/*
 * Implements the SocialPlatform contract on top of the Facebook Unity SDK. It covers
 * initialization, a two-stage login that asks for read permissions and then for publish_actions,
 * profile and friend queries through the Graph API, sharing, app requests used as invites and
 * gifts, app event logging and a score leaderboard. Most public methods return at once without
 * invoking their callback when the SDK is not initialized, and the friend and gift queries also
 * stay idle until IsLogin holds, which needs the publish_actions grant and not just a session.
 * Graph API replies are parsed from raw JSON with MiniJSON into dictionaries, and ReadFacebookUser
 * turns each user object into a SocialUser. GetPlayerInfo caches the current player's profile in
 * the inherited _Self field, and two string fields keep the paging cursors of the friend lists
 * between calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Facebook.Unity;
using Facebook.MiniJSON;

public class FacebookPlatform : SocialPlatform
{
    #region 定义参数
    /// <summary>
    /// 登录权限
    /// </summary>
    List<string> permission = new List<string>()
    {
        "public_profile",
        "user_friends",
        "email"
    };

    /// <summary>
    /// invite friend的分页
    /// </summary>
    string InvitableFriendsNext = string.Empty;
    /// <summary>
    /// Paging cursor for GetFriends, and InvitableFriendsNext plays the same role for
    /// GetInvitableFriends. An empty value makes the next call start at the first page, and each
    /// reply overwrites the cursor.
    /// </summary>
    string FriendsNext = string.Empty;

    #endregion

    #region 初始化

    /// <summary>
    /// Both paging cursors start empty, so the first friend queries of a new instance fetch their
    /// first pages.
    /// </summary>
    public FacebookPlatform()
    {
        InvitableFriendsNext = string.Empty;
        FriendsNext = string.Empty;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="callBack"></param>
    public override void Initial(Action callBack)
    {
        // Any exception from the SDK is swallowed here, and callBack is then never invoked.
        try
        {
            if (!FB.IsInitialized)
            {
                // FB.Init runs the lambda once initialization completes. OnHideUnity is passed as
                // the SDK's hide-Unity handler, which pauses the game while Facebook UI is shown.
                FB.Init(() =>
                {
                    // Both branches activate the app before calling back, so every Initial call
                    // reports an activation, including repeated ones.
                    FB.ActivateApp();
                    if (callBack != null)
                        callBack();
                }, OnHideUnity);
            }
            else
            {
                FB.ActivateApp();
                if (callBack != null)
                    callBack();
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Sets Time.timeScale to 0 while the Facebook UI hides the game (isGameShown false) and back
    /// to 1 when it returns. Any other time scale the game had set is replaced with 1.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    #endregion

    /// <summary>
    /// FB登录
    /// </summary>
    public override void Login(Action<bool> LoginCallBack)
    {
        // Returns without calling LoginCallBack when the SDK is not initialized or when the SDK
        // throws.
        try
        {
            if (!IsInitialized())
            {
                return;
            }

            // Stage one asks for the read permissions in the permission field. When a session
            // exists afterwards, stage two asks for publish_actions, and LoginCallBack receives
            // the result of that second stage.
            FB.LogInWithReadPermissions(permission, (ILoginResult result) =>
            {
                // A cancelled or failed read login reports false.
                if (FB.IsLoggedIn)
                {
                    LoginPublishActions((success) =>
                    {
                        if (LoginCallBack != null)
                            LoginCallBack(success);
                        // SetBaseData runs only after a successful publish grant, and after the
                        // caller's callback has already seen the result.
                        if (success)
                            ZENVETOAnalyticsManager.SetBaseData();
                    });
                }
                else if (LoginCallBack != null)
                    LoginCallBack(false);
            });
        }
        catch
        {

        }
    }

    /// <summary>
    /// Ensures the publish_actions grant. If IsLogin already holds, it reports true without showing
    /// a dialog. Otherwise it requests the permission and reports IsLogin() afterwards, so a
    /// declined grant gives false even though the read session stays open.
    /// </summary>
    void LoginPublishActions(Action<bool> LoginCallBack)
    {
        try
        {
            if (!IsInitialized())
                return;
            if (IsLogin())
            {
                if (LoginCallBack != null)
                    LoginCallBack(true);
                return;
            }

            // This local list hides the field of the same name, and only publish_actions is
            // requested here.
            List<string> permission = new List<string>() { "publish_actions" };
            FB.LogInWithPublishPermissions(permission, (result) =>
            {
                if (LoginCallBack != null)
                    LoginCallBack(IsLogin());
            });
        }
        catch
        {

        }
    }

    public override bool IsLogin()
    {
        if (!IsInitialized())
            return false;
        // A read-only session counts as not logged in, so every IsLogin-gated method stays idle
        // until the publish grant is present on the current token.
        return FB.IsLoggedIn && (AccessToken.CurrentAccessToken.Permissions as List<string>).Contains("publish_actions") == true;
    }

    public override bool IsInitialized()
    {
        return FB.IsInitialized;
    }

    /// <summary>
    /// 用户ID
    /// </summary>
    public override string UserId
    {
        get
        {
            // Empty when there is no current access token, for example before any login.
            if (AccessToken.CurrentAccessToken == null)
                return string.Empty;
            return AccessToken.CurrentAccessToken.UserId;
        }
    }

    /// <summary>
    /// 获取当前账户信息
    /// </summary>
    /// <param name="callBack"></param>
    public override void GetPlayerInfo(Action<SocialUser> callBack)
    {
        if (!IsInitialized())
            return;

        // Requests the player's own profile with a 120x120 picture. The field names match the keys
        // ReadFacebookUser reads.
        string query = "/me?fields=id,name,birthday,email,gender,picture.width(120).height(120)";
        FB.API(query, HttpMethod.GET, (result) =>
         {
             if (result.Error == null)
             {
                 // On an error reply _Self keeps its previous value, which may still be null, and
                 // the callback receives it anyway.
                 _Self = ReadFacebookUser(Json.Deserialize(result.RawResult));
             }
             if (callBack != null)
                 callBack(_Self);

         }, null);
    }

    /// <summary>
    /// 查询
    /// 优先查询本地
    /// </summary>
    /// <param name="callBack"></param>
    public override void CheckPlayerInfo(Action<SocialUser> callBack)
    {
        if (!IsInitialized())
            return;
        // A null callback means nothing is fetched. A cached _Self is returned without a network
        // call, and otherwise GetPlayerInfo fetches the profile and fills the cache.
        if (callBack == null) return;

        if (_Self != null)
        {
            callBack(_Self);
        }
        else
        {
            GetPlayerInfo(callBack);
        }
    }


    /// <summary>
    /// 分享连结
    /// </summary>
    /// <param name="contentURL"></param>
    /// <param name="contentTitle"></param>
    /// <param name="contentDescription"></param>
    /// <param name="photoURL"></param>
    /// <param name="callback"></param>
    public override void ShareLink(
        Uri contentURL = null,
        string contentTitle = "",
        string contentDescription = "",
        Uri photoURL = null,
        Action<string> callback = null)
    {
        if (!IsInitialized())
            return;

        // The callback receives only the PostId of the share result. Errors and cancellation are
        // not reported separately.
        FB.ShareLink(
            contentURL,
            contentTitle,
            contentDescription,
            photoURL,
            (result) =>
            {
                if (callback != null)
                    callback(result.PostId);
            });
    }

    /// <summary>
    /// 我的好友秀
    /// </summary>
    /// <param name="toId"></param>
    /// <param name="link"></param>
    /// <param name="linkName"></param>
    /// <param name="linkCaption"></param>
    /// <param name="linkDescription"></param>
    /// <param name="picture"></param>
    /// <param name="mediaSource"></param>
    /// <param name="callback"></param>
    public override void FeedShare(
        string toId = "",
        Uri link = null,
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        Uri picture = null,
        string mediaSource = "",
        Action<string> callback = null)
    {
        // The callback receives only the PostId of the feed dialog's result.
        FB.FeedShare(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, (result) =>
        {
            if (callback != null)
                callback(result.PostId);
        });
    }

    /// <summary>
    /// Publishes an Open Graph story in two requests. The first creates an object of type
    /// namespace:object with url, title and image, and SendState then posts the action
    /// namespace:type that refers to the new object's id. For example, namespace game, object level
    /// and type beat post to /me/objects/game:level and then to /me/game:beat with the field level
    /// set to the returned id. The method returns true as soon as the first request is sent, and
    /// the final outcome arrives through callBack.
    /// </summary>
    public override bool SendSate(
        string _namespace,
        string _type,
        string _object,
        string title,
        string openUrl,
        string imageUrl,
        Action<bool> callBack)
    {
        if (!IsInitialized())
            return false;
        if (IsLogin())
        {
            var param = new WWWForm();

            // A single quote in the title is escaped so it does not end the object literal.
            string stringParam = string.Format("'og:url':'{0}','og:title':'{1}','og:image':'{2}'", openUrl, title.Replace("'", "\\'"), imageUrl);
            // The object field is sent as a single-quoted literal inside braces, for example
            // {'og:url':'u','og:title':'t','og:image':'i'}.
            param.AddField("object", "{" + stringParam + "}");

            string Query = string.Format("/me/objects/{0}:{1}", _namespace, _object);
            FB.API(Query, HttpMethod.POST, reslut =>
            {
                Debug.Log(reslut.RawResult);
                try
                {
                    // A reply that fails to parse or has no id, including an error reply, lands in
                    // the catch and reports false, so SendState is never called.
                    var dictionary = Json.Deserialize(reslut.RawResult) as Dictionary<string, object>;
                    string id = dictionary["id"].ToString();
                    SendState(_namespace, _type, _object, id, callBack);
                }
                catch
                {
                    if (callBack != null)
                        callBack(false);
                }
            }, param);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Second step of SendSate. It posts the action with the object id under a field named after
    /// the object type, marks the action explicitly shared, and callBack gets true when the reply
    /// carries no error.
    /// </summary>
    void SendState(string _namespace, string _type, string _object, string id, Action<bool> callBack)
    {
        var param = new WWWForm();
        param.AddField("fb:explicitly_shared", "true");
        param.AddField(_object, id);

        string Query = string.Format("/me/{0}:{1}", _namespace, _type);
        FB.API(Query, HttpMethod.POST, reslut =>
        {
            Debug.Log(reslut.RawResult);
            if (callBack != null)
                callBack(reslut.Error == null);

        }, param);
    }

    #region 好友
    /// <summary>
    /// 呼朋唤友
    /// </summary>
    public override void AppRequest(
        string message,
        IEnumerable<string> to = null,
        Action<bool> callback = null)
    {
        if (!IsInitialized())
            return;
        // Only the message and optional recipients are passed. With to null, the player picks the
        // recipients in the dialog.
        FB.AppRequest(message, to, null, null, null, null, null, (result) =>
        {
            // Caches the ids the request went to, also those the player picked in the dialog.
            if (result.To != null)
                SocialCache.Get().AddInviteFriends(result.To);
            if (callback != null)
                callback(result.Error == null);
        });
    }

    /// <summary>
    /// 获取邀请列表
    /// </summary>
    /// <param name="callBack"></param>
    public override void GetInvitableFriends(int limit, System.Action<List<SocialUser>> callBack)
    {
        if (!IsInitialized())
            return;
        // A null callback means no request is made.
        if (callBack == null) return;
        if (IsLogin())
        {
            // Every id in the cache's _Invitables list is sent as excluded_ids, so those users are
            // left out of the reply.
            var _list = SocialCache.Get()._Invitables;
            string excludedIds = string.Empty;
            foreach (var uid in _list)
            {
                // Builds a quoted, comma-terminated list. For example, ids 1 and 2 give '1','2',
                // and the query then ends with excluded_ids=['1','2',].
                excludedIds = string.Concat(excludedIds, "'", uid, "',");
            }

            string Query = string.Format("/me/invitable_friends?fields=id,name,picture.width(128).height(128)&limit={0}", limit);
            if (!string.IsNullOrEmpty(excludedIds))
            {
                Query = string.Format("{0}&excluded_ids=[{1}]", Query, excludedIds);
            }

            // Continues from the cursor stored by the previous call, so repeated calls walk
            // forward through the pages.
            if (!string.IsNullOrEmpty(InvitableFriendsNext))
            {
                Query = string.Format("{0}&after={1}", Query, InvitableFriendsNext);
            }

            FB.API(Query, HttpMethod.GET, (result) =>
            {
                Debug.Log(result.RawResult);
                List<SocialUser> _users = new List<SocialUser>();
                try
                {
                    // The cursor is cleared before parsing, so a failed or short reply makes the
                    // next call start over at the first page.
                    InvitableFriendsNext = string.Empty;
                    var dictionary = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                    var data = dictionary["data"] as List<object>;
                    foreach (var item in data)
                    {
                        _users.Add(ReadFacebookUser(item));
                    }

                    // A cursor is kept only when the page was full and the reply has a next link.
                    // With limit 25, a reply of 25 users stores paging.cursors.after, while 24
                    // users leaves the cursor empty.
                    if (_users.Count >= limit)
                    {
                        var paging = dictionary["paging"] as Dictionary<string, object>;
                        if (paging.ContainsKey("next"))
                        {
                            paging = paging["cursors"] as Dictionary<string, object>;
                            if (paging.ContainsKey("after"))
                                InvitableFriendsNext = string.Format("{0}", paging["after"]);
                        }
                    }
                }
                catch
                {

                }

                // The callback always runs, with the users read before any parse failure, which
                // can be an empty list.
                callBack(_users);
            });
        }
    }

    /// <summary>
    /// 获取好友列表
    /// </summary>
    /// <param name="callBack"></param>
    public override void GetFriends(int limit, System.Action<List<SocialUser>> callBack)
    {
        if (!IsInitialized())
            return;
        if (callBack == null) return;

        if (IsLogin())
        {
            // Same paging scheme as GetInvitableFriends, except that nothing is excluded in the
            // query and already-listed ids are filtered out after the reply.
            string Query = string.Format("/me/friends?fields=id,name,picture.width(128).height(128)&limit={0}", limit);
            if (!string.IsNullOrEmpty(FriendsNext))
            {
                Query = string.Format("{0}&after={1}", Query, FriendsNext);
            }

            FB.API(Query, HttpMethod.GET, (result) =>
            {
                Debug.Log(result.RawResult);
                List<SocialUser> _users = new List<SocialUser>();
                try
                {
                    FriendsNext = string.Empty;
                    var dictionary = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                    var data = dictionary["data"] as List<object>;
                    foreach (var item in data)
                    {
                        _users.Add(ReadFacebookUser(item));
                    }

                    // Drops every user whose id is in the cache's _Friends list. Find returns null
                    // for an id that is not present, and Remove(null) then removes nothing.
                    foreach (var item in SocialCache.Get()._Friends)
                    {
                        Debug.Log("删除已经发送的：" + item);
                        _users.Remove(_users.Find((SocialUser e) => { return e.id == item; }));
                    }

                    // The check uses the raw data count before filtering, so filtered-out friends
                    // do not stop paging. The after cursor is stored only when it differs from
                    // before.
                    if (data.Count >= limit && dictionary.ContainsKey("paging"))
                    {
                        var paging = dictionary["paging"] as Dictionary<string, object>;
                        paging = paging["cursors"] as Dictionary<string, object>;
                        if (paging.ContainsKey("after"))
                        {
                            string after = string.Format("{0}", paging["after"]);
                            // paging.cursors must also contain before. A missing key throws, and
                            // the catch leaves the cursor empty.
                            string before = string.Format("{0}", paging["before"]);
                            if (!after.Equals(before))
                                FriendsNext = after;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }

                // The callback always runs, with the filtered users read before any failure.
                callBack(_users);
            });
        }
    }

    /// <summary>
    /// 获取用户头像
    /// </summary>
    /// <param name="callBack"></param>
    public override void GetUserIcon(Action<Sprite> callBack)
    {
        if (!IsInitialized())
            return;
        if (IsLogin())
        {
            // Passes the player's picture URL and the callback to Coroutiner.LoadImgFromURL.
            // Nothing happens when IsLogin is false.
            Coroutiner.LoadImgFromURL(GetUserProfilePicUrl(), callBack);
        }
    }

    /// <summary>
    /// 获取自己的头像图片路径
    /// </summary>
    /// <returns></returns>
    public override string GetUserProfilePicUrl()
    {
        // Takes the user id from the current access token to build the player's own picture URL.
        return GetUserProfilePicUrl(AccessToken.CurrentAccessToken.UserId);
    }


    public override string GetUserProfilePicUrl(string userId)
    {
        // The URL carries the current token string and asks for a 120x120 picture. Without a
        // session the method returns an empty string.
        if (Facebook.Unity.FB.IsLoggedIn)
            return string.Format("https://graph.facebook.com/{0}/picture?access_token={1}&width=120&height=120", userId, AccessToken.CurrentAccessToken.TokenString);

        return string.Empty;
    }

    /// <summary>
    /// 发送基础礼物
    /// </summary>
    /// <param name="message"></param>
    /// <param name="to"></param>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    public override void SendBaseGift(
        string message,
        IEnumerable<string> to,
        string data = "",
        Action<bool> callback = null)
    {
        if (!IsInitialized())
            return;
        // data travels with the request, and GetBaseAppGift reads it back into RequestData.data.
        // Ids reported in result.To are passed to the cache's AddFriends.
        FB.AppRequest(message, to, null, null, null, data, null, (result) =>
        {
            if (result.To != null)
                SocialCache.Get().AddFriends(result.To);

            if (callback != null)
                callback(result.Error == null);
        });
    }

    /// <summary>
    /// 获取基础礼物
    /// </summary>
    /// <param name="callBack"></param>
    public override void GetBaseAppGift(System.Action<List<RequestData>> callBack)
    {
        if (!IsInitialized())
            return;
        if (callBack == null) return;
        if (!IsLogin()) return;

        // Lists pending requests (gifts) for the current user. A malformed or error response
        // gives an empty or partial list.
        string Query = string.Format("/me/apprequests?access_token={0}", AccessToken.CurrentAccessToken.TokenString);
        var param = new WWWForm();

        FB.API(Query, HttpMethod.GET, (result) =>
        {
            List<RequestData> _reqData = new List<RequestData>();

            try
            {
                var dictionary = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                var data = dictionary["data"] as List<object>;
                foreach (var item in data)
                {
                    var value = (item as Dictionary<string, object>);
                    RequestData request = new RequestData();
                    // A missing id or from entry throws and ends the loop, and the requests
                    // already added are still returned.
                    request.id = value["id"].ToString();
                    // A request may come without a message.
                    if (value.ContainsKey("message") && value["message"] != null)
                        request.message = value["message"].ToString();
                    if (value.ContainsKey("data") && value["data"] != null)
                        request.data = value["data"].ToString();
                    // The sender object is read like any user. With no picture field in it, its
                    // URL is built from the id.
                    request.fromUser = ReadFacebookUser(value["from"]);
                    _reqData.Add(request);
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }

            callBack(_reqData);
        }, param);
    }

    public override void GetBaseAppGiftCount(System.Action<int> callBack)
    {
        if (!IsInitialized())
            return;
        if (callBack == null) return;
        if (!IsLogin()) return;

        string Query = string.Format("/me/apprequests?access_token={0}", AccessToken.CurrentAccessToken.TokenString);
        var param = new WWWForm();

        // Reports only the number of requests on the first page; 0 when the request fails.
        FB.API(Query, HttpMethod.GET, (result) =>
        {
            int count = 0;
            try
            {
                var dictionary = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                var data = dictionary["data"] as List<object>;
                count = data.Count;
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
            callBack(count);
        }, param);
    }


    /// <summary>
    /// 清除基础礼物
    /// </summary>
    /// <param name="requestId"></param>
    public override void ClearAppGift(string requestId)
    {
        // Uses the request id as the Graph path with DELETE, so a RequestData.id from
        // GetBaseAppGift removes that request. No result is reported.
        FB.API(requestId, HttpMethod.DELETE);
    }
    #endregion

    #region 统计
    /// <summary>
    /// Link跳转
    /// </summary>
    /// <param name="callBack"></param>
    public override void FetchDeferredAppLinkData(Action<bool> callBack)
    {
        if (!IsInitialized())
            return;
        // callBack gets true when fetching reported no error. The link data itself is not passed
        // on.
        FB.Mobile.FetchDeferredAppLinkData((result) =>
        {
            if (callBack != null)
                callBack(result.Error == null);
        });
    }

    /// <summary>
    /// 自定义事件
    /// </summary>
    /// <param name="logEvent"></param>
    /// <param name="valueToSum"></param>
    /// <param name="parameters"></param>
    public override void LogAppEvent(
        string logEvent,
        float? valueToSum = null,
        Dictionary<string, object> parameters = null)
    {
        if (!IsInitialized())
            return;
        // Skipped silently when the SDK is not initialized, so events logged before Initial
        // completes are lost.
        FB.LogAppEvent(logEvent, valueToSum, parameters);
    }

    /// <summary>
    /// 购买事件
    /// </summary>
    /// <param name="logPurchase"></param>
    /// <param name="currency"></param>
    /// <param name="parameters"></param>
    public override void LogPurchase(
        float logPurchase,
        string currency = null,
        Dictionary<string, object> parameters = null)
    {
        if (!IsInitialized())
            return;
        // As with LogAppEvent, purchases logged before initialization are dropped.
        FB.LogPurchase(logPurchase, currency, parameters);
    }
    #endregion

    #region 分数

    /// <summary>
    /// 上报排行榜
    /// </summary>
    /// <param name="score"></param>
    /// <param name="callBack"></param>
    public override void UploadScore(int score, int jewel, Action<bool> callBack)
    {
        if (!IsInitialized())
            return;
        if (!IsLogin())
            return;
        // Only score is posted, as a string form field. callBack gets true when the reply has no
        // error.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["score"] = score.ToString();
        FB.API("/me/scores", HttpMethod.POST, (result) =>
        {
            if (callBack != null)
                callBack(result.Error == null);
        }, dic);
    }

    /// <summary>
    /// 分数列表
    /// </summary>
    /// <param name="limit"></param>
    /// <param name="calls"></param>
    public override void GetScores(int limit, Action<HighscoreResults> calls)
    {
        // Loads _Self first, because entries without a user object fall back to the player's own
        // id and name. CheckPlayerInfo returns without calling back when the SDK is not
        // initialized, so calls then receives nothing.
        CheckPlayerInfo((faceUser) =>
        {
            // limit applies to the user sub-field as written. For example, limit 10 gives
            // fields=score,user.limit(10).
            string Query = string.Format("/app/scores?fields=score,user.limit({0})", limit);
            FB.API(Query, HttpMethod.GET, (reslut) =>
            {
                Debug.Log(reslut.RawResult);
                HighscoreResults _results = new HighscoreResults();
                try
                {
                    List<SocialUserScore> _userScore = new List<SocialUserScore>();
                    if (reslut.Error == null)
                    {
                        var dictionary = Json.Deserialize(reslut.RawResult) as Dictionary<string, object>;
                        var data = dictionary["data"] as List<object>;
                        // Ranks follow the reply order from 1 and count the player's own entry
                        // too. If the player is the second entry, _results._Self gets rank 2 and
                        // the others keep ranks 1, 3 and 4.
                        int rank = 1;
                        foreach (var item in data)
                        {
                            SocialUserScore _userReal = new SocialUserScore();
                            var entry = item as Dictionary<string, object>;
                            //rank，socre，艦隊名子，艦隊相片
                            _userReal.rank = rank;
                            _userReal.user_score = Convert.ToInt32(entry["score"]);
                            if (entry.ContainsKey("user"))
                            {
                                var user = entry["user"] as Dictionary<string, object>;
                                _userReal.name = user["name"].ToString();
                                _userReal.id = user["id"].ToString();
                            }
                            else
                            {
                                _userReal.id = _Self.id;
                                _userReal.name = _Self.name;
                            }
                            _userReal.picture = GetUserProfilePicUrl(_userReal.id);
                            // An entry with an empty id, or with the current token's id, becomes
                            // _results._Self instead of joining userScores.
                            if (string.IsNullOrEmpty(_userReal.id)
                                || _userReal.id.Equals(AccessToken.CurrentAccessToken.UserId))
                                _results._Self = _userReal;
                            else
                                _userScore.Add(_userReal);
                            rank++;
                        }
                    }
                    // An error reply gives an empty array. A parse failure skips this line and
                    // leaves userScores unset.
                    _results.userScores = _userScore.ToArray();
                }
                catch
                {

                }
                if (calls != null)
                    calls(_results);
            });
        });
    }
    #endregion

    #region 第三方平台无关接口

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="buy"></param>
    /// <param name="callBack"></param>
    public override void Buy(string buy, Action<bool> callBack)
    {
    }

    public override string GetPurchasingInfo(string id)
    {
        return base.GetPurchasingInfo(id);
    }
    /// <summary>
    /// 退出登录
    /// </summary>
    public override void Logout()
    {
        FB.LogOut();
    }
    #endregion

    #region 解析数据
    /// <summary>
    /// Builds a SocialUser from one parsed user dictionary. id and name are read first, and
    /// birthday, email and gender only when present. Any failure, such as a missing name or a
    /// birthday that does not parse, is swallowed, and the partly filled SocialUser is still
    /// returned, never null.
    /// </summary>
    SocialUser ReadFacebookUser(object item)
    {
        SocialUser _info = new SocialUser();
        try
        {
            var value = (item as Dictionary<string, object>);
            _info.id = value["id"].ToString();
            _info.name = value["name"].ToString();
            if (value.ContainsKey("birthday"))
                _info.birthday = DateTime.Parse(value["birthday"].ToString());
            if (value.ContainsKey("email"))
                _info.email = value["email"].ToString();
            if (value.ContainsKey("gender"))
                _info.gender = value["gender"].ToString();

            // Uses the picture URL from the reply when the query asked for picture, and otherwise
            // builds one from the id, which is empty without a session.
            if (value.ContainsKey("picture"))
            {
                var picture = value["picture"] as Dictionary<string, object>;
                picture = picture["data"] as Dictionary<string, object>;
                _info.picture = picture["url"].ToString();
            }
            else
            {
                _info.picture = GetUserProfilePicUrl(_info.id);
            }
        }
        catch
        {

        }
        return _info;
    }
    #endregion
}
