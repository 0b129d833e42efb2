/*
 * Serializable pairing of a level-up reward type with its sprite, set in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelUpRewardSprite
{
    public LevelUpRewardType Type;
    public Sprite Image;
}
