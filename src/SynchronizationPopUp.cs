/*
 * Shows summaries of the local and server saves side by side and lets the player pick one. The
 * choice closes the popup and is passed to SynchronizationManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SynchronizationPopUp : MonoBehaviour
{
    public SynchronizationVersionControl _Local;
    public SynchronizationVersionControl _Server;
    public Text _ServerVersionTimeText;
    void ReceiverParameter(SynchronizationUserData parameter)
    {
        // The local side is built from current player data in the same shape as the server data.
        _Local.UpdateUIBy(new SynchronizationUserData()
        {
            Level = PlayerData.CurPlayerData.Level,
            Coins = PlayerData.CurPlayerData.CoinCount,
            Jewel = PlayerData.CurPlayerData.JewelCount,
            CurExpPercent = PlayerData.CurPlayerData.CurExpPercent()
        });
        _Server.UpdateUIBy(parameter);
        // If Ticks cannot be parsed, the exception is only logged and the time label keeps its
        // previous text.
        try
        {
            _ServerVersionTimeText.text = string.Format(LocalizationHelper.GetLocalizationString("Last Upload Time"), DateTime.Parse(parameter.Ticks));
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    void Update()
    {

    }

    public void UseDataVersion(bool local)
    {
        GetComponent<Popup>().Close();
        SynchronizationManager.UseDataVersion(local);
    }
}
