using System;

/// <summary>
/// One tier of a daily challenge: reached when the day's item count gets to needMissionItemCount.
/// </summary>
[Serializable]
public class DailyChallengePrize
{
    public int needMissionItemCount;
    public DailyChallengePrizeType type;
    public int amount;
}
