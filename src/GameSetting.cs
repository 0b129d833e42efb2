/*
 * Holds game-wide tuning constants and two static tables: per-scene unlock settings, and per-scene
 * prize bonuses with six values per key, one for each prize level up to PRIZE_MAX_LEVEL.
 * CheckUnLock decides whether a scene is available, first from a stored flag and then from player
 * level, and stores the unlock once the level is reached. TryShowNewSceneUnLock offers a popup
 * when the level exactly equals a scene's unlock level. The popup's button saves play data,
 * switches the player's scene type and reloads the Play scene.
 */
using System.Collections.Generic;

public class GameSetting
{
    public static float PUSH_PLATE_SPEED = 0.18f;
    public static float CARROT_SPEED = 0.3f;
    public static float CARROT_ON_TIME = 15f;
    public static float COIN_IN_CD_TIME = 2.7f;
    public const int COIN_IN_ONE_TIME_MAX_COUNT = 5;
    //多少金币换一个classic硬币
    public const int GHOST_COLLECTION_NEED_COUNT = 100;
    //classic硬币冷却时间一个月
    public const int GHOST_COLLECTION_CD = 86400 * 30;
    public const int PRIZE_GROUP_COUNT = 6;
    public const int PRIZE_TOTAL_GROUP = 4;

    //最大奖励等级
    public const int PRIZE_MAX_LEVEL = 6;
    /// <summary>
    /// Farm sets no UnLockLevel, while Beach unlocks at WHEEL_GAME_TRIGGER_COUNT, that is level 10.
    /// CheckUnLock indexes this dictionary directly, so a SceneType with no entry throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<SceneType, SceneConfig> SceneConfigs = new Dictionary<SceneType, SceneConfig>
    {
        {SceneType.Farm, new SceneConfig(){ representativeCoins = 1 }},
        {SceneType.Beach, new SceneConfig(){ UnLockLevel=WHEEL_GAME_TRIGGER_COUNT,representativeCoins = 2,UnLockString="Scene Beach UnLock Condition" }}
    };
    /// <summary>
    /// Each Rewards list has six entries, matching PRIZE_MAX_LEVEL. MyGameConfig reads Farm key "1"
    /// and Beach keys "1" and "4" through SceneData. Beach "1" values are whole seconds, while
    /// Beach "4" values are fractions.
    /// </summary>
    public static Dictionary<SceneType, Dictionary<string, PrizeRewardConfig>> PrizeRewards = new Dictionary<SceneType, Dictionary<string, PrizeRewardConfig>>
    {
        { SceneType.Farm,new Dictionary<string, PrizeRewardConfig>
            {
                {"1", new PrizeRewardConfig {Title="BONUS",Desc="Increase Coin regeneration limit", Rewards = new List<float>{10,20,30,35,40,45}}},
                {"2", new PrizeRewardConfig {Title="BONUS",Desc="Coin Walls stay up longer.", Rewards = new List<float>{5,10,15,17,19,22} }},
                {"3", new PrizeRewardConfig {Title="BONUS",Desc="The Mega Dozer push further.", Rewards = new List<float>{10,20,40,50,55,60} }},
                {"4", new PrizeRewardConfig {Title="BONUS",Desc="New coins will sometimes change to Bonus Coins", Rewards = new List<float>{5f,7f,10f,13f,16f,20f} }},
            }
        },
        { SceneType.Beach,new Dictionary<string, PrizeRewardConfig>
            {
                {"1", new PrizeRewardConfig {Title="BONUS",Desc="Coin online regenerate faster", Rewards = new List<float>{1f,2f,3f,4f,5f,6f} }},
                {"2", new PrizeRewardConfig {Title="BONUS",Desc="Slot games will give more coins", Rewards = new List<float>{0.05f,0.1f,0.15f,0.2f,0.25f,0.3f} }},
                {"3", new PrizeRewardConfig {Title="BONUS",Desc="Wheel games will give more coins", Rewards = new List<float>{0.05f,0.1f,0.15f,0.2f,0.25f,0.3f} }},
                {"4", new PrizeRewardConfig {Title="BONUS",Desc="Special coins and prizes give more XP", Rewards = new List<float>{0.2f,0.3f,0.4f,0.6f,0.8f,1f} }},
            }
        },
    };
    public const int WHEEL_GAME_TRIGGER_COUNT = 10;
    public const float UI_GET_COINS_COUNT_SHOW_TIME = 0.5f;
    public const int LEVEL_UP_REDUCE_OFFLINE_REGEN_TIME_SECOND = 2;
    public const int LEVEL_UP_ADD_MAX_COIN_REGEN_COUNT = 1;
    public const int Level_MAX = 60;
    public const int PLATE_MIN_SILVERCOIN_COUNT = 1;
    public const int PLATE_MIN_PROPCOIN_COUNT = 1;
    /// <summary>
    /// One day in seconds.
    /// </summary>
    public const int DAILY_CHALLENGE_CD = 86400;
    public const float TIME_BIG_COIN_SPAWN_DELAY = 1f;
    public const float TIME_SHAKE_SPAWN_DELAY = 1f;
    //facebook登陆奖励
    public const int FacebookLoginReward = 100;
    //3火焰的时间
    public const int Spider_Time_Limit = 25;
    //多少级解锁成就
    public const int Achievement_UnLock_Level = 5;
    public const int Coin_Rain_Total_Count = 15;
    public const int Coin_Jewel_Rain_Total_Count = 3;
    public const float Coin_Rain_Or_Jewel_Rain_Generate_Time_Interval = 0.1f;
    public const int NumberCollectGameReward = 20;
    



    /// <summary>
    /// On the first success the unlock is stored, so later calls return from the stored flag
    /// without checking the level.
    /// </summary>
    public static bool CheckUnLock(SceneType type)
    {
        //已经解锁就直接返回
        if (PlayerData.CurPlayerData.GetUnLockState(type))
        {
            return true;
        }
        //否则判断当前玩家等级

        if(PlayerData.CurPlayerData.Level>= SceneConfigs[type].UnLockLevel)
        {
            PlayerData.CurPlayerData.SetUnLockState(type);
            return true;
        }
        //没解锁 并且没达到解锁等级
        return false;
    }
    /// <summary>
    /// 检查尝试解锁新地图
    /// </summary>
    public static void TryShowNewSceneUnLock()
    {
        //遍历场景
        foreach (var key in SceneConfigs.Keys)
        {
            // A None entry, if one were added, would never trigger a popup.
            if (key == SceneType.None)
            {
                continue;
            }
            //刚好等级数达到解锁条件
            if (SceneConfigs[key].UnLockLevel== PlayerData.CurPlayerData.Level)
            {
                // The tip text and preview name are fixed to Beach whatever key matched. The
                // callback captures key, stores play data first, then sets the scene type before
                // JoinScene, so the reloaded Play scene and BackgroundMusic see the new type.
                TipsSceneParameter param = new TipsSceneParameter(LocalizationHelper.GetLocalizationString("Beach Scene UnLock Tips"),
                    "Beach Scene Preview", "Try", () =>
                    {
                        PlayScene.instance.StoreData();
                        PlayerData.CurPlayerData._SceneType = key;
                        MySceneManager.Get().JoinScene("Play",true);
                    });
                // Returning after the first match means at most one popup per call.
                MySceneManager.Get().PopUILast("TipsPopup", null, param);
                //找到场景 返回
                return;
            }
        }
        
    }
}
