// Stand-in for Unity IAP (UnityEngine.Purchasing): the listener and controller interfaces and the
// result and failure enums the game uses. Written from the game's calls, not from the SDK.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    /// <summary>Store-specific extensions; the game asks for none.</summary>
    public interface IExtensionProvider { }
}
