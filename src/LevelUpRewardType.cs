/// <summary>
/// Level-up rewards; PlayerData.CurLevelUpRewardIndex (0..5) is cast to this type.
/// </summary>
public enum LevelUpRewardType
{
    Spider,
    Carrot,
    LongPush,
    Slot,
    CoinRain,
    CoinShake,
}
