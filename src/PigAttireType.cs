/// <summary>
/// The pig's attire slots.
/// </summary>
public enum PigAttireType
{
    Hat,
    Glass,
    Clothes,
}
