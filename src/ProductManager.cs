/*
 * Static entry point for in-app purchases: initialization creates one UnityPurchasingController
 * wired to the shared success event, and the other methods forward to it.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityEevetString : UnityEvent<string>{

}

public class ProductManager
{
	private static PurchasingBase _PurchasingBase;
	public static UnityEevetString _BuyScuessEvent = new UnityEevetString();
	public static string BuyJewelForWhat = "Shop";
	
	private static ProductManager _Manager;
	
	public static void initialization(){
		// Later calls keep the first controller. GetInfo and OnPurchaseClicked need this to have
		// run, because _PurchasingBase starts out null.
		if (_PurchasingBase == null) {
			_PurchasingBase = new UnityPurchasingController(_BuyScuessEvent);
		}
	}
	
	public static string GetInfo(string id) {
		return _PurchasingBase.GetInfo (id);
	}

	public static void OnPurchaseClicked (string productId)
	{
		_PurchasingBase.OnPurchaseClicked (productId);
	}
	

	
}
