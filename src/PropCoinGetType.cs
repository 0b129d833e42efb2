/// <summary>
/// The tip shown when a prop, experience or jewel coin is won.
/// </summary>
public enum PropCoinGetType
{
    XP_S,
    XP_B,
    Jewel,
    Spider,
    Carrot,
    LongPush,
    Slot,
    Wheel,
}
