using System;
using System.Collections.Generic;

/// <summary>
/// One daily challenge mission: what it counts and its three prize tiers, lowest first.
/// </summary>
[Serializable]
public class DailyChallengeConfig
{
    public DailyChallengeType type;
    public List<DailyChallengePrize> prizes;

    /// <summary>
    /// The mission text, keyed by type, e.g. "Daily Challenge Coin_In Tip" with the count of the
    /// last tier.
    /// </summary>
    public string GetTip()
    {
        return string.Format(LocalizationHelper.GetLocalizationString(string.Format("Daily Challenge {0} Tip", type)), prizes[prizes.Count - 1].needMissionItemCount);
    }
}
