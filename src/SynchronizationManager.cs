/*
 * Keeps one compressed cloud copy of the player's save per user id and lets the player choose
 * between it and the local data. Download queries the table row by partition key and decodes the
 * entry. When the entry's timestamp differs from the one stored locally, Download shows a choice
 * popup, and UseDataVersion ends that choice. Upload packs each subsystem's state into
 * SynchronizationData, stamps it and merge-updates the row. Two static flags order these calls:
 * Upload is refused until a download has parsed a server reply, while a download is in progress,
 * and while one is awaiting the player's choice.
 */
using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// 数据同步储存。
/// </summary>
[Serializable]
public class SynchronizationData
{
    /// <summary>
    /// Each string field holds the JSON of one subsystem's state, which UseDataVersion restores
    /// subsystem by subsystem.
    /// </summary>
    public string PlayerData;
    public string FarmSceneData;
    public string BeachSceneData;
    public string PigData;
    public string AchievementData;

    public string DailyBonusData;
    public string CollectData;
    public int WheelGamePopup;
    public int LuckyWheelGamePopup;

    /// <summary>
    /// Upload time written as DateTime.Now.ToString(). It is only compared as a string against the
    /// copy kept in local state and is never parsed.
    /// </summary>
    public string Ticks;

    public SynchronizationData()
    {
    }
}

/// <summary>
/// Summary passed to the synchronization popup, holding the server copy's level, experience, coins
/// and jewels.
/// </summary>
public class SynchronizationUserData
{
    public int Level;
    public float CurExpPercent;
    public int Coins;
    public int Jewel;

    public string Ticks;
}

public class SynchronizationUploadData
{
    public SynchronizationUploadData(string data)
    {
        this.SynchronizationData = data;
    }

    /// <summary>
    /// The property name matches the d:SynchronizationData element that Download reads back from
    /// the query result.
    /// </summary>
    public string SynchronizationData { get; set; }
}

/// <summary>
/// 数据同步数据表管理
/// </summary>
public class SynchronizationManager
{
    /// <summary>
    /// Each user has one row: the partition key is the user id and the row key is the constant
    /// below, so every upload merges into the same entity.
    /// </summary>
    private const string SynchronizationTableName = "FashionCoinSynchronization";

    private const string rowKey = "FashionDozer";

    /// <summary>
    /// Last decoded server copy. It is kept here until UseDataVersion applies it or keeps local
    /// data instead.
    /// </summary>
    static SynchronizationData SynchronizationDataServer;


    //跨平台一样，用自己的id。
    public static void Download()
    {
        Download(SocialManager.UserId);
    }

    /// <summary>
    /// downing blocks a second download and all uploads. It stays true after a popup is shown until
    /// UseDataVersion clears it. downError starts true, so nothing uploads before the first
    /// successful download.
    /// </summary>
    static bool downing = false;
    static bool downError = true;

