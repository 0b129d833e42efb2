using System;

/// <summary>
/// One hat, pair of glasses or clothes. Key names the model (Resources "Pig/Attire/&lt;Key&gt;") and
/// is unique over all types; Title is a localization key. Level unlocks it for Jewel jewels, and
/// while worn it adds Exp percent to the experience won.
/// </summary>
[Serializable]
public class PigAttire
{
    public string Key;
    public string Title;
    public int Level;
    public int Jewel;
    public int Exp;

    public string GetRewardDescribe()
    {
        if (Exp <= 0)
            return string.Empty;
        return LocalizationHelper.GetLocalizationString("Exp +") + Exp + "%";
    }
}
