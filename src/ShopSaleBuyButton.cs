/*
 * Shows the current sale offer and refreshes its coins, jewels, sale text and countdown every
 * frame. The click handler asks PromotionsJson for the product id at click time, not at start.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopSaleBuyButton : MonoBehaviour
{
	public Text _Text;
	public Button _BuyButton;

	public Text _CoinsText;
	public Text _JewelsText;
	public Text _SaleText;
	public Text _LeftTimeText;

	void Start () 
	{	
		_Text.text = ProductManager.GetInfo(PromotionsJson.GetId());
		_BuyButton.onClick.AddListener (() => ProductManager.OnPurchaseClicked(PromotionsJson.GetId()));
    }

	void Update()
	{
		_CoinsText.text = PromotionsJson.GetCoins().ToString();
		_JewelsText.text = PromotionsJson.GetJewels().ToString();
		_SaleText.text = PromotionsJson.GetSale();

		var timeLeft = PromotionsJson.GetTimeLeft ();

		if (timeLeft.TotalSeconds > 0) 
		{
			// Total hours are used, so 26 hours left shows as 26 and not 02. Once time runs out
			// the text keeps its last value.
			_LeftTimeText.text = String.Format("{0:D2}:{1:D2}:{2:D2}" , (int)timeLeft.TotalHours,timeLeft.Minutes,timeLeft.Seconds);
		}
	}
}
