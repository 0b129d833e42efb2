using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The attire of one type, in the order the pig scene pages through it. Index -1 is the free
/// default look, whose key is "".
/// </summary>
[Serializable]
public class PigAttireTypeConfig
{
    public List<PigAttire> Attires;

    public int GetCount()
    {
        return Attires.Count;
    }

    public string GetKey(int index)
    {
        if (index < 0)
            return string.Empty;
        return Attires[index].Key;
    }

    public PigAttire Get(string key)
    {
        return Attires.Find(p => p.Key == key);
    }

    public int GetIndex(string key)
    {
        return Attires.FindIndex(p => p.Key == key);
    }

    /// <summary>
    /// Items not yet looked at in the pig scene (the badges).
    /// </summary>
    public int GetViewCount()
    {
        return Attires.Count(p => !PigData.CurData.Viewed.Contains(p.Key));
    }
}
