using System;
using UnityEngine;

/// <summary>
/// One prize on the table as PlayScene.StoreData saves it and RestoreDataIfNeed puts it back.
/// </summary>
[Serializable]
public class PrizeStore
{
    public int GroupID;
    public int ItemID;
    public bool IsGet;
    public bool Invalid;
    public Vector3 Position;
    public Vector3 EulerAngles;
    public Vector3 Velocity;
    public Vector3 AngularVelocity;
}
