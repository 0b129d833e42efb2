/*
 * Unity IAP backend. The constructor registers each product from ResourceManager's shop list with
 * its per-store IDs and starts initialization, and the store later passes a controller to
 * OnInitialized. Price lookups and purchases depend on that controller. A purchase whose receipt
 * passes the check fires the shared success event with the product id and is logged with its price
 * and currency through SocialManager; purchase starts and failures go to analytics.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// 购买控制器.
/// </summary>
public class UnityPurchasingController : PurchasingBase ,IStoreListener
{
	IStoreController controller;
	IExtensionProvider extensions;

	public UnityEevetString _BuyScuessEvent;

	public UnityPurchasingController (UnityEevetString _buyScuessEvent)
	{
		// An exception during setup is only logged, and the store stays uninitialized.
		try{
			_BuyScuessEvent = _buyScuessEvent;
			
			var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance());		
			
			foreach (var item in ResourceManager.Instance.ShopProductInfos.infos) {
				builder.AddProduct(item.id,item.Type,
				                   new IDs
				                   {
					{item.GooglePlayName, GooglePlay.Name},
					{item.WindowsStoreName,WinRT.Name},
					{item.AppleStoreName,AppleAppStore.Name},
					{item.AmazonStoreName,AmazonApps.Name},
					{item.TizenStoreName,TizenStore.Name}
				});
			}
			// Initialization finishes later, in OnInitialized or OnInitializeFailed, not before
			// this call returns.
			UnityPurchasing.Initialize(this, builder);
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	
	public override string GetInfo(string id) {
		// Before OnInitialized runs, or for an unknown id, the lookup throws, and the catch falls
		// through to the base price string.
		try {
			return controller.products.all.First(e => e.definition.id.Equals(id)).metadata.localizedPriceString;
		} catch (Exception) {
		}
		return "$0.00";
	}

	public ProductMetadata GetProductMetadata(string id) {
		try {
			// Follows the same pattern: null when the store is not initialized or the id is not
			// found.
			return controller.products.all.First(e => e.definition.id.Equals(id)).metadata;
		} catch (Exception) {
		}
		return null;
	}
	
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
	}
	
	/// <summary>
	/// After a failure controller stays null, so lookups return their fallbacks.
	/// </summary>
	public void OnInitializeFailed (InitializationFailureReason error)
	{
	}

	public PurchaseProcessingResult ProcessPurchase (UnityEngine.Purchasing.PurchaseEventArgs e)
	{
		bool validPurchase = true; // Presume valid for platforms with no R.V.
		
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
		// Only IAPSecurityException marks the purchase invalid; any other exception propagates out
		// of this method.
		try {
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
			// For informational purposes, we list the receipt(s)
			Debug.Log("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result) {
				Debug.Log(productReceipt.productID);
				Debug.Log(productReceipt.purchaseDate);
				Debug.Log(productReceipt.transactionID);
			}
		} catch (IAPSecurityException ex) {
			Debug.Log("Invalid receipt, not unlocking content");
			Debug.Log(ex.Message);
			validPurchase = false;
		}

		// The success event fires before the price metadata is read.
		if (validPurchase) {
			_BuyScuessEvent.Invoke(e.purchasedProduct.definition.id);
			var metat = GetProductMetadata(e.purchasedProduct.definition.id);
			
			Dictionary<string,object> paramters = new Dictionary<string, object>();
			paramters["product_packagename"] = e.purchasedProduct.definition.id;
			SocialManager.LogPurchase(decimal.ToSingle(metat.localizedPrice),metat.isoCurrencyCode,paramters);
		}
		// Complete is returned even when the receipt was rejected, so the store treats the
		// transaction as finished in both cases.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed (UnityEngine.Purchasing.Product i, UnityEngine.Purchasing.PurchaseFailureReason p)
	{
		ZENVETOAnalyticsManager.LogAppEvent("Buy_Failed", new ZENVETOAnalyticsParameter("type", p),new ZENVETOAnalyticsParameter("product_packagename", i.definition.id));

	}
	
	public override void OnPurchaseClicked (string productId)
	{
		try{
			ZENVETOAnalyticsManager.LogAppEvent("Buy_Start", new ZENVETOAnalyticsParameter("product_packagename", productId));
		}catch(Exception){}
		// controller is null until OnInitialized has run. An analytics failure above is swallowed,
		// so it cannot stop the purchase.
		controller.InitiatePurchase (productId);
	}
	
}
