using System;
using System.Collections.Generic;

/// <summary>
/// Title and Desc are localization keys; Desc is a format string taking the tier's target.
/// TargetAndRewards holds the three tiers I, II and III.
/// </summary>
[Serializable]
public class AchievementConfig
{
    public string Title;
    public string Desc;
    public List<AchievementTargetAndReward> TargetAndRewards;

    public string GetTitle()
    {
        return LocalizationHelper.GetLocalizationString(Title);
    }

    public string GetDesc()
    {
        return LocalizationHelper.GetLocalizationString(Desc);
    }
}
