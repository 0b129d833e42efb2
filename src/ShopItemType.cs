/// <summary>
/// What a purchase or reward tip shows.
/// </summary>
public enum ShopItemType
{
    Coin,
    Jewel,
    Spider,
    Slot,
    LongPush,
    Carrot,
}
