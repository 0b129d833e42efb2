// Stand-in for Unity IAP (UnityEngine.Purchasing): the billing service's set-up side
// (UnityPurchasing, ConfigurationBuilder, StandardPurchasingModule, IDs, the store names) and the
// store controller. Written from the game's calls, not from the SDK. Initialising lists the
// configured products at a fixed price; every purchase answers unpaid (OnPurchaseFailed with
// PaymentDeclined) unless a test's own code sets StandardPurchasingModule.TestPays, and then the
// receipt handed to ProcessPurchase is unsigned, so the game's receipt check refuses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class WinRT { public const string Name = "WinRT"; }
    public static class AmazonApps { public const string Name = "AmazonApps"; }
    public static class TizenStore { public const string Name = "TizenStore"; }

    public class StandardPurchasingModule
    {
        /// <summary>Test-only switch: when true, a purchase is paid and reaches ProcessPurchase.
        /// Off by default; the game never sets it.</summary>
        public static bool TestPays;
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    /// <summary>A product's id in each store: { storeSpecificId, storeName, ... }.</summary>
    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        internal string For(string store) { string id; return byStore.TryGetValue(store, out id) ? id : null; }
        IEnumerator IEnumerable.GetEnumerator() { return byStore.GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            if (module == null) throw new ArgumentNullException("module");
            return new ConfigurationBuilder();
        }
        /// <summary>The stand-in plays Google Play (the game is an Android build): its store id is
        /// the one given for GooglePlay.Name, else the product id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (string.IsNullOrEmpty(id)) throw new ArgumentException("a product needs an id");
            string storeId = storeIDs == null ? null : storeIDs.For(GooglePlay.Name);
            products.RemoveAll(d => d.id == id);
            products.Add(new ProductDefinition(id, string.IsNullOrEmpty(storeId) ? id : storeId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers at once: OnInitialized with every configured product at $0.99 (a real
        /// store reads prices from its console), or OnInitializeFailed when none was configured.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            if (builder.products.Count == 0)
            {
                Console.WriteLine("[Store] initialize failed: " + InitializationFailureReason.NoProductsAvailable);
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Product[] all = builder.products.Select(d => new Product(d, new ProductMetadata("$0.99", 0.99m, "USD"), true)).ToArray();
            Console.WriteLine("[Store] initialized, " + all.Length + " products: "
                + string.Join(", ", all.Select(p => p.definition.id + " " + p.metadata.localizedPriceString)));
            listener.OnInitialized(new StoreController(listener, all), new StoreExtensions());
        }
    }

    sealed class StoreExtensions : IExtensionProvider { }

    sealed class StoreController : IStoreController
    {
        readonly IStoreListener listener;
        int transactions;
        public ProductCollection products { get; private set; }

        internal StoreController(IStoreListener listener, Product[] all)
        {
            this.listener = listener;
            products = new ProductCollection(all);
        }

        public void InitiatePurchase(string productId) { Purchase(productId); }

        void Purchase(string id)
        {
            Product p = products.all.FirstOrDefault(e => e.definition.id == id);
            if (p == null || !p.availableToPurchase)
            {
                Console.WriteLine("[Store] purchase " + id + ": product unavailable");
                listener.OnPurchaseFailed(p ?? new Product(new ProductDefinition(id, id, ProductType.Consumable),
                    new ProductMetadata("", 0m, ""), false), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandardPurchasingModule.TestPays)
            {
                Console.WriteLine("[Store] purchase " + id + ": payment declined, nothing paid");
                listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            // Unsigned receipt in the unified shape; no signature is made.
            string transaction = "standin." + (++transactions);
            p.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"\"}";
            Console.WriteLine("[Store] purchase " + id + ": paid (TestPays), transaction " + transaction);
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(p));
            Console.WriteLine("[Store] ProcessPurchase " + id + ": " + result);
        }
    }
}
