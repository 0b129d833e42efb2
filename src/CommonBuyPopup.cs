/*
 * Shows a discounted bundle offer for one CommonType and grants the bundle when a purchase
 * succeeds. ReceiverParameter maps the type to its icon, hands the type to the buy button and sets
 * the labels and close handler. BuySuccess is static: it reads the purchased item's name from the
 * stored BuyCommon string, credits the matching bundle, and closes the offer through the static
 * reference kept while the popup exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the offered type and an action that runs when the player closes the offer.
/// </summary>
public class CommonBuyPopupParameter
{
	public CommonType Type;
    public System.Action CancelAction;

	public CommonBuyPopupParameter(CommonType type)
    {
		Type = type;
        // A no-op default lets every close handler invoke CancelAction without a null check.
        CancelAction = () => { };
	}

    public CommonBuyPopupParameter(CommonType type, System.Action cancelAction)
    {
        Type = type;
        CancelAction = cancelAction;
    }

}

public class CommonBuyPopup : MonoBehaviour
{
    /// <summary>
    /// Set when an offer is shown and cleared on destroy, so BuySuccess closes only a popup that
    /// still exists.
    /// </summary>
    static GameObject _CommonBuyPopup;
    [System.Serializable]
    public class KeySprite
    {
        public CommonType type;
        public Sprite Image;
    }
    public KeySprite[] KeySprites;
    public ShopCommonBuyButton _ShopCommonBuyButton;
    public Image _IconImage;
    public Text _SaleText;
    public Text _CountText;
    public Button CloseBtn;

    Dictionary<CommonType, Sprite> sprites = new Dictionary<CommonType, Sprite>();

    void ReceiverParameter(CommonBuyPopupParameter _CommonBuyPopupParameter)
    {
        // Dictionary.Add throws on a repeated type, so KeySprites must list each type once; the
        // lookup below throws if the offered type has no entry.
        foreach (var item in KeySprites)
        {
            sprites.Add(item.type, item.Image);
        }
        
        _CommonBuyPopup = gameObject;
        _ShopCommonBuyButton.commonType = _CommonBuyPopupParameter.Type;
		_IconImage.sprite = sprites[_CommonBuyPopupParameter.Type];

        //假数据
        switch (_CommonBuyPopupParameter.Type)
        {
            case CommonType.PropSpider:
                CloseBtn.onClick.AddListener(() =>
                {
                    _CommonBuyPopupParameter.CancelAction();
                    MySceneManager.Get().TryPopUIFirst("ShopPropPopup", null);
                });
                _SaleText.text = "-35%";
                _CountText.text = string.Format(LocalizationHelper.GetLocalizationString("{0} Spiders"), 5);
                break;
            case CommonType.PropSlot:
                CloseBtn.onClick.AddListener(() =>
                {
                    _CommonBuyPopupParameter.CancelAction();
                    MySceneManager.Get().TryPopUIFirst("ShopPropPopup", null);
                });
                _SaleText.text = "-35%";
                _CountText.text = string.Format(LocalizationHelper.GetLocalizationString("{0} Slots"), 5);
                break;
            case CommonType.PropLongPush:
                CloseBtn.onClick.AddListener(() =>
                {
                    _CommonBuyPopupParameter.CancelAction();
                    MySceneManager.Get().TryPopUIFirst("ShopPropPopup", null);
                });
                _SaleText.text = "-50%";
                _CountText.text = string.Format(LocalizationHelper.GetLocalizationString("{0} LongPushs"), 5);
                break;
            case CommonType.PropCarrot:
                CloseBtn.onClick.AddListener(() =>
                {
                    _CommonBuyPopupParameter.CancelAction();
                    MySceneManager.Get().TryPopUIFirst("ShopPropPopup", null);
                });
                _SaleText.text = "-35%";
                _CountText.text = string.Format(LocalizationHelper.GetLocalizationString("{0} Carrots"), 5);
                break;
            case CommonType.Jewels:
                CloseBtn.onClick.AddListener(() =>
                {
                    _CommonBuyPopupParameter.CancelAction();
                    MySceneManager.Get().TryPopUIFirst("ShopPopup", null);
                });
                _SaleText.text = "-35%";
                _CountText.text = string.Format(LocalizationHelper.GetLocalizationString("{0} Jewels"), 15);
                break;
            case CommonType.Coins:
                CloseBtn.onClick.AddListener(() =>
                {
                    _CommonBuyPopupParameter.CancelAction();
                    MySceneManager.Get().TryPopUIFirst("ShopPopup", null);
                });
                _SaleText.text = "-50%";
                _CountText.text = string.Format(LocalizationHelper.GetLocalizationString("{0} Coins"), 200);
                break;
            case CommonType.GroupAttire:
                CloseBtn.onClick.AddListener(() =>
                {
                    _CommonBuyPopupParameter.CancelAction();
                });
                _SaleText.text = "-70%";
                _CountText.text = LocalizationHelper.GetLocalizationString("Suit");
                break;
            // Other types get no close listener and keep the prefab's text.
            default:
                break;
        }
    }

    private void OnDestroy()
    {
        _CommonBuyPopup = null;
    }

    /// <summary>
    /// Runs outside any popup instance, so the purchase is identified only by the stored BuyCommon
    /// string. An unknown value credits nothing but still logs the event and closes the popup.
    /// </summary>
    public static void BuySuccess()
    {
        ZENVETOAnalyticsManager.LogAppEvent("CommonBuys", new ZENVETOAnalyticsParameter("Type", MyStateManager.GetString("BuyCommon")));
        switch (MyStateManager.GetString("BuyCommon"))
        {
            // Jewels are also added to the collected purchase statistics, which are saved
            // separately from player data.
            case "Jewels":
                MySceneManager.Get().ShowBuySuccess(ShopItemType.Jewel, 15);
                CollectData.Get().DoBuyJewel("15");
                CollectData.Get().BuyJewel += 15;
                CollectData.Get().Save();
                PlayerData.CurPlayerData.JewelCount += 15;
                PlayerData.CurPlayerData.Save();
                break;
            case "PropSpider":
                MySceneManager.Get().ShowBuySuccess(ShopItemType.Spider, 5);
                PlayerData.CurPlayerData.Prop_SpiderCount += 5;
                PlayerData.CurPlayerData.Save();
                break;
            case "PropSlot":
                MySceneManager.Get().ShowBuySuccess(ShopItemType.Slot, 5);
                PlayerData.CurPlayerData.Prop_SlotGameCount += 5;
                PlayerData.CurPlayerData.Save();
                break;
            case "PropLongPush":
                MySceneManager.Get().ShowBuySuccess(ShopItemType.LongPush, 5);
                PlayerData.CurPlayerData.Prop_LongPushCount += 5;
                PlayerData.CurPlayerData.Save();
                break;
            case "PropCarrot":
                MySceneManager.Get().ShowBuySuccess(ShopItemType.Carrot, 5);
                PlayerData.CurPlayerData.Prop_CarrotOnCount += 5;
                PlayerData.CurPlayerData.Save();
                break;
            case "Coins":
                MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, 200);
                PlayerData.CurPlayerData.CoinCount += 200;
                PlayerData.CurPlayerData.Save();
                break;
            // The suit unlocks and equips a hat, glasses and clothes, then reloads the scene
            // through JoinSceneSelf instead of showing a purchase message.
            case "GroupAttire":
                PigData.CurData.OpenAttire(PigAttireType.Hat, "Christmas hat");
                PigData.CurData.OpenAttire(PigAttireType.Glass, "Presbyopic glasses");
                PigData.CurData.OpenAttire(PigAttireType.Clothes, "yifu_Christmas");
                PigData.CurData.UseAttire(PigAttireType.Hat, "Christmas hat");
                PigData.CurData.UseAttire(PigAttireType.Glass, "Presbyopic glasses");
                PigData.CurData.UseAttire(PigAttireType.Clothes, "yifu_Christmas");
                MySceneManager.Get().JoinSceneSelf(false);
                break;
        }

        if (_CommonBuyPopup != null)
            _CommonBuyPopup.GetComponent<Popup>().Close();
    }
}
