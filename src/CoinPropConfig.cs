using System;

/// <summary>
/// One prop coin type and its weight in the random pick of a new prop coin.
/// </summary>
[Serializable]
public class CoinPropConfig
{
    public Coin_Type type;
    public int Weight;
}
