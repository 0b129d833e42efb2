/*
 * Shows the watch-video entry only if a rewarded video is already loaded when the item starts. A
 * click shows the ad, hides the entry, counts and saves the view, and logs it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPopupWatchADItem : MonoBehaviour
{
    public GameObject _Object;
    RewardBasedVideoAdController videoADScript;
    // Use this for initialization
    void Start()
    {
        videoADScript = ResourceManager.Instance.VideoObject.GetComponent<RewardBasedVideoAdController>();
        CanWatch(videoADScript.IsLoaded());
    }
    void CanWatch(bool can)
    {
        _Object.SetActive(can);
    }
    public void Btn_Click()
    {
        videoADScript.TryShow();
        CanWatch(false);
        CollectData.Get().VideoAdShow++;
        CollectData.Get().Save();
        ZENVETOAnalyticsManager.LogAppEvent("Watch_Video", new ZENVETOAnalyticsParameter("Type", "Shop"));
    }
}
