/// <summary>
/// Tabs of the social inbox.
/// </summary>
public enum FacebookInboxContentType
{
    Friend,
    Gift,
}
