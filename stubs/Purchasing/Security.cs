// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): CrossPlatformValidator,
// IAPSecurityException, IPurchaseReceipt, and the GooglePlayTangle/AppleTangle classes. The real
// tangle classes are generated per app from that app's store keys; this stand-in has none, so
// Data() returns empty arrays. No key is made and nothing is decoded: Validate always refuses.
using System;

namespace UnityEngine.Purchasing.Security
{
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        readonly string bundleId;
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            bundleId = appBundleId;
        }

        /// <summary>Always throws: the stand-in holds no store keys, so no receipt can be proved.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Console.WriteLine("[Store] receipt for " + bundleId + " refused: no store keys, nothing validated");
            throw new IAPSecurityException("receipt not validated: the store stand-in holds no keys");
        }
    }
}
