using UnityEngine;

/// <summary>
/// Counts achievement progress. The table is read once from Resources "Achievements".
/// </summary>
public class AchievementManager
{
    static AchievementManager _Instance;

    public AchievementConfigs Config;

    public static AchievementManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new AchievementManager();
                _Instance.Config = JsonUtility.FromJson<AchievementConfigs>(ZENVETOFile.ReadFromRescoures("Achievements"));
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Adds amount to the count, or with set keeps the larger of the two (for totals such as the
    /// level or the coins held). Every tier whose target is reached is marked complete once; from
    /// the unlock level its completion tip is queued. Saved with the other data in StoreData.
    /// </summary>
    public void RecordAchievement(AchievementType type, int amount, bool set = false)
    {
        var data = AchievementData.Current().Data;
        if (!data.ContainsKey(type))
        {
            data.Add(type, new AchievementItemData());
        }
        var itemData = data[type];
        if (set)
        {
            itemData.Count = Mathf.Max(itemData.Count, amount);
        }
        else
        {
            itemData.Count += amount;
        }

        var config = Config.Achievements[type];
        for (int i = 0; i < config.TargetAndRewards.Count; i++)
        {
            if (itemData.Status[i].IsComplete || itemData.Count < config.TargetAndRewards[i].Target)
                continue;
            itemData.Status[i].IsComplete = true;
            if (PlayerData.CurPlayerData.Level >= GameSetting.Achievement_UnLock_Level)
            {
                MySceneManager.Get().PopUI("AchievementCompleteTip", null, new AchievementParameterData { Type = type, CurAchievementIndex = i });
            }
        }

        // The badge only exists while the Play scene is loaded.
        if (PlayScene.instance != null)
        {
            PlayScene.instance.AchievementNewAmountUpdate();
        }
    }
}
