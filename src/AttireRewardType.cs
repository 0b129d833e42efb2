/// <summary>
/// Bonuses that a worn attire set gives.
/// </summary>
public enum AttireRewardType
{
    Video,
}
