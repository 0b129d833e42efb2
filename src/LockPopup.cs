/*
 * Shows the level and jewel price of a locked item and buys it with jewels. ReceiverParameter must
 * run before Buy, because Buy reads the stored LockData.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockPopup : MonoBehaviour
{
    public Text _LevelText;
    public Text _ButtonText;
    public LockData __LockData;

    private void ReceiverParameter(LockData _LockData)
    {
        _LevelText.text = _LockData.Level + string.Empty;
        _ButtonText.text = _LockData.Jewel + string.Empty;
        __LockData = _LockData;
    }

    public void Buy()
    {
        // The popup closes first in both branches. When jewels are short, it is queued again after
        // the purchase popup with the same data, so the player comes back to it.
        GetComponent<Popup>().Close();
        if (PlayerData.CurPlayerData.JewelCount >= __LockData.Jewel)
        {
            if (__LockData.Action != null)
            {
                __LockData.Action.Invoke();
            }

            // The action runs before the jewels are deducted and saved.
            CollectData.Get().UseJewelCount += __LockData.Jewel;
            CollectData.Get().Save();
            PlayerData.CurPlayerData.JewelCount -= __LockData.Jewel;
            PlayerData.CurPlayerData.Save();
        }
        else
        {
            ProductManager.BuyJewelForWhat = "AttireLock";
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
            MySceneManager.Get().TryPopUI("LockPopup", null, __LockData);
        }
    }
}
