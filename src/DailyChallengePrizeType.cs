/// <summary>
/// What a daily challenge tier pays.
/// </summary>
public enum DailyChallengePrizeType
{
    Coin,
    Jewel,
    Spider,
    Carrot,
    LongPush,
}
