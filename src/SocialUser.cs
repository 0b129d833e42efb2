using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable for JsonUtility and the inspector, which handle public fields only. JsonUtility
/// does not serialize DateTime, so birthday is not kept in JSON.
/// </summary>
[Serializable]
public class SocialUser
{

    /// <summary>
    /// 玩家Id
    /// </summary>
    public string id;
    /// <summary>
    /// 姓名
    /// </summary>
    public string name;





    /// <summary>
    /// 頭像連結
    /// </summary>
    public string picture;


    /// <summary>
    /// 生日
    /// </summary>
    public DateTime birthday;

    /// <summary>
    /// 電子信箱
    /// </summary>
    public string email;

    /// <summary>
    /// 姓別
    /// </summary>
    public string gender;



    /// <summary>
    /// A parameterless constructor lets serializers create an instance before filling its fields.
    /// </summary>
    public SocialUser()
    {

    }


    /// <summary>
    /// 取得產生的頭像
    /// </summary>
    /// <param name="callBack"></param>
    public void GetSprite(Action<Sprite> callBack)
    {
        // picture holds the image URL. The sprite comes back through callBack, not as a return
        // value.
        Coroutiner.LoadImgFromURL(this.picture, callBack);
    }
}

/// <summary>
/// 取得玩家列表
/// </summary>
[Serializable]
public class HighscoreResults
{
    /// <summary>
    /// Ranking rows for the leaderboard.
    /// </summary>
    public SocialUserScore[] userScores;
    /// <summary>
    /// The current player's own entry, kept apart from userScores.
    /// </summary>
    public SocialUserScore _Self;

}

/// <summary>
/// Inherits id, name and picture, so a ranking row can load its avatar with GetSprite.
/// </summary>
[Serializable]
public class SocialUserScore : SocialUser
{
    /// <summary>
    /// Score shown on the leaderboard.
    /// </summary>
    public int user_score;

    /// <summary>
    /// Position of this row in the ranking.
    /// </summary>
    public int rank;
}
