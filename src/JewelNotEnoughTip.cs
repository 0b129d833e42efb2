/*
 * On close, logs an analytics event for the jewel shortage tip, then closes its popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class JewelNotEnoughTip : MonoBehaviour
{
    public void OnClosed()
    {
        ZENVETOAnalyticsManager.LogAppEvent("JewelNotEnoughTip");
        GetComponent<Popup>().Close();
    }
}
