/*
 * Builds analytics events and hands them to SocialManager.LogAppEvent. LogAppEvent turns the
 * parameter array into a name-to-value dictionary, and SetBaseData fills one "BaseData" event from
 * the current PlayerData and the app version.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 统计管理：事件和参数交给社交平台（Facebook App Events）记录。
/// </summary>
public class ZENVETOAnalyticsManager
{
    public static void LogAppEvent(string name, params ZENVETOAnalyticsParameter[] parameters)
    {
        // Parameters that share a name end up as one entry holding the last value, because the
        // indexer overwrites.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // A short, byte or decimal is not among the checked types, so it is sent as text too, e.g.
        // a short 5 goes as "5".
        foreach (ZENVETOAnalyticsParameter p in parameters)
        {
            // Numbers stay numbers; anything else (text, bool, enum, null) goes as text.
            if (p.Value is int || p.Value is long || p.Value is float || p.Value is double)
                dic[p.Name] = p.Value;
            else
                dic[p.Name] = p.Value == null ? string.Empty : p.Value.ToString();
        }
        SocialManager.LogAppEvent(name, null, dic);
    }

    /// <summary>
    /// 上报玩家基础数据
    /// </summary>
    public static void SetBaseData()
    {
        PlayerData data = PlayerData.CurPlayerData;
        // The SceneType value is an enum, so it is sent as its name text, e.g. "Farm" or "Beach",
        // and Level, Coins and Jewel stay numeric only if they are int, long, float or double.
        LogAppEvent("BaseData"
            , new ZENVETOAnalyticsParameter("UserId", SocialManager.UserId)
            , new ZENVETOAnalyticsParameter("Level", data.Level)
            , new ZENVETOAnalyticsParameter("Coins", data.CoinCount)
            , new ZENVETOAnalyticsParameter("Jewel", data.JewelCount)
            , new ZENVETOAnalyticsParameter("SceneType", data._SceneType)
            , new ZENVETOAnalyticsParameter("Version", Application.version));
    }
}
