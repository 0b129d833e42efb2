using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pig's wardrobe, saved as one JSON string. Attire keys are unique over all types, so owned
/// and viewed keys share one list each; Used holds the worn key per PigAttireType, "" for the
/// free default look, which is always owned.
/// </summary>
[Serializable]
public class PigData
{
    public List<string> Opened;
    public List<string> Viewed;
    public List<string> Used;

    const string fileName = "__COIN_DOZER_PIG_PigData";
    static PigData pigData = null;

    public static PigData CurData
    {
        get
        {
            if (pigData == null)
            {
                string saveString = MyStateManager.GetString(fileName);
                if (!string.IsNullOrEmpty(saveString))
                {
                    pigData = JsonUtility.FromJson<PigData>(saveString);
                }
                else
                {
                    pigData = new PigData { Opened = new List<string>(), Viewed = new List<string>(), Used = new List<string> { "", "", "" } };
                }
            }
            return pigData;
        }
    }

    public static void LoadFromString(string code)
    {
        if (string.IsNullOrEmpty(code))
            return;
        pigData = JsonUtility.FromJson<PigData>(code);
        pigData.Save();
    }

    /// <summary>
    /// The worn keys, hat, glasses and clothes, for the statistics upload.
    /// </summary>
    public static string GetPigAttire()
    {
        return string.Join(",", CurData.Used.ToArray());
    }

    void Save()
    {
        MyStateManager.SetString(fileName, JsonUtility.ToJson(this));
        MyStateManager.Save();
    }

    public void OpenAttire(PigAttireType type, string key)
    {
        if (GetAttire(type, key))
            return;
        Opened.Add(key);
        Save();
    }

    public bool GetAttire(PigAttireType type, string key)
    {
        return string.IsNullOrEmpty(key) || Opened.Contains(key);
    }

    public void UseAttire(PigAttireType type, string key)
    {
        Used[(int)type] = key;
        Save();
    }

    public string GetUseAttireKey(PigAttireType type)
    {
        return Used[(int)type];
    }

    public void OpenViewed(PigAttireType type, string key)
    {
        if (Viewed.Contains(key))
            return;
        Viewed.Add(key);
        Save();
    }
}
