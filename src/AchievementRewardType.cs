/// <summary>
/// What an achievement tier pays.
/// </summary>
public enum AchievementRewardType
{
    Coin,
    Jewel,
}
