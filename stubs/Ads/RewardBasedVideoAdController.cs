// Stand-in for the ad plug-in's rewarded-video controller (the component on
// ResourceManager.VideoObject). Written from the game's calls. No ad network: an ad "loads" at the
// object's next Update, and showing one completes at once and raises Impressioned(true).
using System;
using UnityEngine;
using UnityEngine.Events;

public class RewardBasedVideoAdController : MonoBehaviour
{
    /// <summary>Raised when a shown ad closes; true when it was watched to the end.</summary>
    public UnityEvent<bool> Impressioned = new UnityEvent<bool>();
    bool loaded;

    public bool IsLoaded() { return loaded; }

    void Update()
    {
        if (loaded) return;
        loaded = true;
        Console.WriteLine("[Ad] loaded");
    }

    /// <summary>Shows the loaded ad (false when none is loaded); the next one loads at the next Update.</summary>
    public bool TryShow()
    {
        if (!loaded) { Console.WriteLine("[Ad] show: no ad loaded"); return false; }
        loaded = false;
        Console.WriteLine("[Ad] show");
        Console.WriteLine("[Ad] view completed");
        Impressioned.Invoke(true);
        return true;
    }
}
