/// <summary>
/// The one-off offers of CommonBuyPopup; the names are the values stored under "BuyCommon".
/// </summary>
public enum CommonType
{
    Coins,
    Jewels,
    PropSpider,
    PropSlot,
    PropLongPush,
    PropCarrot,
    GroupAttire,
}
