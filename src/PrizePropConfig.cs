using System;

/// <summary>
/// One prize, named "group_item" (e.g. "2_5"), and its weight in the random pick of a new prize.
/// </summary>
[Serializable]
public class PrizePropConfig
{
    public string name;
    public int Weight;
}
