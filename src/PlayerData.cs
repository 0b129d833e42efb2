/*
 * Holds the player's saved progress as one object that JsonUtility turns into a string stored
 * through MyStateManager under a fixed key. CurPlayerData builds a single shared instance on first
 * access, either by parsing the stored string or, when nothing is stored, by filling starting
 * values. Later reads return that same cached object, so changes made anywhere are written only
 * when Save is called. LoadFromString replaces the cache from outside JSON and writes it back.
 * Experience goes through AddExp, which scales the gain, adds it and calls IsLevelUp, which takes
 * its threshold from CurLevelUpNeedExp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// We Use JSON To Save.
[Serializable]
public class PlayerData
{
	//SoundSetting
	public bool MusicSwitch;
	public bool BackgroundMusicClosed = false;
	public int PlayGameCount;
	public bool RateGame = false;

	//Player Data
	public int CoinCount;
	public int JewelCount;
	public int Level;
	public float CurExp = 0;

	// PROP
	public int Prop_LongPushCount;
	public int Prop_CarrotOnCount;
	public int Prop_SpiderCount;
	public int Prop_SlotGameCount;
	// In Game Wheel , Press for Prop.
	public bool Prop_SlotGameBtn = false;

	//Box Game
	public bool Prop_BoxGameTipsClosed = false;
	//Rate
	public bool IsRating = false;
    public bool FirstInitData = false;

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
    public int CoinInCount;
    public int CoinGetCount;
    public long ExitGameTime;
    public int DailyChallengeItemGetCount;
    public long DailyChallengeBeginTime;
    public int DailyChallengeCurIndex;
    public bool DailyChallengeCurFinished;
    public List<bool> DailyChallengePrizesIsGetted;
    public int CurLevelUpRewardIndex;
    public bool FirstLoginFacebookSuccess;

    public bool ShowBannerAD;
    
    public List<bool> CurHelpSteps;
    public int WatchADRemainCount;
    public bool MyNumberGameIsComplete;
    public bool MyNumberGameIsClose;

    public int GhostCoinCount;
    public bool GhostCollectionCompleted;
    public long GhostCollectionBeginTime;
    public bool ShowGhostCollectionGame;


    public SceneType _SceneType;


    public List<SceneType> UnLockScenes;

    /// <summary>
    /// JsonUtility writes only public instance fields, so this key and the static cache below never
    /// enter the saved string.
    /// </summary>
    const string fileName = "__COIN_DOZER_PIG";
    static PlayerData playerData = null;

    public static PlayerData CurPlayerData
    {
        get
        {
            // The cache is filled once, and an empty or missing stored string is treated as a
            // first run.
            if (playerData == null)
            {
                string saveString = MyStateManager.GetString(fileName);
                if (!string.IsNullOrEmpty(saveString))
                {
                    playerData = JsonUtility.FromJson<PlayerData>(saveString);
                }
                else
                {
                    // This flag is set only on a first run, before the starting values are filled.
                    ResourceManager.DontTalkMeNewVesion = true;

                    playerData = new PlayerData();
                    playerData.CoinCount = 80;
                    playerData.JewelCount = 5;
                    playerData.Prop_LongPushCount = 2;
                    playerData.Prop_CarrotOnCount = 2;
                    playerData.Prop_SpiderCount = 2;
                    playerData.Prop_SlotGameCount = 2;
                    // Random.Range with int arguments excludes the upper bound, so the index is 0
                    // to 5.
                    playerData.CurLevelUpRewardIndex = UnityEngine.Random.Range(0, 6);
                    playerData.Level = 1;
                    playerData._SceneType = SceneType.Farm;
                    playerData.WatchADRemainCount = 5;
                    playerData.ShowBannerAD = true;
                    playerData.WheelGameChargeCount = 9;

                    playerData.MusicSwitch = true;
                    playerData.BackgroundMusicClosed = false;

                    playerData.CoinsStoreData = new List<CoinStore>();
                    playerData.PrizesStoreData = new List<PrizeStore>();

                    // Three prize flags and, below, five help-step flags, all false at start.
                    playerData.DailyChallengePrizesIsGetted = new List<bool>() { false, false, false };

                    playerData.MyPrizes = new List<MyGetPrize>();

                    playerData.CurHelpSteps = new List<bool>() { false, false, false, false, false };

                }
            }
            return playerData;
        }
    }

    /// <summary>
    /// Replaces the cached instance with data parsed from code and saves it at once, so the stored
    /// string matches what was loaded.
    /// </summary>
    public static void LoadFromString(string code)
    {
        playerData = JsonUtility.FromJson<PlayerData>(code);
        playerData.Save();
    }

    public bool GetUnLockState(SceneType type)
    {
        // A stored string without this field leaves it null, so the list is created here with Farm
        // already unlocked.
        if (this.UnLockScenes == null)
        {
            UnLockScenes = new List<SceneType>() { SceneType.Farm };
        }

        return this.UnLockScenes.Contains(type);
    }

    public void SetUnLockState(SceneType type)
    {
        // GetUnLockState must run first, because it both skips duplicates and creates the list
        // that Add relies on. Only a new unlock triggers a Save.
        if (GetUnLockState(type)) return;

        this.UnLockScenes.Add(type);
        this.Save();
    }

    public void Save()
    {
        string saveString = JsonUtility.ToJson(this);

        // Stores the JSON under the fixed key, then calls MyStateManager.Save.
        MyStateManager.SetString(fileName, saveString);
        MyStateManager.Save();
    }

    public bool AddExp(float _exp)
    {
        // At the top level no experience is added and false is returned.
        if (Level >= GameSetting.Level_MAX) return false;
        Debug.Log("经验值：" + _exp);
        // The gain is raised by the percent from the pig config: with 10 experience and a bonus of
        // 20, the result is 10 + 20/100*10 = 12.
        _exp += PigConfig.GetPigConfig().AddExp() / 100f * _exp;
        Debug.Log("计算后的经验值：" + _exp);
        CurExp += _exp;
        // Returns true only when this gain crossed the threshold, so callers can show the
        // level-up.
        if (IsLevelUp())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 当前的可领取的经验百分比
    /// </summary>
    /// <returns></returns>
    public float CurExpPercent()
    {
        // Returns a full bar at the cap, which also avoids dividing by the 0 that
        // CurLevelUpNeedExp returns there.
        if (Level >= GameSetting.Level_MAX)
        {
            return 1f;
        }
        // Clamped to 1: with 150 experience against a need of 100 the result is 1, not 1.5.
        return Math.Min(1, CurExp / CurLevelUpNeedExp());
    }

    bool IsLevelUp()
    {
        // On reaching the threshold, experience is reset to 0 instead of carried over, so one call
        // raises at most one level. With a need of 100 and 130 held, the extra 30 is dropped.
        if (CurExp >= CurLevelUpNeedExp())
        {
            CurExp = 0;
            Level++;

            // The new level is recorded as the Level_Reach achievement value.
            AchievementManager.Instance.RecordAchievement(AchievementType.Level_Reach, Level, true);

            return true;
        }
        else
        {
            return false;
        }
    }

    public int CurLevelUpNeedExp()
    {
        if (Level >= GameSetting.Level_MAX)
        {
            return 0;
        }
        // Level 1 reads index 0 of LevelUpExpList, so the list needs at least Level_MAX - 1
        // entries.
        return MyGameConfig.Instance.MyNumericConfig.LevelUpExpList[Level - 1];
    }

    public void CheckRating()
    {
        // Once true the flag stays true; otherwise it becomes true only when the stored MY_RATE
        // int equals 1.
        if (IsRating) return;
        IsRating = MyStateManager.GetInt("MY_RATE") == 1 ? true : false;
    }
}

/// <summary>
/// One owned prize entry: its group, its item and how many copies are held.
/// </summary>
[Serializable]
public class MyGetPrize
{
	public string GroupID;
	public string ItemID;
	public int Count;
}
