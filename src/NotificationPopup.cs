/*
 * Checks a remote version file and shows an update notice when it lists a newer version. TryShow
 * builds the file address from the system language and runtime platform, loads the file as text
 * and parses it as VersionData. If that version is newer than the running app, TryShow stores the
 * description in a static field and opens the popup, whose Start then shows the stored text. The
 * button logs an event and opens the store page through the platform helper.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPopup : MonoBehaviour
{
    public Text Text_Describe;

    static string describe;
    static Action<string> gi;

    public static void TryShow()
    {
        var url = "https://cdn.example/CoinDozer/v2/{0}/Version/{1}.json";

        // Both the generic and the simplified Chinese settings map to ChineseSimplified; any
        // language not listed falls back to English.
        string language = "English";
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                language = "ChineseSimplified";
                break;
            case SystemLanguage.ChineseTraditional:
                language = "ChineseTraditional";
                break;
            case SystemLanguage.Japanese:
                language = "Japanese";
                break;
            default:
                language = "English";
                break;
        }

        string platform = "Default";
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                platform = "Default";
                break;
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WSAPlayerX86:
            case RuntimePlatform.WSAPlayerX64:
            case RuntimePlatform.WSAPlayerARM:
            case RuntimePlatform.XboxOne:
                platform = "Windows";
                break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXDashboardPlayer:
            // Both macOS and iPhone use the IOS file; the Windows editor and any unlisted platform
            // use Default.
            case RuntimePlatform.IPhonePlayer:
                platform = "IOS";
                break;
            case RuntimePlatform.Android:
                platform = "Android";
                break;
            default:
                platform = "Default";
                break;
        }

        url = string.Format(url, language, platform);

        Debug.Log(string.Format("当前平台：{0}", platform));

        Coroutiner.LoadText(url, (text) =>
        {
            var data = JsonUtility.FromJson<VersionData>(text);
            // A null parse result means no popup is shown.
            if (data != null)
            {
                if (data.NewVersion())
                {
                    // The description is held in a static field because the popup instance is
                    // created later by the scene manager and only reads it in Start.
                    describe = data.describe;
                    MySceneManager.Get().TryPopUI("NotificationPopup");
                }
            }
        });
    }

    void Start()
    {
        ZENVETOAnalyticsManager.LogAppEvent("ShowVersionUpdate");
        Text_Describe.text = describe;
    }

    public void OnClick()
    {
        ZENVETOAnalyticsManager.LogAppEvent("MarketJoin");
        PlatformTools.OnMarketJoin();
    }
}

[Serializable]
public class VersionData
{
    public string version;
    public string describe;

    public bool NewVersion()
    {
        // System.Version compares part by part, so "1.10.0" counts as newer than "1.9.2"; both
        // strings must parse as versions, or the constructor throws.
        var newVersion = new Version(version);
        var curVersion = new Version(Application.version);
        return newVersion > curVersion;
    }
}
