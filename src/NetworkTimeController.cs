using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 网络时间：启动和回到前台时向网络询问时间（请求应答的 Date 头），
/// 问完（失败也算）调用 GetNetWorldTimeComplete。地址在 Resources/NetworkTime 里。
/// </summary>
public class NetworkTimeController : MonoBehaviour
{
    public static NetworkTimeController instance = null;

    /// <summary>
    /// Set by ResourceManager; raised after each ask, whether the network answered or not.
    /// </summary>
    public Action GetNetWorldTimeComplete;

    public string Url;

    private bool m_Asking = false;

    void Awake()
    {
        // Must run before ResourceManager.Awake, which registers the callback on this instance.
        instance = this;
        DontDestroyOnLoad(gameObject);
        JsonUtility.FromJsonOverwrite(ZENVETOFile.ReadFromRescoures("NetworkTime"), this);
    }

    void Start()
    {
        StartCoroutine(GetNetWorldTime());
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            StartCoroutine(GetNetWorldTime());
        }
    }

    IEnumerator GetNetWorldTime()
    {
        // A resume while a request is still out asks only once.
        if (m_Asking)
            yield break;
        m_Asking = true;

        UnityWebRequest request = UnityWebRequest.Get(Url);
        yield return request.SendWebRequest();

        // An error answer from a server still carries its Date; no answer means the local clock stays.
        DateTime time;
        string date = request.GetResponseHeader("Date");
        if (!string.IsNullOrEmpty(date) && DateTime.TryParse(date, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out time))
        {
            print("NetWorldTime " + time.ToString("u"));
        }
        else
        {
            print("NetWorldTime failed: " + request.error);
        }

        // At start the answer may come before the Play scene's ResourceManager has registered.
        while (GetNetWorldTimeComplete == null)
            yield return null;
        m_Asking = false;
        GetNetWorldTimeComplete();
    }
}
