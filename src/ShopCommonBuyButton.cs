/*
 * Fills the label for its product id. On click, it stores the chosen commonType name under
 * BuyCommon and saves it before starting the purchase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopCommonBuyButton : MonoBehaviour
{
	public string id;
	public CommonType commonType;
	public Text _Text;
	public Button _BuyButton;

	void Start () 
	{
		_Text.text = ProductManager.GetInfo(id);
		_BuyButton.onClick.AddListener (() => {
			MyStateManager.SetString("BuyCommon",commonType.ToString());
			MyStateManager.Save();

			ProductManager.OnPurchaseClicked(id);
		});
	}
}
