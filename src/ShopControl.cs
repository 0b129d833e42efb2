/*
 * Counts each shop entry in the collected statistics, saves them right away and logs a jewel-shop
 * entry event.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopControl : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        CollectData.Get().EnterShopCount++;
        CollectData.Get().Save();
        ZENVETOAnalyticsManager.LogAppEvent("Shop_Enter", new ZENVETOAnalyticsParameter("Type", "Jewel"));
    }
}
