using UnityEngine;
using UnityEngine.UI;

public class DailyBonusDayController : MonoBehaviour {

    public Text dayText;
    public Image bounsImage;
    public Text countText;
    public GameObject Compeleted;
    public GameObject shang;
    int day;

    /// <summary>
    /// day is this cell's number, claimedDay the claimed day count; cells up to claimedDay show as done
    /// and the cell equal to claimedDay is highlighted. The animator flag is accepted but not read.
    /// </summary>
    internal void CreateDay(int day, int claimedDay, int bonusCount, Sprite sprite, bool animator)
    {
        bounsImage.sprite = sprite;
        countText.text = string.Format("{0}", bonusCount);
        dayText.text = string.Format(LocalizationHelper.GetLocalizationString("Day {0}"), day);
        Compeleted.SetActive(day <= claimedDay);
        shang.SetActive(day == claimedDay);
    }

}
