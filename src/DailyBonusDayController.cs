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
    /// day is this cell's number, xday the claimed day count; cells up to xday show as done and the
    /// cell equal to xday is highlighted. The animator flag is accepted but not read.
    /// </summary>
    internal void CreateDay(int day, int xday, int _DailyBounsCount, Sprite sprite, bool animator)
    {
        bounsImage.sprite = sprite;
        countText.text = string.Format("{0}", _DailyBounsCount);
        dayText.text = string.Format(LocalizationHelper.GetLocalizationString("Day {0}"), day);
        Compeleted.SetActive(day <= xday);
        shang.SetActive(day == xday);
    }

}
