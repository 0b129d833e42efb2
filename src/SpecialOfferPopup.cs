/*
 * Fills each offer's price label by using its own text as a format template with product info. It
 * then shows only the offer matching the play scene's current special-offer index. The buy button
 * passes a product ID to ProductManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpecialOfferPopup : MonoBehaviour
{
    public GameObject Offer1;
    public GameObject Offer2;
    public GameObject Offer3;
    public Text Offer1PriceText;
    public Text Offer2PriceText;
    public Text Offer3PriceText;
    int curOfferIndex;
    // Use this for initialization
    void Start()
    {
        // The label's authored text is the format string, so it needs a {0} placeholder for the
        // price.
        Offer1PriceText.text = string.Format(Offer1PriceText.text,ProductManager.GetInfo("store_sales_1"));
        Offer2PriceText.text = string.Format(Offer2PriceText.text, ProductManager.GetInfo("store_sales_2"));
        Offer3PriceText.text = string.Format(Offer3PriceText.text, ProductManager.GetInfo("store_sales_3"));
        curOfferIndex= PlayScene.instance.CurSpecialOfferIndex;
        ChangeOffer();
    }
    public void ChangeOffer()
    {
        Offer1.SetActive(false);
        Offer2.SetActive(false);
        Offer3.SetActive(false);
        // Indexes are 1-based; any other value leaves all three offers hidden.
        switch(curOfferIndex)
        {
            case 1:
                Offer1.SetActive(true);
                break;
            case 2:
                Offer2.SetActive(true);
                break;
            case 3:
                Offer3.SetActive(true);
                break;
        }
    }
    public void Btn_BuyNow(string productID)
    {
        ProductManager.OnPurchaseClicked(productID);
    }
}
