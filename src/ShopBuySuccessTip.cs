/*
 * Shows a purchase-success tip with the item's sprite and a "+count" label; the caller sets Type
 * and Count before Start runs. In the Play scene it also refreshes the jewel counter and, for the
 * four prop types, that prop's counter.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopBuySuccessTip : MonoBehaviour
{
    public ShopItemSprite[] ShopItemSprites;
    public Image Image;
    public Text Text_Count;
    [HideInInspector]
    public ShopItemType Type;
    [HideInInspector]
    public int Count;

    // Use this for initialization
    void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Play")
        {
            PlayScene.instance.UpdateUIAmount(PropCoinGetType.Jewel);
            // Other item types, such as Coin, match no case and get only the jewel refresh above.
            switch (Type)
            {
                case ShopItemType.Carrot:
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.Carrot);
                    break;
                case ShopItemType.Spider:
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.Spider);
                    break;
                case ShopItemType.LongPush:
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.LongPush);
                    break;
                case ShopItemType.Slot:
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.Slot);
                    break;
            }
        }
        Image.sprite = GetItemSprite(Type);
        Text_Count.text = "+" + Count;
    }

    Sprite GetItemSprite(ShopItemType type)
    {
        // First throws InvalidOperationException when no entry matches, so every type this tip can
        // show needs an entry in ShopItemSprites.
        return ShopItemSprites.First(p => p.Type == type).Image;
    }
}

[Serializable]
public class ShopItemSprite
{
    public ShopItemType Type;
    public Sprite Image;
}
