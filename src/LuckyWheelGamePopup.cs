/*
 * Jewel-paid lucky wheel. Start writes each segment's weight and coin amount into the child
 * elements, in the same order as the two arrays. A spin costs 3 jewels. The wheel component picks
 * a segment and calls WheelGameSpinFinished with its index; that method reads the amount back from
 * the segment's text, adds a scene bonus, pays the coins, plays the win effects and closes the
 * popup after 1.5 seconds. With fewer than 3 jewels, the popup closes and the jewel shop and the
 * wheel are queued.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using I2.MiniGames;

public class LuckyWheelGamePopup : MonoBehaviour
{
    public Animator Light_Animator;
    public Sprite[] Icons;
    public AudioClip Audio_WheelRotate;
    public AudioClip Audio_WheelWin;
    public Transform WheelGame;
    public Transform Elements;
    public Button Btn_Spin;
    public Text Text_Add;
    public Text Text_RewardCount;
    public Image Image_RewardIcon;
    public AudioSource m_AudioSource;

    bool isSpinging;
    int Reward;
    int RewardAdd;
    /// <summary>
    /// Index i of both arrays describes child i of Elements, so Elements needs at least eight
    /// children. The weights add up to 200.
    /// </summary>
    float[] probalitys = new float[8] { 2, 8, 80, 5, 1, 70, 4, 30 };
    int[] coins = new int[8] { 500, 50, 20, 100, 1000, 30, 200, 40 };

    void Start()
    {
        for (int i = 0; i < probalitys.Length; i++)
        {
            Elements.GetChild(i).GetComponent<PrizeWheel_Reward>().Probability = probalitys[i];
            Transform reward = Elements.GetChild(i).GetChild(0);
            reward.GetChild(1).GetComponent<Text>().text = coins[i].ToString();
        }

        UpdateUI();
    }

    void UpdateUI()
    {
        // Nothing here re-enables the button; after a spin the popup closes on its own.
        if(isSpinging)
        {
            Btn_Spin.interactable = false;
        }

        Text_RewardCount.text = Reward.ToString();
        Text_Add.text = string.Format("+{0}", RewardAdd);
    }

    public void WheelGameSpinFinished(int index)
    {
        Transform reward = Elements.GetChild(index).GetChild(0);
        string icon = reward.GetChild(0).name;

        // The reward is parsed back from the label that Start wrote, so this text and coins[] must
        // stay in step.
        string amount = reward.GetChild(1).GetComponent<Text>().text;

        Reward = Helper.GetIntNumber(amount);

        // The bonus is rounded up: a 50-coin win with a Beach group "3" factor of 0.1 gives
        // ceil(5.0) = 5, for 55 in total; with 0.15 it gives ceil(7.5) = 8.
        RewardAdd = Mathf.CeilToInt(Reward * SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupReward("3"));

        // Coins are added only for segments whose first child's name contains "coin"; the success
        // display below depends only on Reward being above 0.
        if (icon.Contains("coin"))
        {
            PlayerData.CurPlayerData.CoinCount += Reward + RewardAdd;
            AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);

            Image_RewardIcon.sprite = Icons[0];
        }

        if (Reward > 0)
            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, Reward + RewardAdd, new Vector3(0, 450, 0), true);
        isSpinging = false;

        UpdateUI();

        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            m_AudioSource.clip = Audio_WheelWin;
            m_AudioSource.loop = false;
            m_AudioSource.Play();
        }

        Light_Animator.SetTrigger("REWARD");

        ZENVETOAnalyticsManager.LogAppEvent("Spin_Lucky_Wheel", new ZENVETOAnalyticsParameter("Coins", Reward), new ZENVETOAnalyticsParameter("Type", "UseJewel"));

        // Btn_Close cancels this pending call so that Close is not called a second time.
        Invoke("DelayClose", 1.5f);
    }

    void DelayClose()
    {
        GetComponent<Popup>().Close();
    }

    void DoSpin()
    {
        // The very first spin calls StartSpinning(1) and then saves the flag, so every later spin
        // uses the parameterless StartSpinning.
        if (MyStateManager.GetInt("LuckyWheelGamePopup") == 1)
        {
            WheelGame.GetComponent<PrizeWheel>().StartSpinning();
        }
        else
        {
            WheelGame.GetComponent<PrizeWheel>().StartSpinning(1);
            MyStateManager.SetInt("LuckyWheelGamePopup", 1);
            MyStateManager.Save();
        }
        isSpinging = true;
        Reward = 0;
        RewardAdd = 0;
        UpdateUI();

        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            m_AudioSource.clip = Audio_WheelRotate;
            m_AudioSource.loop = true;
            m_AudioSource.Play();
        }

        Light_Animator.Play("Wheel_Lights");

        AchievementManager.Instance.RecordAchievement(AchievementType.LittleGame_Wheel_Play_Count, 1);

        // The daily challenge item is fetched only when DailyChallengeRecordIfNeed returns true.
        if (MyGameConfig.Instance.DailyChallengeRecordIfNeed(DailyChallengeType.Spin_Wheel, 1))
        {
            PlayScene.instance.GetDailyChallengeItem();
        }
    }

    public void Btn_Close()
    {
        CancelInvoke("DelayClose");
        GetComponent<Popup>().Close();
    }

    public void Btn_DoSpin()
    {
        if (PlayerData.CurPlayerData.JewelCount >= 3)
        {
            CollectData.Get().UseJewelCount += 3;
            CollectData.Get().Save();

            // Jewels are deducted and saved before the spin starts; the jewel-spin counter is
            // increased and saved afterwards.
            PlayerData.CurPlayerData.JewelCount -= 3;
            PlayScene.instance.UpdateUIAmount(PropCoinGetType.Jewel);
            UpdateUI();
            DoSpin();
            CollectData.Get().WheelNumberOfTimesToPlayUseJewel++;
            CollectData.Get().Save();
        }
        else
        {
            GetComponent<Popup>().Close();
            MySceneManager.Get().TryPopUIFirst("CommonBuyJewelsPopup", null);
            // Queues the jewel shop and then the wheel again, with "Play" as its parameter.
            MySceneManager.Get().TryPopUIFirst("LuckyWheelGamePopup", "Play");
        }
    }
}
