/// <summary>
/// Rows of the social inbox.
/// </summary>
public enum FacebookInboxPopupItemType
{
    Collect,
    Invite,
}
