using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of one hat, glasses and clothes. Worn together they add Exp percent to the experience
/// won and multiply the video reward by Video. Title and Des are localization keys; Des is a
/// format string taking Exp and Video.
/// </summary>
[Serializable]
public class GroupAttireConfig
{
    public string Title;
    public string Des;
    public string Hat;
    public string Glass;
    public string Clothes;
    public int Exp;
    public int Video;

    public string GetKey(PigAttireType type)
    {
        return type == PigAttireType.Hat ? Hat : type == PigAttireType.Glass ? Glass : Clothes;
    }

    /// <summary>
    /// Whether all three pieces are on the pig, with key on in place of the worn piece of type
    /// (the one being previewed).
    /// </summary>
    public bool IsOn(PigAttireType type, string key)
    {
        foreach (PigAttireType t in Enum.GetValues(typeof(PigAttireType)))
        {
            if (!IsPieceOn(t, type, key))
                return false;
        }
        return true;
    }

    bool IsPieceOn(PigAttireType piece, PigAttireType type, string key)
    {
        return GetKey(piece) == (piece == type ? key : PigData.CurData.GetUseAttireKey(piece));
    }

    public string GetTitle()
    {
        return LocalizationHelper.GetLocalizationString(Title);
    }

    /// <summary>
    /// The three pieces, each marked when it is on (the previewed key for type).
    /// </summary>
    public string GetAttireInfo(PigAttireType type, string key)
    {
        List<string> lines = new List<string>();
        foreach (PigAttireType t in Enum.GetValues(typeof(PigAttireType)))
        {
            string title = LocalizationHelper.GetLocalizationString(PigConfig.GetPigConfig().GetPigAttireTypeConfig(t).Get(GetKey(t)).Title);
            lines.Add((IsPieceOn(t, type, key) ? "√ " : "  ") + title);
        }
        return string.Join("\n", lines.ToArray());
    }

    /// <summary>
    /// The set bonus, headed by whether it is active with this preview.
    /// </summary>
    public string GetDes(PigAttireType type, string key)
    {
        string state = LocalizationHelper.GetLocalizationString(IsOn(type, key) ? "Set bonus active" : "Wear all three for the set bonus");
        return state + "\n" + string.Format(LocalizationHelper.GetLocalizationString(Des), Exp, Video);
    }
}
