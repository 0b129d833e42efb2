/*
 * Owns the numeric game config and derives gameplay values from it. On Start it sets Instance,
 * starts a download of the server config and fills MyNumericConfig from the copy cached in
 * MyStateManager, or else from the bundled Config resource. A download that parses replaces the
 * config and updates the cache. Getters combine config numbers with player level and scene prize
 * bonuses. The daily challenge methods track progress on the current mission, grant each stage's
 * prize once and flag completion at the last stage.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Fun from this class is easy read the constant files 
/// </summary>
public class MyGameConfig : MonoBehaviour
{
    const string ServerConfigFileURL= "https://config.example/CoinDozer/v2/Config.json";
    public TextAsset LocalConfig;

    [HideInInspector]
    public GamePropNumericConfig MyNumericConfig = null;
    [HideInInspector]
    public bool readDone = false;

    public static MyGameConfig Instance;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        //读取配置文件
        GetConfigString();
        // readDone is set right after the local load and does not wait for the download callback.
        readDone = true;
    }

    public void GetConfigString()
    {
        GamePropNumericConfig resultConfig = null;

        string ServerConfigFileKey = "COINDOZER_SERVERCONFIG_Config";
        // Whenever this callback runs, an empty result, a parse exception or a null parse leaves
        // both the config and the cache unchanged.
        Coroutiner.LoadText(ServerConfigFileURL, (string reslut) =>
        {
            if (!string.IsNullOrEmpty(reslut))
            {
                try
                {
                    resultConfig = JsonUtility.FromJson<GamePropNumericConfig>(reslut);
                }
                catch (Exception)
                {
                    resultConfig = null;
                }
                if (resultConfig != null)
                {
                    // Only text that parsed is cached here, so the fallback below reads the last
                    // good server copy.
                    MyStateManager.SetString(ServerConfigFileKey, reslut);
                    MyStateManager.Save();
                    MyNumericConfig = resultConfig;
                }
            }
        }
        );

        //如果网络不给力，则加载本地存储的字符串
        string result = string.Empty;
        // The cached copy takes priority over the bundled resource.
        if (MyStateManager.HasKey(ServerConfigFileKey))
        {
            result = MyStateManager.GetString(ServerConfigFileKey);
        }
        else
        {
            //如果本地没有字符串，则读取资源文件
            result = ZENVETOFile.ReadFromRescoures("Config");
        }
        resultConfig = JsonUtility.FromJson<GamePropNumericConfig>(result);
        MyNumericConfig = resultConfig;
    }

    /// <summary>
    /// For a base of 600 at level 11 this gives 600 - 10 * 2 = 580; this method applies no lower
    /// bound.
    /// </summary>
    public int GetOfflineRegenTime()
    {
        //玩家等级越高 下次上线hi获得硬币的时间越短
        return MyNumericConfig.CoinGiveIntervalSecondOffline - (PlayerData.CurPlayerData.Level - 1) * GameSetting.LEVEL_UP_REDUCE_OFFLINE_REGEN_TIME_SECOND;
    }

    //上线期间获取硬币的时间间隔
    public int GetCoinGiveIntervalSecondOnline()
    {
        // Subtracts the Beach "1" bonus, truncated to int; a base of 10 with a bonus of 3 gives a
        // coin every 7 seconds.
        return MyNumericConfig.CoinGiveIntervalSecondOnline - (int)SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupReward("1");
    }
    public int GetPropCoinExp()
    {
        // The Beach "4" fraction scales the base, rounded up: 10 with 0.4 gives 10 + ceil(4.0) =
        // 14.
        return MyNumericConfig.PropCoinExp + Mathf.CeilToInt(MyNumericConfig.PropCoinExp * SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupReward("4"));
    }
    public int GetPrizeExp()
    {
        // Here the same fraction is truncated and added, so bonuses below 1 add nothing and 1f
        // adds one point.
        return MyNumericConfig.PrizeExp + (int)SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupReward("4");

    }

    public int GetCoinMaxRegenCount()
    {
        // A base of 30, a Farm "1" bonus of 20 and level 5 give 30 + 20 + 4 = 54.
        return MyNumericConfig.CoinGiveMaxLimit+ (int)SceneData.GetSceneData(SceneType.Farm).GetPrizeGroupReward("1") + (PlayerData.CurPlayerData.Level - 1) * GameSetting.LEVEL_UP_ADD_MAX_COIN_REGEN_COUNT;

    }

    public DailyChallengeConfig DailyChallengeCurGet()
    {
        // A begin time of 0 means no challenge has started, so null is returned.
        if(PlayerData.CurPlayerData.DailyChallengeBeginTime==0)
        {
            return null;
        }
        // DailyChallengeCurIndex is used as the index with no range check in this method.
        return MyNumericConfig.DailyChallengeMissionsConfig[PlayerData.CurPlayerData.DailyChallengeCurIndex];
    }
    public bool  DailyChallengeRecordIfNeed(DailyChallengeType type,int amount)
    {
        //如果还没开始挑战 返回
        if (PlayerData.CurPlayerData.DailyChallengeBeginTime == 0)
        {
            return false;
        }
        //如果已完成挑战 返回
        if (PlayerData.CurPlayerData.DailyChallengeCurFinished)
        {
            return false;
        }

        // The begin-time check above means DailyChallengeCurGet is not null here.
        if(type== DailyChallengeCurGet().type)
        {
            //target为当前挑战类型
            PlayerData.CurPlayerData.DailyChallengeItemGetCount += amount;
            //当前最大数量
            int maxCount = DailyChallengeCurGet().prizes.Sum(p => p.needMissionItemCount);
            // Caps progress at the sum of all stages' counts: stages of 10, 20 and 30 cap at 60,
            // while each stage compares the running total against its own count.
            if (PlayerData.CurPlayerData.DailyChallengeItemGetCount > maxCount)
            {
                PlayerData.CurPlayerData.DailyChallengeItemGetCount = maxCount;
            }

            //如果完成了某个分段
            int partComplete = DailyChallengeIsPartComplete();
            if (partComplete != -1 && !PlayerData.CurPlayerData.DailyChallengePrizesIsGetted[partComplete])
            {
                PlayerData.CurPlayerData.DailyChallengePrizesIsGetted[partComplete] = true;
                //最后一次奖励
                if (partComplete == PlayerData.CurPlayerData.DailyChallengePrizesIsGetted.Count - 1)
                {
                    PlayerData.CurPlayerData.DailyChallengeCurFinished = true;
                    //记录每日挑战完成的次数
                    AchievementManager.Instance.RecordAchievement(AchievementType.DailyChallenge_Complete_Count, 1, false);
                }


                //统计关键操作
                var prize = DailyChallengeCurGet().prizes[partComplete];
                switch (prize.type)
                {
                    case DailyChallengePrizeType.Coin:
                        PlayerData.CurPlayerData.CoinCount += prize.amount;
                        //记录硬币数量成就
                        AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);
                        break;
                    case DailyChallengePrizeType.Jewel:
                        PlayerData.CurPlayerData.JewelCount += prize.amount;
                        break;
                    case DailyChallengePrizeType.LongPush:
                        PlayerData.CurPlayerData.Prop_LongPushCount += prize.amount;
                        break;
                    case DailyChallengePrizeType.Spider:
                        PlayerData.CurPlayerData.Prop_SpiderCount += prize.amount;
                        break;
                    case DailyChallengePrizeType.Carrot:
                        PlayerData.CurPlayerData.Prop_CarrotOnCount += prize.amount;
                        break;
                    default:
                        break;
                }

                // Shows the reward at the daily challenge widget's position, then logs the stage
                // as a label such as "Index_2".
                PlayScene.instance.ShowRewardsTip(prize.type, prize.amount, PlayScene.instance.Transform_2dDailyChallenge.localPosition);
                ZENVETOAnalyticsManager.LogAppEvent("DailyQuest", new ZENVETOAnalyticsParameter("Type", type),new ZENVETOAnalyticsParameter("DailyQuestLevel",string.Format("Index_{0}", partComplete)));
                //统计次数
                CollectData.Get().DailyTaskCompletion++;
                CollectData.Get().Save();
            }
            // Returns true whenever the type matches, even when no new stage was granted.
            return true;
        }

        return false;
 
    }
    /// <summary>
    /// 返回DailyMissionCurGet()的index
    /// </summary>
    public int DailyChallengeIsPartComplete()
    {
        // Scans backward, so the first hit is the highest stage whose count is reached; -1 means
        // none is reached.
        for (int i = DailyChallengeCurGet().prizes.Count-1; i >= 0; i--)
        {
            if (PlayerData.CurPlayerData.DailyChallengeItemGetCount >= DailyChallengeCurGet().prizes[i].needMissionItemCount)
            {
                return i;
            }

        }

        return -1;
    }
    public DailyChallengePrize DailyChallengeCurPrizeGetIfHave()
    {
        // Needs at least one stage reached, because an index of -1 makes the list lookup throw
        // ArgumentOutOfRangeException.
        return DailyChallengeCurGet().prizes[DailyChallengeIsPartComplete()];
    }

}
