/*
 * Prop shop popup whose buy buttons read the jewel price from the Text passed in. If the player
 * has enough jewels, a button spends them and grants one prop. Otherwise it closes the popup and
 * opens the jewel purchase popup. For the four props, spending is added to the collected
 * statistics and saved before the balance changes. The collection package path deducts jewels and
 * hands prize creation to the play scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopPropPopup : MonoBehaviour
{
    /// <summary>
    /// Set on the first collection-package press and never cleared here, so that button acts once
    /// per popup instance.
    /// </summary>
    bool click;

    // Use this for initialization
    void Start()
    {
        ZENVETOAnalyticsManager.LogAppEvent("Shop_Enter", new ZENVETOAnalyticsParameter("Type", "Prop"));
    }

    /// <summary>
    /// Shows the tip, then logs a Shop_Buy event with type and count; every caller here passes
    /// count 1 and Vector3.zero.
    /// </summary>
    void BuySuccessTip(ShopItemType type, int count, Vector3 pos)
    {
        MySceneManager.Get().ShowBuySuccess(type, count, pos, true);
        ZENVETOAnalyticsManager.LogAppEvent("Shop_Buy", new ZENVETOAnalyticsParameter("Type", type), new ZENVETOAnalyticsParameter("Count", count));
    }

    public void PROP_Btn_Spider_Buy(Text amountText)
    {
        // int.Parse throws FormatException unless the label holds a plain integer. Example: a
        // label of "30" with 45 jewels leaves 15 jewels and one more spider prop.
        int cost = int.Parse(amountText.text);
        if (PlayerData.CurPlayerData.JewelCount >= cost)
        {
            CollectData.Get().UseJewelCount += cost;
            CollectData.Get().Save();
            PlayerData.CurPlayerData.JewelCount -= cost;
            PlayerData.CurPlayerData.Prop_SpiderCount++;
            BuySuccessTip(ShopItemType.Spider, 1, Vector3.zero);
        }
        else
        {
            GetComponent<Popup>().Close();
            // The prop name is stored on ProductManager before the jewel popup opens.
            ProductManager.BuyJewelForWhat = "Spider";
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
        }
    }
    public void PROP_Btn_Carrot_Buy(Text amountText)
    {
        int cost = int.Parse(amountText.text);
        if (PlayerData.CurPlayerData.JewelCount >= cost)
        {
            CollectData.Get().UseJewelCount += cost;
            CollectData.Get().Save();
            PlayerData.CurPlayerData.JewelCount -= cost;
            PlayerData.CurPlayerData.Prop_CarrotOnCount++;
            BuySuccessTip(ShopItemType.Carrot, 1, Vector3.zero);
        }
        else
        {
            GetComponent<Popup>().Close();
            ProductManager.BuyJewelForWhat = "Carrot";
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
        }
    }
    public void PROP_Btn_LongPush_Buy(Text amountText)
    {
        int cost = int.Parse(amountText.text);
        if (PlayerData.CurPlayerData.JewelCount >= cost)
        {
            CollectData.Get().UseJewelCount += cost;
            CollectData.Get().Save();
            PlayerData.CurPlayerData.JewelCount -= cost;
            PlayerData.CurPlayerData.Prop_LongPushCount++;
            BuySuccessTip(ShopItemType.LongPush, 1, Vector3.zero);
        }
        else
        {
            GetComponent<Popup>().Close();
            ProductManager.BuyJewelForWhat = "LongPush";
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
        }
    }
    public void PROP_Btn_Slot_Buy(Text amountText)
    {
        int cost = int.Parse(amountText.text);
        if (PlayerData.CurPlayerData.JewelCount >= cost)
        {
            CollectData.Get().UseJewelCount += cost;
            CollectData.Get().Save();
            PlayerData.CurPlayerData.JewelCount -= cost;
            PlayerData.CurPlayerData.Prop_SlotGameCount++;
            BuySuccessTip(ShopItemType.Slot, 1, Vector3.zero);
        }
        else
        {
            GetComponent<Popup>().Close();
            ProductManager.BuyJewelForWhat = "Slot";
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
        }
    }

    public void PROP_Btn_CollectionPackage(Text amountText)
    {
        if (click)
            return;
        click = true;
        int cost = int.Parse(amountText.text);
        // Attempts are counted and saved even when the player cannot afford the package.
        CollectData.Get().TryBuyCollect++;
        CollectData.Get().Save();
        if (PlayerData.CurPlayerData.JewelCount >= cost)
        {
            // Unlike the prop buttons, this path does not add the cost to UseJewelCount, and it
            // refreshes the jewel display itself.
            PlayerData.CurPlayerData.JewelCount -= cost;
            PlayScene.instance.UpdateUIAmount(PropCoinGetType.Jewel);
            ZENVETOAnalyticsManager.LogAppEvent("Shop_Buy", new ZENVETOAnalyticsParameter("Type", "CollectionPackage"));
            GetComponent<Popup>().Close();
            PlayScene.instance.CreatePrizeBuy();
        }
        else
        {
            // No BuyJewelForWhat value is set on this path.
            GetComponent<Popup>().Close();
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
        }
    }
}
