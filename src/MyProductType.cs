/// <summary>
/// Store product kinds in products.json.
/// </summary>
public enum MyProductType
{
    Coin,
    Jewel,
    Sale,
}
