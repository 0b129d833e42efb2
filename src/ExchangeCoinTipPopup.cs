/*
 * Trades 15 jewels for 150 coins; every press closes the popup, and with fewer than 15 jewels
 * nothing else happens.
 */
using UnityEngine;

public class ExchangeCoinTipPopup : MonoBehaviour {

    public void Btn_Exchage()
    {
        GetComponent<Popup>().Close();
        if (PlayerData.CurPlayerData.JewelCount >= 15)
        {
            CollectData.Get().UseJewelCount += 15;
            CollectData.Get().Save();
            PlayerData.CurPlayerData.JewelCount -= 15;
            PlayerData.CurPlayerData.CoinCount += 150;
            CollectData.Get().ExchangeCoinCount++;
            CollectData.Get().Save();
            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, 150, new Vector3( 0 , -70) , true);
        }
    }

    /// <summary>
    /// Closing hands over to the NeedCoinsTip UI.
    /// </summary>
    public void Btn_Closed()
    {
        MySceneManager.Get().TryPopUI("NeedCoinsTip");
    }
}
