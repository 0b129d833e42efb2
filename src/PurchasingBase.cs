/*
 * Default purchasing backend with a fixed "$0.00" price and an empty purchase handler, both meant
 * to be overridden.
 */
using UnityEngine;

public abstract class PurchasingBase {
	
	protected PurchasingBase(){}
	
	public virtual string GetInfo(string id) {
		return "$0.00";
	}
	
	public virtual void OnPurchaseClicked (string productId)
	{
		
	}
	
}
