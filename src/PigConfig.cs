using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The attire table, from Resources "Pig/PigConfig".
/// </summary>
[Serializable]
public class PigConfig
{
    public PigAttireTypeConfig Hat;
    public PigAttireTypeConfig Glass;
    public PigAttireTypeConfig Clothes;

    const string fileName = "__COIN_DOZER_PIG_PigConfig";
    static PigConfig pigConfig = null;

    /// <summary>
    /// Read once per run; the stored copy is replaced when the bundled file differs from it.
    /// </summary>
    public static PigConfig GetPigConfig()
    {
        if (pigConfig == null)
        {
            string text = ZENVETOFile.ReadFromRescoures("Pig/PigConfig");
            if (MyStateManager.GetString(fileName) != text)
            {
                MyStateManager.SetString(fileName, text);
                MyStateManager.Save();
            }
            pigConfig = JsonUtility.FromJson<PigConfig>(MyStateManager.GetString(fileName));
        }
        return pigConfig;
    }

    public PigAttireTypeConfig GetPigAttireTypeConfig(PigAttireType type)
    {
        switch (type)
        {
            case PigAttireType.Hat:
                return Hat;
            case PigAttireType.Glass:
                return Glass;
            default:
                return Clothes;
        }
    }

    /// <summary>
    /// Owned items first, then those the level allows, then the locked ones; the file order is kept
    /// within each group.
    /// </summary>
    public void SortByLockState()
    {
        foreach (PigAttireType type in Enum.GetValues(typeof(PigAttireType)))
        {
            var config = GetPigAttireTypeConfig(type);
            config.Attires = config.Attires.OrderBy(p => PigData.CurData.GetAttire(type, p.Key) ? 0 : PlayerData.CurPlayerData.Level >= p.Level ? 1 : 2).ToList();
        }
    }

    /// <summary>
    /// Whether any attire unlocks at exactly this level.
    /// </summary>
    public bool ByLevel(int level)
    {
        return Hat.Attires.Concat(Glass.Attires).Concat(Clothes.Attires).Any(p => p.Level == level);
    }

    /// <summary>
    /// The key of the type's attire that unlocks at this level, or "" (the default look).
    /// </summary>
    public string ByLevel(int level, PigAttireType type)
    {
        var attire = GetPigAttireTypeConfig(type).Attires.Find(p => p.Level == level);
        return attire == null ? string.Empty : attire.Key;
    }

    /// <summary>
    /// Experience bonus in percent: the worn items' own bonuses plus that of a fully worn set.
    /// </summary>
    public int AddExp()
    {
        int exp = 0;
        foreach (PigAttireType type in Enum.GetValues(typeof(PigAttireType)))
        {
            var attire = GetPigAttireTypeConfig(type).Get(PigData.CurData.GetUseAttireKey(type));
            if (attire != null)
                exp += attire.Exp;
        }
        var group = GroupAttireConfigs.GetGroupAttireConfigs().GetUseGroup();
        if (group != null)
            exp += group.Exp;
        return exp;
    }
}
