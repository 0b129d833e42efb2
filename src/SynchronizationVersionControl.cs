/*
 * Copies a user record's level, coin and jewel counts, and experience progress into text labels
 * and a fill image.
 */
using UnityEngine;
using UnityEngine.UI;
public class SynchronizationVersionControl : MonoBehaviour 
{
    public Text _LevelText;
    public Text _LevelJinduText;
    public Text _CoinText;
    public Text _JewelText;
    public Image _LevelJinduImage;

    public void UpdateUIBy(SynchronizationUserData user)
    {
        _LevelText.text = user.Level + string.Empty;
        _CoinText.text = user.Coins + string.Empty;
        _JewelText.text = user.Jewel + string.Empty;

        // CurExpPercent is treated as a 0–1 fraction: 0.4567 shows "45.67%" and fills 45.67% of
        // the bar.
        _LevelJinduText.text = (user.CurExpPercent * 100.0f).ToString("F2") + "%";
        _LevelJinduImage.fillAmount = user.CurExpPercent;
    }
}
