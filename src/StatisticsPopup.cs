/*
 * Updates derived counters in CollectData, then copies player and collected statistics into the
 * popup's labels once, on Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class StatisticsPopup : MonoBehaviour
{
    public Text _Jibie;
    public Text _GetCoin;//总得金额
    public Text _UseCoin;//总消费金额
    public Text _PrizeCount;//抓中娃娃
    public Text _SprideCount;//蜘蛛玩耍次数
    public Text _LongCount;//推金次数
    public Text _WheelCount;//女巫盘玩耍次数
    public Text _SwimmingRingCount;
    public Text _SlotCount;
    public Text _DropPrizeCount;
    public Text _UseJewelCount;
    // Use this for initialization
    void Start()
    {
        // Called before any field is read, so whatever counts these calls update appear in the
        // labels below.
        CollectData.Get().DoPrizeCount();
        CollectData.Get().CheckDropPrize();
        // The first label gets a localized heading instead of a number.
        _Jibie.text = LocalizationHelper.GetLocalizationString("Statistics");
        _GetCoin.text = PlayerData.CurPlayerData.CoinGetCount.ToString();
        _UseCoin.text = PlayerData.CurPlayerData.CoinInCount.ToString();
        _PrizeCount.text = CollectData.Get().GetPrizeCount.ToString();
        _DropPrizeCount.text = CollectData.Get().DropPrizeCount.ToString();
        _SprideCount.text = CollectData.Get().SpiderNumberOfTimesToPlay.ToString();
        _LongCount.text = CollectData.Get().PushPlateNumberOfTimesToPlay.ToString();
        // The wheel figure adds coin plays and jewel plays into one number.
        _WheelCount.text = (CollectData.Get().WheelNumberOfTimesToPlay + CollectData.Get().WheelNumberOfTimesToPlayUseJewel).ToString();
        _SwimmingRingCount.text = CollectData.Get().SwimmingRingNumberOfTimesToPlay.ToString();
        _SlotCount.text = CollectData.Get().SlotNumberOfTimesToPlay.ToString();
        _UseJewelCount.text = CollectData.Get().UseJewelCount.ToString();
    }
}
