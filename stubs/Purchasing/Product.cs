// Stand-in for Unity IAP (UnityEngine.Purchasing): the product types the game reads
// (Product, ProductDefinition, ProductMetadata, ProductCollection, ProductType, PurchaseEventArgs).
// Written from the game's calls, not from the SDK.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>Stored as a number by JsonUtility (products.json): 0.</summary>
    public enum ProductType { Consumable }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id; this.storeSpecificId = storeSpecificId; this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }
        internal ProductMetadata(string priceString, decimal price, string currency)
        {
            localizedPriceString = priceString; localizedPrice = price; isoCurrencyCode = currency;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        /// <summary>Null until the product is paid for.</summary>
        public string receipt { get; internal set; }
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition; this.metadata = metadata; availableToPurchase = available;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }
        internal ProductCollection(Product[] all) { this.all = all; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }
}
