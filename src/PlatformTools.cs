/*
 * Android helpers for getting the package name, opening the app's store page, and starting a
 * feedback email.
 */
using UnityEngine;

public class PlatformTools
{
	public PlatformTools()
	{
	}

	/// <summary>
	/// Returns the current Unity Android activity, or null on any other platform.
	/// </summary>
	public static AndroidJavaObject Current()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
		return null;
	}

    /// <summary>
    /// Can only be used on Android, because it calls into the activity returned by Current.
    /// </summary>
    public static string getPackageName()
    {
        return Current().Call<string>("getPackageName");
    }

	public static void OnRateUs()
	{
        Application.OpenURL("market://details?id="+getPackageName());
	}

	public static void FeedBack()
	{
        // The subject line carries the app version, platform, device model and device identifier,
        // and the social user id is appended when the player is logged in.
        string subject = string.Format("RoyalCoin_v{0}_{1}_{2}_{3}",Application.version, Application.platform, SystemInfo.deviceModel, SystemInfo.deviceUniqueIdentifier);

        if (SocialManager.IsLogin())
        {
            subject = string.Format("{0}_FB{1}", subject, SocialManager.UserId);
        }
        
        string boby = string.Empty;
        // The subject is URI-escaped so that spaces and symbols in the device model cannot break
        // the mailto link; the body is left empty.
        string url = string.Format("mailto:{0}?subject={1}&body={2}", "feedback@mail.example", System.Uri.EscapeDataString(subject), boby);
        Application.OpenURL(url);
	}

    public static void OnMarketJoin()
    {
        
        Application.OpenURL("market://details?id="+getPackageName());
    }

}
