using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's numbers, read by MyGameConfig with JsonUtility from Resources "Config", the cached
/// copy or the server.
/// </summary>
[Serializable]
public class GamePropNumericConfig
{
    //机器倾斜角度
    public float MachineInclineAngle;
    public float PhysicsStaticFriction;
    public float PhysicsDynamicFriction;

    //硬币恢复
    public int CoinGiveIntervalSecondOnline;
    public int CoinGiveIntervalSecondOffline;
    public int CoinGiveMaxLimit;

    //经验
    public int PropCoinExp;
    public int PrizeExp;
    /// <summary>
    /// Index 0 is what level 1 needs; one entry for each level 1 to 59.
    /// </summary>
    public List<int> LevelUpExpList;

    // Every Nth drop makes a silver coin, a prop coin or a prize.
    public int CoinSilverBirthNeedCoinInCount;
    public int CoinPropBirthNeedCoinInCount;
    public int PrizeBirthNeedCoinInCount;

    public List<CoinPropConfig> CoinPropWeightList;
    public SerializableDictionary<SceneType, ScenePrizePropConfig> PrizePropWeightList;

    public List<DailyChallengeConfig> DailyChallengeMissionsConfig;

    //每天看广告次数与奖励
    public int WatchADRemainCount;
    public int Watch_AD_Rewards;
}
