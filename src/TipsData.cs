/*
 * Persists which one-time tips have been shown, plus a flag that turns tips off, as JSON under one
 * MyStateManager key. CurData loads once and caches the result, and every change saves
 * immediately.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TipsData
{
    public List<string> Tips;
    public bool CloseTip;

    const string fileName = "__PIG_DATA_TIPS";

    static TipsData _tips;

    public static TipsData CurData
    {
        get {
            if (_tips == null)
            {
                var str = MyStateManager.GetString(fileName);
                if (!string.IsNullOrEmpty(str))
                {
                    _tips = JsonUtility.FromJson<TipsData>(str);
                }
                else
                {
                    // Missing or empty stored text yields a fresh instance with an empty list.
                    _tips = new TipsData { Tips = new List<string>() };
                }
            }
            return _tips;
        }
    }

    void SaveData()
    {
        var str = JsonUtility.ToJson(this);
        MyStateManager.SetString(fileName, str);
		MyStateManager.Save();
    }

    public void SetCloseTip(bool state)
    {
        CloseTip = state;

        SaveData();
    }

    public bool GetTips(string key)
    {
        return Tips.Contains(key);
    }

    public void OpenTips(string key)
    {
        // Known keys return early, so the list holds no duplicates and repeat calls skip the save.
        if (GetTips(key))
            return;

        Tips.Add(key);

        SaveData();
    }

}
