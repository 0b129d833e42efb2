using System;

/// <summary>
/// The achievement table (Resources "Achievements"): one entry per AchievementType.
/// </summary>
[Serializable]
public class AchievementConfigs
{
    public SerializableDictionary<AchievementType, AchievementConfig> Achievements;
}
