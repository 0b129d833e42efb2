/*
 * Serializable description of one purchasable product: its store product type, internal id, a name
 * for each store, and page info.
 */
using System;
using UnityEngine.Purchasing;

[Serializable]
public class ProductInfo
{
    public ProductType Type;
    public string id;
    public string GooglePlayName;
    public string WindowsStoreName;
    public string AppleStoreName;
    public string AmazonStoreName;
    public string TizenStoreName;
    public ProductPageInfo PageInfo;
}
