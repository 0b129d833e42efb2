/*
 * Holds per-scene save state (counters, stored coins and prizes, collected prizes) in a static
 * cache keyed by SceneType. Entries are loaded lazily from MyStateManager, with one JSON key per
 * scene. Farm data missing from storage is built by moving the old fields off PlayerData and
 * seeding three prizes, while missing beach data starts empty. Save writes every cached entry
 * back, and LoadFromString replaces the cache with the given JSON before saving. The prize helpers
 * keep one MyGetPrize per group and item, and those counts set a group's level and reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[Serializable]
public class SceneData
{
	/// <summary>
	/// Key=SceneType  Value=SceneData
	/// </summary>
	private static Dictionary<SceneType, SceneData> SceneDatas = new Dictionary<SceneType, SceneData>();

    public bool FirstInitData;
    public int CoinRainRemainCount;
    public int CoinJewelRainRemianCount;
    public int WheelGameChargeCount;
    public int PushPlateLongCount;

    public float CarrotRemainStayTime;

    public int BigCoinEffectWaitDoCount;
    public int ShakeWaitDoCount;

    public List<CoinStore> CoinsStoreData;
    public List<PrizeStore> PrizesStoreData;
    public List<MyGetPrize> MyPrizes;

    public SceneType _SceneType;

	public int CoinInCount;
	public int PriceCoinInCount; 
	
	public static SceneData GetSceneData() {
		return GetSceneData (PlayerData.CurPlayerData._SceneType);
	}

    public static SceneData GetSceneData(SceneType sceneType) {
		// Cached instances are handed out directly, so changes made through them are what Save
		// later writes.
		if(SceneDatas.ContainsKey(sceneType)) {
			return SceneDatas[sceneType];
		}

		SceneData sceneData = null;
		switch (sceneType) {
		case SceneType.Beach:
			if(MyStateManager.HasKey("BeachScene_Data")) {
				sceneData = JsonUtility.FromJson<SceneData>(MyStateManager.GetString("BeachScene_Data"));
			}

			if(sceneData == null) {
				//Beach.Create
				sceneData = new SceneData ();
				sceneData.CoinsStoreData = new List<CoinStore> ();
				sceneData.PrizesStoreData = new List<PrizeStore> ();
				sceneData.MyPrizes = new List<MyGetPrize> ();
				
				sceneData._SceneType = SceneType.Beach;
			}
			break;
		default:
			if(MyStateManager.HasKey("FarmScene_Data")) {
				sceneData = JsonUtility.FromJson<SceneData>(MyStateManager.GetString("FarmScene_Data"));
				//clear
				if(sceneData != null)
				{
					// Stored farm data exists, so the old copies on PlayerData are dropped.
					PlayerData.CurPlayerData.CoinsStoreData = null;
					PlayerData.CurPlayerData.PrizesStoreData = null;
					PlayerData.CurPlayerData.MyPrizes = null;
				}
			}

			if(sceneData == null) {
				sceneData = new SceneData ();
				sceneData._SceneType = SceneType.Farm;
				
				sceneData.FirstInitData = PlayerData.CurPlayerData.FirstInitData;
				sceneData.CoinRainRemainCount = PlayerData.CurPlayerData.CoinRainRemainCount;
				sceneData.CoinJewelRainRemianCount = PlayerData.CurPlayerData.CoinJewelRainRemianCount;
				sceneData.WheelGameChargeCount = PlayerData.CurPlayerData.WheelGameChargeCount;
				sceneData.PushPlateLongCount = PlayerData.CurPlayerData.PushPlateLongCount;
				sceneData.CarrotRemainStayTime = PlayerData.CurPlayerData.CarrotRemainStayTime;
				sceneData.BigCoinEffectWaitDoCount = PlayerData.CurPlayerData.BigCoinEffectWaitDoCount;
				sceneData.ShakeWaitDoCount = PlayerData.CurPlayerData.ShakeWaitDoCount;
				
				sceneData.CoinsStoreData = PlayerData.CurPlayerData.CoinsStoreData;
				sceneData.PrizesStoreData = PlayerData.CurPlayerData.PrizesStoreData;
				sceneData.MyPrizes = PlayerData.CurPlayerData.MyPrizes;

				sceneData.CoinInCount = PlayerData.CurPlayerData.CoinInCount;
				
				// The lists are moved, not shared: PlayerData loses its references once the scene
				// data owns them.
				PlayerData.CurPlayerData.CoinsStoreData = null;
				PlayerData.CurPlayerData.PrizesStoreData = null;
				PlayerData.CurPlayerData.MyPrizes = null;

				// Every freshly built farm save starts with one prize in each of groups "2", "3"
				// and "4".
				sceneData.AddPrize("2", "6");
				sceneData.AddPrize("3", "5");
				sceneData.AddPrize("4", "4");
			}
			break;
		}
		
		
		// Reached only for types not yet cached, so Add never meets a duplicate key.
		SceneDatas.Add (sceneType, sceneData);
		return sceneData;
	}

	public static void Save() {
		// Any type other than Beach is written to the farm key.
		foreach (SceneType key in SceneData.SceneDatas.Keys) {
			switch(key) {
			case SceneType.Beach:
				MyStateManager.SetString("BeachScene_Data", JsonUtility.ToJson(SceneDatas[key]));
				break;
			default:
				MyStateManager.SetString("FarmScene_Data", JsonUtility.ToJson(SceneDatas[key]));
				break;
			}

		}
	}

	public static void LoadFromString(string farmSceneData, string beachScene) {
		// Clearing first drops cached scenes not passed in; those load from storage again on next
		// access, and their stored JSON is untouched because Save writes only cached entries.
		SceneDatas.Clear ();
		SceneData data = null;
		if (string.IsNullOrEmpty (farmSceneData) == false) {
			data = JsonUtility.FromJson<SceneData>(farmSceneData);
			SceneDatas.Add(SceneType.Farm, data);
		}
		if (string.IsNullOrEmpty (beachScene) == false) {
			data = JsonUtility.FromJson<SceneData>(beachScene);
			SceneDatas.Add(SceneType.Beach, data);
		}
		SceneData.Save ();
	}

	public void AddPrize(string groupId, string itemID) {
		
		// Keeps at most one entry per group and item pair, so adding the same pair three times
		// leaves a single entry with Count 3.
		MyGetPrize getPrizeData = MyPrizes.FirstOrDefault (p => p.GroupID == groupId &&
			p.ItemID == itemID);
		if (getPrizeData != null) {
			getPrizeData.Count++;
		} else {
			getPrizeData = new MyGetPrize ();
			getPrizeData.GroupID = groupId;
			getPrizeData.ItemID = itemID;
			getPrizeData.Count = 1;
			MyPrizes.Add (getPrizeData);
		}
	}

	/// <summary>
	/// 0=Zero 1 = n
	/// </summary>
	/// <returns>The prize group level.</returns>
	public int GetPrizeGroupLevel(string groupID) {

		// Counts entries in the group, and AddPrize keeps one per item, so a group needs
		// PRIZE_GROUP_COUNT distinct items before it has any level.
		if (MyPrizes.Where (p => p.GroupID == groupID).Count() < GameSetting.PRIZE_GROUP_COUNT) {
			return 0;
		}
		// The level is the lowest count among the group's items, capped at PRIZE_MAX_LEVEL; a
		// complete group with counts 3, 1 and 2 has level 1.
		int level = MyPrizes.Where (p => p.GroupID == groupID).OrderBy (p => p.Count).First ().Count;
		if (level > GameSetting.PRIZE_MAX_LEVEL) {
			level = GameSetting.PRIZE_MAX_LEVEL;
		}
		return  level;
	}

	public float GetPrizeGroupReward(string groupID) {
		int level = GetPrizeGroupLevel (groupID);
		if (level == 0) {
			return 0;
		}
		// Level 1 reads Rewards[0]; the table is indexed by this instance's _SceneType and then by
		// groupID.
		return GameSetting.PrizeRewards [this._SceneType] [groupID].Rewards[level - 1];
	}

	public int GetPrizeCount(string groupID, string itemID) {
		MyGetPrize getPrizeData = MyPrizes.FirstOrDefault (p => p.GroupID == groupID &&
		                                                   p.ItemID == itemID);
		if (getPrizeData != null) {
			return getPrizeData.Count;
		}
		// Zero when the pair was never added.
		return 0;
	}

	public MyGetPrize GetPrizeData(string groupID, string itemID) {
		// Returns null when the pair was never added.
		return MyPrizes.FirstOrDefault (p => p.GroupID == groupID &&
			p.ItemID == itemID);
	}

}
