/*
 * Serializable page data for a product: its product type and a numeric Vaule.
 */
using System;

[Serializable]
public class ProductPageInfo
{
    public MyProductType _ProductType;
    public int Vaule;
}