    public static void Download(string id)
    {

        if (string.IsNullOrEmpty(id))
            return;
        Debugger.Log($"想要下载;是否下载中：{downing}，下载成功过：{!downError}\n");

        if (downing)
            return;

        downing = true;
        // Reset for each attempt, so a failed retry blocks uploads again even after an earlier
        // success.
        downError = true;

        Debugger.Log("前往下载。。。");

        // Single quotes are doubled to escape the id inside the OData string literal; for example
        // ab'c becomes 'ab''c'.
        string filter = $"PartitionKey eq '{id.Replace("'", "''")}'";

        AzureHelperManager.QueryEntities(
            tableName: SynchronizationTableName,
            filter: filter,
            callback: xml =>
            {
                Debug.Log(xml);
                if (!string.IsNullOrEmpty(xml))
                {

                    try
                    {

                        bool any = false;

                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);
                        var root = doc.DocumentElement;

                        if (root != null)
                        {

                            // The indexer returns only the first child with that name, so only the
                            // first entry of the reply is examined.
                            var entry = root["entry"];
                            if (entry != null)
                            {
                                entry = entry["content"];
                                if (entry != null)
                                {
                                    entry = entry["m:properties"];

                                    if (entry != null)
                                    {


                                        // Base64, decompression or JSON failures are swallowed
                                        // here and leave any false. The reply is then handled like
                                        // an empty result and still counts as a successful
                                        // download.
                                        try
                                        {


                                            entry = entry["d:SynchronizationData"];

                                            if (entry != null)
                                            {

                                                SynchronizationDataServer = JsonUtility.FromJson<SynchronizationData>(ZIPStringHelper.Decompress(entry.InnerText));

                                                CheckNeedSynchronizationPopUp(SynchronizationDataServer);

                                                any = true;
                                            }

                                        }
                                        catch (Exception)
                                        {
                                        }




                                    }
                                }
                            }
                        }


                        // No usable record means there is nothing to choose, so the download
                        // finishes here and uploads become allowed.
                        if (!any)
                        {
                            Debugger.Log("下载数据为空。。。");
                            downing = false;
                        }


                        // Reached whenever the XML parsed, with or without data. A popup shown
                        // above still keeps downing true.
                        downError = false;
                    }
                    catch (Exception)
                    {
                        // Malformed XML leaves downError true, so uploads stay blocked until a
                        // later download succeeds.
                        downing = false;
                        Debugger.Log("下载错误。。。");
                    }
                }
                else
                {
                    downing = false;
                    Debugger.Log("下载错误。。。");
                }
            }
            );

    }


    public static void Upload()
    {
        Upload(SocialManager.UserId);
    }

    /// <summary>
    /// 上传
    /// </summary>
    public static void Upload(string id)
    {

        if (string.IsNullOrEmpty(id))
            return;

        Debugger.Log($"想要上传;是否下载中：{downing}，下载成功过：{!downError}\n");

        // Refusing here keeps this device's state from being written over a server copy that has
        // not yet been checked.
        if (downError)
            return;

        if (downing)
            return;


        Debugger.Log("上传。。。");
        SynchronizationData ServerData = new SynchronizationData();

        ServerData.PlayerData = JsonUtility.ToJson(PlayerData.CurPlayerData);
        ServerData.FarmSceneData = JsonUtility.ToJson(SceneData.GetSceneData(SceneType.Farm));
        ServerData.BeachSceneData = JsonUtility.ToJson(SceneData.GetSceneData(SceneType.Beach));
        ServerData.PigData = JsonUtility.ToJson(PigData.CurData);
        ServerData.AchievementData = JsonUtility.ToJson(AchievementData.Current());

        ServerData.DailyBonusData = JsonUtility.ToJson(DailyBonusController.DailyBonusData.GetDailyBonusData());
        ServerData.CollectData = JsonUtility.ToJson(CollectData.Get());
        ServerData.WheelGamePopup = MyStateManager.GetInt("WheelGamePopup");
        ServerData.LuckyWheelGamePopup = MyStateManager.GetInt("LuckyWheelGamePopup");

        // The same stamp is saved locally, so the next download of this row matches it and shows
        // no popup.
        ServerData.Ticks = DateTime.Now.ToString();

        MyStateManager.SetString("SynchronizationDataTicks", ServerData.Ticks);

        MyStateManager.Save();

        // The JSON is BZip2-compressed and Base64-encoded by ZIPStringHelper; Download reverses
        // both steps.
        AzureHelperManager.MergeUpdateEntity(
            tableName: SynchronizationTableName,
            partitionKey: id,
            rowKey: rowKey,
            entity: new SynchronizationUploadData(data: ZIPStringHelper.Compress(JsonUtility.ToJson(ServerData))));
    }

    public static void Clear()
    {
    }

    //选择使用的版本，线上or本地。
    public static void UseDataVersion(bool local)
    {
        // Clears the lock held since the popup was shown, so uploads can resume.
        downing = false;
        Debugger.Log($"已经选择{(local ? "本地" : "线上")}版本。");

        // The server stamp is stored for either choice, so this same server copy does not prompt
        // again.
        MyStateManager.SetString("SynchronizationDataTicks", SynchronizationDataServer.Ticks);

        MyStateManager.Save();
        if (local)
            return;

        if (SynchronizationDataServer == null)
            return;

        MyStateManager.SetInt("WheelGamePopup", SynchronizationDataServer.WheelGamePopup);

        MyStateManager.SetInt("LuckyWheelGamePopup", SynchronizationDataServer.LuckyWheelGamePopup);

        // Each subsystem reloads from its own JSON string. The current scene is then re-entered so
        // it works from the restored data.
        PlayerData.LoadFromString(SynchronizationDataServer.PlayerData);
        PigData.LoadFromString(SynchronizationDataServer.PigData);

        AchievementData.LoadFromString(SynchronizationDataServer.AchievementData);

        DailyBonusController.LoadFromString(SynchronizationDataServer.DailyBonusData);

        SceneData.LoadFromString(SynchronizationDataServer.FarmSceneData, SynchronizationDataServer.BeachSceneData);

        CollectData.LoadByString(SynchronizationDataServer.CollectData);

        MySceneManager.Get().JoinSceneSelf(true);
    }

    private static void CheckNeedSynchronizationPopUp(SynchronizationData data)
    {
        // Without a stamp there is nothing to compare against, so the download ends without
        // asking.
        if (string.IsNullOrEmpty(data.Ticks))
        {
            Debugger.Log("数据相同。。。");
            downing = false;
            return;
        }

        // A stamp equal to the last uploaded or chosen one means local and server data are treated
        // as the same.
        if (MyStateManager.HasKey("SynchronizationDataTicks") && data.Ticks == MyStateManager.GetString("SynchronizationDataTicks"))
        {
            Debugger.Log("数据相同。。。");
            downing = false;
            return;
        }


        SynchronizationUserData userData = new SynchronizationUserData();
        // The popup needs only level, coins, jewels and experience, which are read from the
        // server's player JSON.
        if (data.PlayerData != null)
        {
            PlayerData playerData = JsonUtility.FromJson<PlayerData>(data.PlayerData);
            userData.Level = playerData.Level;
            userData.Coins = playerData.CoinCount;
            userData.Jewel = playerData.JewelCount;
            userData.CurExpPercent = playerData.CurExpPercent();

            userData.Ticks = data.Ticks;
        }
        else
        {
            Debugger.Log("数据相同。。。");
            downing = false;
            return;
        }

        // downing is left true, so uploads wait until UseDataVersion clears it.
        MySceneManager.Get().PopUI("SynchronizationPopUp", null, userData);

        Debugger.Log("数据手动选择。。。");
    }

}
