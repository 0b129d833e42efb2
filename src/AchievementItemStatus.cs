/*
 * Tracks whether one achievement tier is completed and its reward claimed.
 */
using System;

[Serializable]
public class AchievementItemStatus
{
    public bool IsComplete;
    public bool IsGotReward;
}
