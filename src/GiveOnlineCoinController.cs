/*
 * Adds one coin whenever a frame-time counter passes the configured online interval. It pauses
 * while the coin count is at or above the regen cap, and the static timer keeps its progress
 * across instances.
 */
using UnityEngine;

public class GiveOnlineCoinController : MonoBehaviour {

    [HideInInspector]
    public static float m_CurCoinGiveTime = 0;
    void Update ()
    {
        if (PlayerData.CurPlayerData.CoinCount >= MyGameConfig.Instance.GetCoinMaxRegenCount())
        {
            return;
        }
        if (m_CurCoinGiveTime < MyGameConfig.Instance.GetCoinGiveIntervalSecondOnline())
        {
            m_CurCoinGiveTime += Time.deltaTime;
        }
        else
        {
            m_CurCoinGiveTime = 0;
            PlayerData.CurPlayerData.CoinCount++;
        }
    }

}
