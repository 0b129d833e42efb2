/*
 * Records championship scores and settlement flags in a shared table, keyed by the configured
 * partition and the caller's id. Each public call first checks the static config and does nothing
 * while it is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Holds one championship's time window and version bounds. partitionKey selects the table
/// partition that Upload, Settlement and GetChampionshipsData use.
/// </summary>
[Serializable]
public class ChampionshipsConfig
{
    /// <summary>
    ///     比赛结束时间
    /// </summary>
    public DateTime UtcEndTime;

    public string MaxVersion;

    public string MinVersion;

    public string partitionKey;

    /// <summary>
    ///     比赛开始时间
    /// </summary>
    public DateTime UtcStartTime;
}

public class ChampionshipsData
{
    public List<ChampionshipsUser> ChampionshipsUsers;
    public int TotalCoins;
}

public class ChampionshipsMananger
{
    private const string TableName = "CoinDozerChampionships";

    private static ChampionshipsConfig _ChampionshipsConfig;

    private static ChampionshipsData _ChampionshipsData;

    private static Action<string> queryCallback = null;

    public static void EnterApplication()
    {
    }

    /// <summary>
    ///     Upload
    /// </summary>
    /// <param name="id"> </param>
    /// <param name="score"> </param>
    public static void Upload(string id, int score,string name)
    {
        // Without a config there is no partition key, so the score is dropped rather than written.
        if (_ChampionshipsConfig == null)
        {
            return;
        }

        // Only Score and Name are set on the entity passed here; Rank, Settlemented and UtcTime
        // keep their defaults.
        AzureHelperManager.MergeUpdateEntity(TableName, _ChampionshipsConfig.partitionKey, id, new ChampionshipsUser
        {
            Score = score,
            Name = name
        });
    }

    /// <summary>
    ///     Settlement
    /// </summary>
    /// <param name="id"> 传入id </param>
    public static void Settlement(string id)
    {
        if (_ChampionshipsConfig == null)
        {
            return;
        }

        // Passes an entity with only Settlemented set to true for this id. Score and Name in it
        // stay at their defaults.
        AzureHelperManager.MergeUpdateEntity(TableName, _ChampionshipsConfig.partitionKey, id, new ChampionshipsUser {Settlemented = true});
    }

    /// <summary>
    ///     GetChampionshipsConfig
    /// </summary>
    private static void GetChampionshipsConfig()
    {
    }

    /// <summary>
    ///     GetChampionshipsData
    /// </summary>
    private static void GetChampionshipsData()
    {
        if (_ChampionshipsConfig == null)
        {
            return;
        }

        // The filter matches each row whose PartitionKey equals the configured key; for example,
        // key "s1" gives PartitionKey eq 's1'.
        AzureHelperManager.QueryEntities(TableName, string.Format("PartitionKey eq '{0}'", _ChampionshipsConfig.partitionKey), xml =>
        {
        });
    }
}

public class ChampionshipsUser
{
    public string Name;

    public int Rank;

    public int Score;

    public bool Settlemented;

    public DateTime UtcTime;
}
