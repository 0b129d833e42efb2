/*
 * Tracks gameplay and purchase counters for analytics and packages them for upload. CollectData is
 * a lazily loaded static instance persisted as JSON through MyStateManager; its DoBuy methods bump
 * a counter and save at once. CollectDataUpload copies that instance's counters, the social user
 * id and the pig attire into one flat object. CollectStringArray wraps key-count lists so
 * JsonUtility can serialize them. ExternalCollectHelper hands an ExternalData bundle to whatever
 * handler is assigned to UploadDataAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;

/// <summary>
/// The constructor copies counters from CollectData.Get(). Level, GoldCoin, Jewel, Version,
/// Platform and the other properties it doesn't touch keep their defaults unless set afterwards.
/// </summary>
public class CollectDataUpload
{
    public CollectDataUpload()
    {
        BuyJewel = CollectData.Get().BuyJewel;
        WheelNumberOfTimesToPlayUseJewel = CollectData.Get().WheelNumberOfTimesToPlayUseJewel;
        GroupNumberOfTimesToUse = CollectData.Get().GroupNumberOfTimesToUse;
        SlotNumberOfTimesToPlay = CollectData.Get().SlotNumberOfTimesToPlay;
        WheelNumberOfTimesToPlay = CollectData.Get().WheelNumberOfTimesToPlay;
        SpiderNumberOfTimesToPlay = CollectData.Get().SpiderNumberOfTimesToPlay;
        SwimmingRingNumberOfTimesToPlay = CollectData.Get().SwimmingRingNumberOfTimesToPlay;
        PushPlateNumberOfTimesToPlay = CollectData.Get().PushPlateNumberOfTimesToPlay;
        ClickTheNumberOfAchievementsButton = CollectData.Get().ClickTheNumberOfAchievementsButton;
        DailyTaskCompletion = CollectData.Get().DailyTaskCompletion;
        ClickToEnterTheCollectionRoomOfTheNumberOfTimes = CollectData.Get().ClickToEnterTheCollectionRoomOfTheNumberOfTimes;
        SaleOfCollectionTimes = CollectData.Get().SaleOfCollectionTimes;
        ClickOnTheCollectionToSeeTheNumberOfDetails = CollectData.Get().ClickOnTheCollectionToSeeTheNumberOfDetails;
        // A null or empty user id becomes a single space, so FacebookId is never empty.
        FacebookId = string.IsNullOrEmpty(SocialManager.UserId) ? " " : SocialManager.UserId;
        VideoAdShow = CollectData.Get().VideoAdShow;
        VideoAdShowByScene = CollectData.Get().VideoAdShowByScene;
        EnterShopCount = CollectData.Get().EnterShopCount;
        ExchangeCoinCount = CollectData.Get().ExchangeCoinCount;
        GroupNumberOfTimesToShow = CollectData.Get().GroupNumberOfTimesToShow;
        Email = CollectData.Get().Email;
        Gender = CollectData.Get().Gender;
        NumberOfInAttire = CollectData.Get().NumberOfInAttire;
        TryBuyCollect= CollectData.Get().TryBuyCollect;
        // These wrap the stored instance's own lists, not copies, so later DoBuyCoin or DoBuyJewel
        // calls also change what this object holds.
        BuyJewels = new CollectStringArray(CollectData.Get().BuyJewels);
        BuyCoins = new CollectStringArray(CollectData.Get().BuyCoins);
        PigAttire = PigData.GetPigAttire();
        // Both set collections start empty here; entries appear only through
        // CollectStringArray.Get or a later assignment.
        CollectionOfSets = new CollectStringArray();
        CollectionOfSetsBeach = new CollectStringArray();
    }

    public int Level { get; set; }

    public int GoldCoin { get; set; }

    public float GetBackRate { get; set; }

    public int Jewel { get; set; }

    public int BuyJewel { get; set; }

    /// <summary>
    /// 购买的金币宝箱数量
    /// </summary>
    public CollectStringArray CollectionOfSets { get; set; }

    /// <summary>
    /// 购买的金币海滩宝箱金币数量
    /// </summary>
    public CollectStringArray CollectionOfSetsBeach { get; set; }

    /// <summary>
    /// 金币宝箱消耗的宝石 数量
    /// </summary>
    public int TryBuyCollect { get; set; }

    /// <summary>
    /// 按高倍数按钮使用宝石的次数
    /// </summary>
    public int GroupNumberOfTimesToUse { get; set; }

    /// <summary>
    /// 到集团界面的次数
    /// </summary>
    public int GroupNumberOfTimesToShow { get; set; }

    /// <summary>
    /// 打开付费转store的 次数
    /// </summary>
    public int SlotNumberOfTimesToPlay { get; set; }

    public int SlotNumber { get; set; }

    /// <summary>
    /// 打开付费轮盘 次数
    /// </summary>
    public int WheelNumberOfTimesToPlay { get; set; }

    /// <summary>
    /// 按按钮使用磨具的次数
    /// </summary>
    public int WheelNumberOfTimesToPlayUseJewel { get; set; }

    /// <summary>
    /// 打开付费Spider 次数
    /// </summary>
    public int SpiderNumberOfTimesToPlay { get; set; }

    public int SpiderNumber { get; set; }

    /// <summary>
    /// 打开付费游泳圈 次数
    /// </summary>
    public int SwimmingRingNumberOfTimesToPlay { get; set; }

    public int SwimmingRingNumber { get; set; }

    /// <summary>
    /// 打开付费推板 次数
    /// </summary>
    public int PushPlateNumberOfTimesToPlay { get; set; }

    public int PushPlateNumber { get; set; }

    /// <summary>
    /// 按奖杯打开成就系统的 次数
    /// </summary>
    public int ClickTheNumberOfAchievementsButton { get; set; }

    /// <summary>
    /// 完成每日收集任务的 数量
    /// </summary>
    public int DailyTaskCompletion { get; set; }

    /// <summary>
    /// 完成特别任务的，，，次数（第一次）
    /// </summary>
    public LongStringPoint CompletionOfSpecialActivities { get; set; }

    /// <summary>
    /// 按收集房按钮的 次数
    /// </summary>
    public int ClickToEnterTheCollectionRoomOfTheNumberOfTimes { get; set; }

    /// <summary>
    /// 收集时 出售的 套数
    /// </summary>
    public int SaleOfCollectionTimes { get; set; }

    /// <summary>
    /// 收集房中 点击收集进入详情的数量
    /// </summary>
    public int ClickOnTheCollectionToSeeTheNumberOfDetails { get; set; }

    public int NumberOfInAttire { get; set; }

    public int VideoAdShow { get; set; }
    public int VideoAdShowByScene { get; set; }
    public int EnterShopCount { get; set; }
    public int ExchangeCoinCount { get; set; }

    public string Version { get; set; }
    
    public string FacebookId { get; set; }

    public string Email { get; set; }
    public string Gender { get; set; }

    public string Platform { get; set; }

    public CollectStringArray BuyJewels { get; set; }

    public CollectStringArray BuyCoins { get; set; }
    public string PigAttire { get; set; }
}

/// <summary>
/// Marked Serializable so JsonUtility can write every public field to MyStateManager and read it
/// back.
/// </summary>
[Serializable]
public class CollectData
{
    public int TryBuyCollect;

    /// <summary>
    /// 购买的 宝石 数量
    /// </summary>
    public int BuyJewel;

    public int SlotNumberOfTimesToPlay;

    public int WheelNumberOfTimesToPlay;

    public int GroupNumberOfTimesToUse;
    public int GroupNumberOfTimesToShow;

    public int WheelNumberOfTimesToPlayUseJewel;

    public int SpiderNumberOfTimesToPlay;

    public int SwimmingRingNumberOfTimesToPlay;

    public int PushPlateNumberOfTimesToPlay;

    public int ClickTheNumberOfAchievementsButton;


    public int EnterShopCount;
    public int ExchangeCoinCount;

    public int DailyTaskCompletion;


    public int ClickToEnterTheCollectionRoomOfTheNumberOfTimes;

    public int SaleOfCollectionTimes;

    public int ClickOnTheCollectionToSeeTheNumberOfDetails;

    public int NumberOfInAttire;

    public int VideoAdShow;
    public int VideoAdShowByScene;
    public string Email;
    public string Gender;


    public List<StringPoint> BuyJewels;

    public List<StringPoint> BuyCoins;
    public int GetPrizeCount;
    public int DropPrizeCount;
    public int UseJewelCount;
    /// <summary>
    /// Storage key under which the whole object is kept as one JSON string.
    /// </summary>
    private const string fileName = "__COIN_DOZER_PIG_CollectData";

    private static CollectData collectData;

    /// <summary>
    /// Loads from MyStateManager only on the first call and caches the result. A missing or empty
    /// stored string yields a fresh instance whose purchase lists are empty rather than null, so
    /// the DoBuy methods can iterate them.
    /// </summary>
    public static CollectData Get()
    {
        if (collectData == null)
        {
            string content = MyStateManager.GetString(fileName);
            if (!string.IsNullOrEmpty(content))
            {
                collectData = JsonUtility.FromJson<CollectData>(content);
            }
            else
            {
                collectData = new CollectData {BuyJewels = new List<StringPoint>(), BuyCoins = new List<StringPoint>()};
            }
        }

        return collectData;
    }

    /// <summary>
    /// Replaces the cached instance with the parsed JSON and persists it at once. An empty or null
    /// string leaves the current data untouched.
    /// </summary>
    public static void LoadByString(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            collectData = JsonUtility.FromJson<CollectData>(str);
            collectData.Save();
        }
    }

    /// <summary>
    /// Serializes the whole object and flushes MyStateManager, so a change saved here lasts beyond
    /// the session.
    /// </summary>
    public void Save()
    {
        var content = JsonUtility.ToJson(this);
        MyStateManager.SetString(fileName, content);
        MyStateManager.Save();
    }

    /// <summary>
    /// Scans BuyCoins for an entry whose key equals id, creating one at zero if absent, then
    /// increments it and saves. For example, two purchases of "pack1" leave one entry {key "pack1",
    /// vaule 2}.
    /// </summary>
    public void DoBuyCoin(string id)
    {
        StringPoint p = null;
        foreach (var item in BuyCoins)
        {
            if (item.key == id)
            {
                p = item;
                break;
            }
        }
        if (p==null)
        {
            p = new StringPoint();
            p.key = id;
            p.vaule= 0;
            BuyCoins.Add(p);
        }
        p.vaule++;
        Save();
    }
    /// <summary>
    /// Same find-or-create-then-increment as DoBuyCoin, applied to BuyJewels.
    /// </summary>
    public void DoBuyJewel(string id)
    {
        StringPoint p = null;
        foreach (var item in BuyJewels)
        {
            if (item.key == id)
            {
                p = item;
                break;
            }
        }
        if (p == null)
        {
            p = new StringPoint();
            p.key = id;
            p.vaule = 0;
            BuyJewels.Add(p);
        }
        p.vaule++;
        Save();
    }

    /// <summary>
    /// Runs only while GetPrizeCount is zero. It adds the Count of every entry in the Farm and
    /// Beach scenes' MyPrizes, then saves. If both scenes hold no prizes, the total stays zero and
    /// the scan repeats on the next call. Once the total is nonzero, it is not recomputed here.
    /// </summary>
    public void DoPrizeCount()
    {
        if (this.GetPrizeCount == 0)
        {
            var prizes = SceneData.GetSceneData(SceneType.Farm).MyPrizes;
            foreach (var items in prizes)
            {
                this.GetPrizeCount += items.Count;   
            }
            prizes = SceneData.GetSceneData(SceneType.Beach).MyPrizes;
            foreach (var items in prizes)
            {
                this.GetPrizeCount += items.Count;   
            }
            Save();
        }
        
    }

    /// <summary>
    /// Fills DropPrizeCount from the Prize_Lost_Count achievement entry, only while the count is
    /// zero. Any exception from the lookup is swallowed and the count stays zero. The new value
    /// stays in memory until the next Save.
    /// </summary>
    public void CheckDropPrize()
    {
        if (DropPrizeCount == 0)
        {
            try
            {
                var prizes = AchievementData.Current().Data[AchievementType.Prize_Lost_Count];
                if (prizes!=null)
                {
                    DropPrizeCount = prizes.Count;
                }
            }
            catch
            {
                
            }
        }

        
    }
}

/// <summary>
/// JsonUtility cannot serialize a bare list at top level, so the list is wrapped in this class.
/// </summary>
[Serializable]
public class CollectStringArray
{
    public CollectStringArray()
    {
        this.Points = new List<StringPoint>();
    }
    /// <summary>
    /// Stores the passed list by reference, so entries added through Get also appear in the source
    /// list.
    /// </summary>
    public CollectStringArray(List<StringPoint> points)
    {
        this.Points = points;
    }
    public List<StringPoint> Points;
    /// <summary>
    /// Returns the first entry with this key. If there is none, it appends a new entry with vaule 0
    /// and returns it, so callers can increment the result directly.
    /// </summary>
    public StringPoint Get(string key)
    {
        foreach (var item in Points)
        {
            if (item.key == key)
            {
                return item;
            }
        }
        StringPoint point = new StringPoint();
        point.key = key;
        Points.Add(point);
        return point;
    }

    /// <summary>
    /// Produces JSON such as {"Points":[{"key":"a","vaule":1}]}.
    /// </summary>
    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
/// <summary>
/// A key with its count. JsonUtility uses field names as JSON keys, so renaming vaule changes the
/// stored format and old saves would no longer load into it.
/// </summary>
[Serializable]
public class StringPoint
{
    public string key;
    public int vaule;
}

/// <summary>
/// Adds a state flag to a key-count pair; ToString serializes all three fields.
/// </summary>
[Serializable]
public class LongStringPoint : StringPoint
{
    public bool state;
    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}

/// <summary>
/// Separates upload from transport. Callers build an ExternalData, and DoUploadData forwards it to
/// the assigned handler.
/// </summary>
public class ExternalCollectHelper
{
    public class ExternalData
    {
        public string storageAccount;
        public string storageKey;
        public string storageTableName;
        public string systemLanguage;
        public string deviceUniqueIdentifier;
        /// <summary>
        /// Typed as System.Object through the alias above, so any payload, such as a
        /// CollectDataUpload, fits.
        /// </summary>
        public Object uploadData;

        public ExternalData(string storageAccount, string storageKey, string storageTableName, string systemLanguage,string deviceUniqueIdentifier, Object uploadData)
        {
            this.storageAccount = storageAccount;
            this.storageKey = storageKey;
            this.storageTableName = storageTableName;
            this.systemLanguage = systemLanguage;
            this.deviceUniqueIdentifier = deviceUniqueIdentifier;
            this.uploadData = uploadData;
        }
    }

    /// <summary>
    /// Static hook. Assigning replaces any earlier handler, and with none assigned DoUploadData
    /// does nothing.
    /// </summary>
    public static Action<ExternalData> UploadDataAction;

    public static void DoUploadData(ExternalData data)
    {
        if (UploadDataAction!=null)
        {
            UploadDataAction(data);
        }
    }
}
