/*
 * Developer panel that adds or removes jewels, saving after each change, and uploads or downloads
 * synced data for the typed user id.
 */
using UnityEngine;
using UnityEngine.UI;
public class DevDebugPopup : MonoBehaviour {

    public Text _JewelText;
    public InputField _UserIdText;
    /// <summary>
    /// Static, so the id from the last download refills the field the next time the panel opens.
    /// </summary>
    static string _UserId = string.Empty;
    // Use this for initialization
    void Start () {
        _UserIdText.text = _UserId;
        _JewelText.text = PlayerData.CurPlayerData.JewelCount.ToString();
    }

    public void AddJewel(int count)
    {
        PlayerData.CurPlayerData.JewelCount += count;
        PlayerData.CurPlayerData.Save();
        _JewelText.text = PlayerData.CurPlayerData.JewelCount.ToString();
    }

    public void ExJewel(int count)
    {
        PlayerData.CurPlayerData.JewelCount -= count;
        PlayerData.CurPlayerData.Save();
        _JewelText.text = PlayerData.CurPlayerData.JewelCount.ToString();
    }

    public void Upload()
    {
        SynchronizationManager.Upload(_UserIdText.text);
    }

    public void Download()
    {
        _UserId = _UserIdText.text;
        GetComponent<Popup>().Close();
        SynchronizationManager.Download(_UserIdText.text);
    }

    
}
