using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attire sets, from Resources "Pig/GroupAttireConfigs".
/// </summary>
[System.Serializable]
public class GroupAttireConfigs
{
    public List<GroupAttireConfig> Groups;

    static GroupAttireConfigs groupAttireConfigs = null;

    public static GroupAttireConfigs GetGroupAttireConfigs()
    {
        if (groupAttireConfigs == null)
        {
            groupAttireConfigs = JsonUtility.FromJson<GroupAttireConfigs>(ZENVETOFile.ReadFromRescoures("Pig/GroupAttireConfigs"));
        }
        return groupAttireConfigs;
    }

    /// <summary>
    /// The set that key belongs to, or null (always for "", the default look).
    /// </summary>
    public GroupAttireConfig Find(PigAttireType type, string key)
    {
        return Groups.Find(p => p.GetKey(type) == key);
    }

    /// <summary>
    /// The set whose three pieces are all worn, or null: IsOn with the worn clothes as the
    /// "preview" compares all three worn keys.
    /// </summary>
    public GroupAttireConfig GetUseGroup()
    {
        return Groups.Find(p => p.IsOn(PigAttireType.Clothes, PigData.CurData.GetUseAttireKey(PigAttireType.Clothes)));
    }

    /// <summary>
    /// The bonus multiplier of the worn set, 1 when no set is worn.
    /// </summary>
    public int GetInfoCount(AttireRewardType type)
    {
        GroupAttireConfig group = GetUseGroup();
        if (group == null)
            return 1;
        switch (type)
        {
            case AttireRewardType.Video:
                return group.Video;
        }
        return 1;
    }
}
