/*
 * Implements SocialPlatform with no behavior of its own. Queries report not initialized and not
 * logged in, ids and picture URLs are empty, and SendSate returns false. Every method that takes a
 * callback returns without invoking it. GetPurchasingInfo is the only call passed on to the base
 * class.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TencentPlatform : SocialPlatform
{

	public TencentPlatform()
	{

	}


    /// <summary>
    /// callBack is never invoked, so anything waiting for initialization to finish does not
    /// continue through this path.
    /// </summary>
    public override void Initial(Action callBack)
    {
    }
    

    /// <summary>
    /// LoginCallBack is never called, so callers receive neither success nor failure.
    /// </summary>
    public override void Login(Action<bool> LoginCallBack)
    {


    }

    public override bool IsLogin()
    {
        return false;
    }

    public override bool IsInitialized()
    {
        return false;
    }


    /// <summary>
    /// The id is empty. Code that skips work on an empty id, as SynchronizationManager's Download
    /// and Upload do with the id they receive, treats the user as absent.
    /// </summary>
    public override string UserId
    {
        get
        {
            return string.Empty;
        }
    }
    

    public override void GetPlayerInfo(Action<SocialUser> callBack)
    {
        
    }

    public override void CheckPlayerInfo(Action<SocialUser> callBack)
    {
        
    }


    public override void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, Action<string> callback = null)
    {
    }
    


    public override void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", Action<string> callback = null)
    {
    }




    /// <summary>
    /// Reports failure through its return value and leaves callBack uncalled.
    /// </summary>
    public override bool SendSate(string _namespace, string _type, string _object, string title, string openUrl, string imageUrl, System.Action<bool> callBack)
    {
		

		return false;
    }
    

    public override void AppRequest(string message, IEnumerable<string> to = null, Action<bool> callback = null)
    {
    }
    

    public override void GetInvitableFriends(int limit, Action<List<SocialUser>> callBack)
    {
    }


    public override void GetFriends(int limit, Action<List<SocialUser>> callBack)
    {
        
    }


    public override void GetUserIcon(Action<Sprite> callBack)
    {
        
    }

    public override string GetUserProfilePicUrl()
    {
        return string.Empty;
    }


    public override string GetUserProfilePicUrl(string userId)
    {
        
        return string.Empty;
    }

    public override void SendBaseGift(string message, IEnumerable<string> to , string data = "", Action<bool> callback = null)
    {

       
    }
    

    public override void GetBaseAppGift (Action<List<RequestData>> callBack)
    {


    }

    public override void GetBaseAppGiftCount(Action<int> callBack)
    {
    }


	public override void ClearAppGift (string requestId)
	{
 
	}



    public override void FetchDeferredAppLinkData(Action<bool> callBack)
    {
    }



    public override void LogPurchase (float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
    {
    }


    public override void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
    {

    }


    public override void UploadScore(int score, int jewel, Action<bool> callBack)
    {

    }



    /// <summary>
    /// calls is never invoked, so no HighscoreResults are delivered.
    /// </summary>
    public override void GetScores(int limit, Action<HighscoreResults> calls)
    {
    }


    #region Game Buy

    /// <summary>
    /// Purchases never complete, because callBack is not called with either outcome.
    /// </summary>
    public override void Buy(string buy, Action<bool> callBack)
    {


    }


    public override string GetPurchasingInfo(string id)
    {
        // Defers to the base, which returns "None".
        return base.GetPurchasingInfo(id);
    }




    #endregion


    public override void Logout()
    {
		
    }
}
