/*
 * One achievement row. It holds its UI references plus the type and tier index set by the list
 * popup, and pays out that tier's reward when the claim button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPopupItem : MonoBehaviour
{
    public Image Icon;
    public Image RewardIcon;
    public Image TargetBar;
    public Text Title;
    public Text Desc;
    public Text TargetText;
    public Text RewardAmountText;
    public GameObject Complete;
    public GameObject Reward;
    public Button GotButton;

    [HideInInspector]
    public AchievementType Type;
    [HideInInspector]
    public int CurAchievementIndex;
    
    void Start()
    {

    }

    public void Btn_GetReward()
    {
        // Clicks are ignored until the bar is full, and again once the finished overlay shows.
        if (TargetBar.fillAmount < 1)
            return;
        if (Complete.activeSelf)
            return;
        
        var data = AchievementData.Current().Data[Type];
        // Pays only a completed, unclaimed tier by adding RewardCount to coins or jewels; other
        // reward types credit nothing but are still marked claimed.
        if (data.Status[CurAchievementIndex].IsComplete && !data.Status[CurAchievementIndex].IsGotReward)
        {
            var config = AchievementManager.Instance.Config.Achievements[Type];
            switch (config.TargetAndRewards[CurAchievementIndex].RewardType)
            {
                case AchievementRewardType.Coin:
                    PlayerData.CurPlayerData.CoinCount += config.TargetAndRewards[CurAchievementIndex].RewardCount;
                    MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, config.TargetAndRewards[CurAchievementIndex].RewardCount);
                    break;
                case AchievementRewardType.Jewel:
                    PlayerData.CurPlayerData.JewelCount += config.TargetAndRewards[CurAchievementIndex].RewardCount;
                    MySceneManager.Get().ShowBuySuccess(ShopItemType.Jewel, config.TargetAndRewards[CurAchievementIndex].RewardCount);
                    break;
            }

            data.Status[CurAchievementIndex].IsGotReward = true;
            PlayScene.instance.AchievementNewAmountUpdate();

            // The object three parents up must hold AchievementPopup; SendMessage calls
            // MyMesgNextAchievement by name, so the hierarchy depth and the method name must stay
            // in step.
            transform.parent.parent.parent.SendMessage("MyMesgNextAchievement", Type);
        }
    }

}

/// <summary>
/// Inspector pairs that map an achievement or reward type to an icon; the list popup searches these
/// arrays.
/// </summary>
[System.Serializable]
public class AchievementPopupItemIconSprite
{
    public AchievementType Type;
    public Sprite Image;
}

[System.Serializable]
public class AchievementPopupItemRewardIconSprite
{
    public AchievementRewardType Type;
    public Sprite Image;
}
