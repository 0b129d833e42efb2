using System;

[Serializable]
public class AchievementTargetAndReward
{
    /// <summary>
    /// Compared with AchievementItemData.Count; for Time_Play it is in seconds.
    /// </summary>
    public int Target;
    public AchievementRewardType RewardType;
    public int RewardCount;

    /// <summary>
    /// The target as shown: play time in whole hours, everything else as it is.
    /// </summary>
    public int GetTarget(AchievementType type)
    {
        if (type == AchievementType.Time_Play)
        {
            return Target / 3600;
        }
        return Target;
    }
}
