/// <summary>
/// Kinds of coin on the table; each prefab "COIN_*" is named after its type.
/// </summary>
public enum Coin_Type
{
    COIN_NORMAL,
    COIN_BIG,
    COIN_SILVER,
    COIN_EXP_SMALL,
    COIN_EXP_BIG,
    COIN_JEWEL,
    COIN_GHOST,
    COIN_RAIN,
    COIN_JEWEL_RAIN,
    COIN_SHAKE,
    COIN_PROP_BIG,
    COIN_BOMB,
    COIN_CARROT_ON,
    COIN_PLATE_LONG,
    COIN_SLOTGAME,
    COIN_SPIDER,
    COIN_WHEELGAME,
}
