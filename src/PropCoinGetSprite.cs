/*
 * Serializable pairing of a prop or coin type with its icon, looked up by PropCoinGetTip.
 */
using System;
using UnityEngine;

[Serializable]
public class PropCoinGetSprite
{
    public PropCoinGetType Type;
    public Sprite Image;
}
