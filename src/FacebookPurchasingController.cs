/*
 * Purchasing backend that looks prices up through SocialManager; the success event passed in is
 * not kept, and purchase clicks go to the empty base method.
 */
using UnityEngine;

public class FacebookPurchasingController : PurchasingBase{

	public FacebookPurchasingController(UnityEevetString _buyScuessEvent)
	{

	}

	public override string GetInfo (string id)
	{
		return SocialManager.GetPurchasingInfo (id);
	}

	public override void OnPurchaseClicked (string productId)
	{
		base.OnPurchaseClicked (productId);
	}

}
