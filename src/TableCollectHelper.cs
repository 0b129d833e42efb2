/*
 * When the app quits or goes to the background, copies the current player's level, currencies,
 * prop counts, prize-group levels, platform and version into a CollectDataUpload and passes it to
 * MergeUpdateEntity. The record is identified by the device language and a device identifier, and
 * both are cached in fields after they are first looked up.
 */
using UnityEngine;

/// <summary>
/// Sends all user table and releated charts to server.
/// </summary>
public class TableCollectHelper : MonoBehaviour {
	// Use this for initialization

	const string storageAccount = "YOUR_STORAGE_ACCOUNT";//账户名
	const string storageKey = "YOUR_STORAGE_KEY";//上传上面密匙
	const string storageTableName = "CoinDozerUserBasicData";//表名

	string systemLanguage;
	string deviceUniqueIdentifier;

	void Start () {
	}

	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	void OnApplicationQuit()
	{
		UploadData ();
	}

	void OnApplicationPause(bool pause)
	{
		// Resuming, when pause is false, sends nothing.
		if(!pause)return;
		UploadData ();
	}

	public void UploadData()
	{
		CollectDataUpload data = new CollectDataUpload ();

		data.Level = PlayerData.CurPlayerData.Level;
		data.GoldCoin = PlayerData.CurPlayerData.CoinCount;
		// Avoids dividing by zero; otherwise the rate is coins got back over coins put in, for
		// example 150 / 300 = 0.5.
		if (PlayerData.CurPlayerData.CoinInCount == 0) {
			data.GetBackRate = 0f;
		} else {
			data.GetBackRate = (float)PlayerData.CurPlayerData.CoinGetCount / (float)PlayerData.CurPlayerData.CoinInCount;
		}
		data.Jewel = PlayerData.CurPlayerData.JewelCount;
		data.PushPlateNumber = PlayerData.CurPlayerData.Prop_LongPushCount;
		data.SlotNumber = PlayerData.CurPlayerData.Prop_SlotGameCount;
		data.SpiderNumber = PlayerData.CurPlayerData.Prop_SpiderCount;
		data.SwimmingRingNumber = PlayerData.CurPlayerData.Prop_CarrotOnCount;
		data.Platform = Application.platform.ToString ();
		data.Version = Application.version;

		data.CompletionOfSpecialActivities = new LongStringPoint{key = "GhostCoin", state = PlayerData.CurPlayerData.GhostCollectionCompleted, vaule = PlayerData.CurPlayerData.GhostCoinCount};
		// i runs from 1 to 4, filling PrizeGroup_1 to PrizeGroup_4 with each group's level in the
		// Farm scene; the next loop does the same for Beach.
		for (int i = 1; i < 5; i++) {
			data.CollectionOfSets.Get (string.Format ("PrizeGroup_{0}", i)).vaule = 
				SceneData.GetSceneData(SceneType.Farm).GetPrizeGroupLevel (i.ToString ());
		}
		for (int i = 1; i < 5; i++) {
			data.CollectionOfSetsBeach.Get (string.Format ("PrizeGroup_{0}", i)).vaule = 
				SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupLevel (i.ToString ());
		}

		// Only the lookups and the upload are inside the try; an exception while filling data
		// above reaches the caller, and a caught one is logged only as its stack trace.
		try
		{
			if (string.IsNullOrEmpty (systemLanguage)) {
				systemLanguage = Application.systemLanguage.ToString ();
				if (string.IsNullOrEmpty (systemLanguage))
					systemLanguage = "UnKnow";
			}
			if (string.IsNullOrEmpty (deviceUniqueIdentifier)) {
				deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
				// If the platform gives no identifier, an "UnKnow_" value made from UTC ticks is
				// created once and stored, so later uploads reuse the same id.
				if (string.IsNullOrEmpty (deviceUniqueIdentifier)) {
					if (!MyStateManager.HasKey ("deviceUniqueIdentifier")) {
						MyStateManager.SetString ("deviceUniqueIdentifier", string.Format ("UnKnow_{0}", System.DateTime.UtcNow.Ticks));
					}
					deviceUniqueIdentifier = MyStateManager.GetString ("deviceUniqueIdentifier");
				}
			}

			AzureHelperManager.MergeUpdateEntity (storageTableName, systemLanguage, deviceUniqueIdentifier, data);
		}
		catch(System.Exception e)
		{
			Debug.Log(e.StackTrace);
		}
	}
}
