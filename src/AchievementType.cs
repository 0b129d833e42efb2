/// <summary>
/// What an achievement counts.
/// </summary>
public enum AchievementType
{
    Coin_CoinIN_Count,
    /// <summary>
    /// Recorded with set, so its count keeps the highest number of coins held.
    /// </summary>
    Coin_Hold_Count,
    Prize_Get_Count,
    Prize_Lost_Count,
    Prize_Package_Count,
    Prize_Sell_Count,
    Prop_Spider_Use_Count,
    Prop_Carrot_Use_Count,
    Prop_LongPush_Use_Count,
    LittleGame_Slot_Play_Count,
    LittleGame_Wheel_Play_Count,
    DailyChallenge_Complete_Count,
    Level_Reach,
    /// <summary>
    /// Counted in seconds; GetTarget shows its targets in whole hours.
    /// </summary>
    Time_Play,
}
