/*
 * GetProductInfo returns the first entry with a matching id; First throws if no entry matches.
 */
using System;
using System.Linq;

[Serializable]
public class ProductInfos
{
    public ProductInfo[] infos;

    public ProductInfo GetProductInfo(string id)
    {
        return infos.First(e => e.id == id);
    }
}
