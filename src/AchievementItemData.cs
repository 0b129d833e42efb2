using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementItemData
{
    public int Count;
    /// <summary>
    /// One entry per tier, so always three.
    /// </summary>
    public List<AchievementItemStatus> Status = new List<AchievementItemStatus> { new AchievementItemStatus(), new AchievementItemStatus(), new AchievementItemStatus() };
}
