/*
 * Slides a watch-video button into view while a rewarded video is loaded, and pays coins when a
 * viewing completes. Update checks whether a video is loaded, shows the button for 20 seconds at a
 * time, and eases the button towards its shown or hidden position. The script subscribes to the ad
 * controller's impression event in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlaySceneVideoButton : MonoBehaviour
{
    private RewardBasedVideoAdController videoADScript;
    public GameObject buttonGameObject;

    bool videoReday;
    float time;

    void Start()
    {
        videoADScript = ResourceManager.Instance.VideoObject.GetComponent<RewardBasedVideoAdController>();
        videoADScript.Impressioned.AddListener(Impressioned);
    }

    void Update()
    {
        time += Time.deltaTime;

        // After 20 seconds on screen the button hides and the timer restarts, so the next load
        // check comes 20 seconds later.
        if (videoReday && time > 20f)
        {
            videoReday = false;
            time = 0;
        }

        if (!videoReday && time > 20f)
        {
            // If no video is loaded, time is not reset, so the check repeats every frame until a
            // video is loaded.
            videoReday = videoADScript.IsLoaded();

            if (videoReday)
            {
                time = 0;
            }
        }

        Vector3 position = new Vector3(0, 500, 0);
        if (videoReday)
        {
            position = new Vector3(0, -31, 0);
        }

        // Each frame the button covers 5 times deltaTime of the remaining gap, an exponential
        // ease; at 60 fps that is about 8% of the distance per frame.
        buttonGameObject.transform.localPosition += (position - buttonGameObject.transform.localPosition) * Time.deltaTime * 5;
    }

    void OnDestroy()
    {
        if (videoADScript != null)
        {
            videoADScript.Impressioned.RemoveListener(Impressioned);
        }
    }

    public void OnClick()
    {
        videoADScript.TryShow();
        CollectData.Get().VideoAdShowByScene++;
        CollectData.Get().Save();

        ZENVETOAnalyticsManager.LogAppEvent("Watch_VideoAD", new ZENVETOAnalyticsParameter("Type", "Scene"));
    }

    private void Impressioned(bool completed)
    {
        int multiple = GroupAttireConfigs.GetGroupAttireConfigs().GetInfoCount(AttireRewardType.Video);
        var numeric = MyGameConfig.Instance.MyNumericConfig;
        // Coins are the per-view reward times the video attire multiple; for example, 20 × 2 gives
        // 40.
        int addCount = numeric.Watch_AD_Rewards * multiple;

        if (completed)
        {
            PlayerData.CurPlayerData.CoinCount += addCount;
            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, addCount);
            // A completed view hides the button and restarts the 20-second wait.
            videoReday = false;
            time = 0;
            TosteManager.ShowMessage(string.Format(LocalizationHelper.GetLocalizationString("Got Rewards Coins"), addCount), 5f);
        }
        else
        {
            TosteManager.ShowMessage(string.Format(LocalizationHelper.GetLocalizationString("Need CompletedView Got Rewards Coins"), addCount), 5f);
        }
    }
}
