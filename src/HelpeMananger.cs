/*
 * Builds tip popups for coin types. ShowByCreate asks TipsPopUp whether a type needs a tip and, if
 * so, opens TipsPopup over Play. The popup's parameter comes from GetTipsSceneParameter, which
 * pairs a localized description with a preview prefab loaded by LoadPrefab.
 */
using System;
using UnityEngine;

class HelpeMananger
{
    public static void ShowByCreate(Coin_Type type)
    {
        if (TipsPopUp.NeedTips(type))
        {
            MySceneManager.Get().PopUI("TipsPopup", "Play", GetTipsSceneParameter(type));
        }
    }

    public static GameObject LoadPrefab(Coin_Type type)
    {
        GameObject showObj = null;
        // Normal, big and silver coins load from a folder named after the current scene type, for
        // example "Beach/COIN_SILVER". Every other type loads from the resources root by its enum
        // name.
        switch (type)
        {
            case Coin_Type.COIN_NORMAL:
            case Coin_Type.COIN_BIG:
            case Coin_Type.COIN_SILVER:
                showObj = Resources.Load<GameObject>(string.Format("{0}/{1}", PlayerData.CurPlayerData._SceneType.ToString(), type.ToString()));
                break;
            case Coin_Type.COIN_EXP_SMALL:
            case Coin_Type.COIN_EXP_BIG:
            case Coin_Type.COIN_PLATE_LONG:
            case Coin_Type.COIN_CARROT_ON:
            case Coin_Type.COIN_SHAKE:
            case Coin_Type.COIN_SPIDER:
            case Coin_Type.COIN_WHEELGAME:
            case Coin_Type.COIN_SLOTGAME:
            case Coin_Type.COIN_JEWEL:
            case Coin_Type.COIN_RAIN:
            case Coin_Type.COIN_JEWEL_RAIN:
            case Coin_Type.COIN_BOMB:
            // These listed cases fall through to default and behave the same as any unlisted type,
            // including COIN_PROP_BIG.
            case Coin_Type.COIN_GHOST:       
            default:
                showObj = Resources.Load<GameObject>(type.ToString());
                break;
        }
        return showObj;
    }


    public static TipsSceneParameter GetTipsSceneParameter(Coin_Type type)
    {
        // The prefab is loaded before the switch, so every type gets a preview object even when it
        // has no description key.
        GameObject showObj = HelpeMananger.LoadPrefab(type);
        String description = String.Empty;
        switch (type)
        {
            case Coin_Type.COIN_PROP_BIG:
                description = "Coin Prop Big Description";
                break;
            // Small and big experience coins share one description key.
            case Coin_Type.COIN_EXP_SMALL:
                description = "Coin Exp Description";
                break;
            case Coin_Type.COIN_EXP_BIG:
                description = "Coin Exp Description";
                break;
            case Coin_Type.COIN_PLATE_LONG:
                description = "Coin Plate Long Description";
                break;
            case Coin_Type.COIN_CARROT_ON:
                description = "Coin Carrot On Description";
                break;
            case Coin_Type.COIN_SHAKE:
                description = "Coin Shake Description";
                break;
            case Coin_Type.COIN_SPIDER:
                description = "Coin Spider Description";
                // Only the spider case also opens a stored tip flag, as a side effect of building
                // the parameter.
                TipsData.CurData.OpenTips("COIN_SPIDER");
                break;
            case Coin_Type.COIN_WHEELGAME:
                description = "Coin Wheel Game Description";
                break;
            case Coin_Type.COIN_SLOTGAME:
                description = "Coin Slot Game Description";
                break;
            case Coin_Type.COIN_RAIN:
                description = "Coin Rain Description";
                break;
            case Coin_Type.COIN_JEWEL_RAIN:
                description = "Coin Jewel Rain Description";
                break;
            case Coin_Type.COIN_BOMB:
                description = "Coin Bomb Description";
                break;
            // Unlisted types, such as COIN_NORMAL, COIN_JEWEL and COIN_GHOST, keep an empty key.
            default:
                break;
        }

       // Keys are localized in one place here, and the empty key from the default case is passed
       // through as well.
       description= LocalizationHelper.GetLocalizationString(description);
        // ShowToggle is set on every parameter built here.
        return new TipsSceneParameter(description, showObj) { ShowToggle = true };
    }
}
