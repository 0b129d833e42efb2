using System;
using UnityEngine;

/// <summary>
/// One coin on the table as PlayScene.StoreData saves it and RestoreDataIfNeed puts it back.
/// </summary>
[Serializable]
public class CoinStore
{
    public Coin_Type Type;
    public bool IsGet;
    public bool IsSpecialEffectDid;
    public bool IsOnPlate;
    public bool Invalid;
    public Vector3 Position;
    public Vector3 EulerAngles;
    public Vector3 Velocity;
    public Vector3 AngularVelocity;
}
