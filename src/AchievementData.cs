using System;
using UnityEngine;

/// <summary>
/// The player's achievement progress, saved as one JSON string. A type is added to Data the first
/// time it is recorded.
/// </summary>
[Serializable]
public class AchievementData
{
    public SerializableDictionary<AchievementType, AchievementItemData> Data = new SerializableDictionary<AchievementType, AchievementItemData>();

    const string fileName = "__COIN_DOZER_PIG_Achievement";
    static AchievementData achievementData = null;

    public static AchievementData Current()
    {
        if (achievementData == null)
        {
            string saveString = MyStateManager.GetString(fileName);
            if (!string.IsNullOrEmpty(saveString))
            {
                achievementData = JsonUtility.FromJson<AchievementData>(saveString);
            }
            else
            {
                achievementData = new AchievementData();
            }
        }
        return achievementData;
    }

    /// <summary>
    /// Replaces the progress with a downloaded copy and saves it; an empty copy is ignored.
    /// </summary>
    public static void LoadFromString(string code)
    {
        if (string.IsNullOrEmpty(code))
            return;
        achievementData = JsonUtility.FromJson<AchievementData>(code);
        achievementData.Save();
    }

    public void Save()
    {
        MyStateManager.SetString(fileName, JsonUtility.ToJson(this));
        MyStateManager.Save();
    }

    /// <summary>
    /// Tiers completed whose reward is not yet claimed (the Play badge).
    /// </summary>
    public int GetCompleteAndNotGotRewardCount()
    {
        int count = 0;
        foreach (var itemData in Data.Values)
        {
            foreach (var status in itemData.Status)
            {
                if (status.IsComplete && !status.IsGotReward)
                    count++;
            }
        }
        return count;
    }
}
