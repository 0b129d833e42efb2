/*
 * At start, fills the button's amount and price texts for its product id and makes a click start
 * the purchase of that id.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopBuyButton : MonoBehaviour
{
	public string id;
	public Text _Text;
	public Text _AmountText;
	public Button _BuyButton;

	void Start () 
	{
		if (_AmountText != null) 
		{
			_AmountText.text = ResourceManager.Instance.ShopProductInfos.GetProductInfo(id).PageInfo.Vaule.ToString();
		}

		_Text.text = ProductManager.GetInfo(id);
		_BuyButton.onClick.AddListener (() => ProductManager.OnPurchaseClicked(id));
	}
}
