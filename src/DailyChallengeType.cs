/// <summary>
/// The daily challenge missions.
/// </summary>
public enum DailyChallengeType
{
    Coin_In,
    Prize_Get,
    Spin_Slot,
    Spin_Wheel,
}
