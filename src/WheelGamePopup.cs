/*
 * Runs a prize wheel popup. Start writes weights and coin amounts into the wheel's slot children,
 * and Btn_DoSpin records the play and starts the spin. The wheel reports the landing slot to
 * WheelGameSpinFinished, which reads the amount back from the slot label, adds a scene bonus and
 * credits coins. After 1.5 s the popup closes and hands over to "LuckyWheelGamePopup".
 */
using UnityEngine;
using UnityEngine.UI;
using I2.MiniGames;

public class WheelGamePopup : MonoBehaviour 
{	
	public Animator Light_Animator;
	public Sprite[] Icons;
	
	public AudioClip Audio_WheelRotate,Audio_WheelWin;
	
	public Transform WheelGame;	
	public Transform Elements;
	public Button Btn_Spin;
	public Text Text_Add;
	public Text Text_RewardCount;
	public Image Image_RewardIcon;

	public AudioSource m_AudioSource;

	bool isSpinging = false;
	int Reward = 0;
	int RewardAdd = 0;

    /// <summary>
    /// These are parallel arrays indexed by slot. Elements needs at least eight children, each with
    /// a PrizeWheel_Reward and a first child whose second child holds a Text.
    /// </summary>
    int[] probalitys = { 5, 4, 4, 8, 3, 2, 6, 3 };
    int[] coins = { 40, 10, 5, 20, 80, 5, 30, 10 };
	
	void Start () 
	{
        for (int i = 0; i < probalitys.Length; i++)
        {
            Elements.GetChild(i).GetComponent<PrizeWheel_Reward>().Probability = probalitys[i];
            Transform reward = Elements.GetChild(i).GetChild(0);
            reward.GetChild(1).GetComponent<Text>().text = coins[i].ToString();
        }
		UpdateUI();
	}

	/// <summary>
	/// This only ever disables the spin button; nothing in this class enables it again.
	/// </summary>
	void UpdateUI()
	{
		if(isSpinging)
		{
			Btn_Spin.interactable = false;
		}
		Text_RewardCount.text = Reward.ToString();
		Text_Add.text = string.Format("+{0}", RewardAdd);
	}
	
	public void WheelGameSpinFinished (int index)
	{
		// The amount is parsed from the slot's label text, not from the coins array, so what is
		// shown is what gets paid.
		Transform reward = Elements.GetChild(index).GetChild(0);
		string icon = reward.GetChild(0).name;
		string amount = reward.GetChild(1).GetComponent<Text>().text;
		Reward = Helper.GetIntNumber(amount);

        // The bonus is rounded up: if the Beach scene's group "3" value were 0.15, a reward of 10
        // would give 1.5, rounded up to 2.
        RewardAdd = Mathf.CeilToInt((Reward * SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupReward("3")));

        // Coins are credited only when the slot's icon child has a name containing "coin".
        if (icon.Contains("coin"))
		{	
            PlayerData.CurPlayerData.CoinCount += (Reward + RewardAdd);
            AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);
			Image_RewardIcon.sprite = Icons[0];
		}
		
		// The success display and CoinGetCount count any positive reward, whatever the icon.
		if(Reward>0)
		{
            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, Reward + RewardAdd, new Vector3(0, 450, 0), true);
            PlayerData.CurPlayerData.CoinGetCount += (Reward + RewardAdd);
		}
		
		isSpinging = false;
		UpdateUI();

		if(PlayerData.CurPlayerData.MusicSwitch)
		{
			m_AudioSource.clip = Audio_WheelWin;
			m_AudioSource.loop = false;
			m_AudioSource.Play();
		}
		
		Light_Animator.SetTrigger("REWARD");
		Invoke("DelayClose", 1.5f);
        ZENVETOAnalyticsManager.LogAppEvent("Spin_Lucky_Wheel", new ZENVETOAnalyticsParameter("Coins", Reward), new ZENVETOAnalyticsParameter("Type", "Collect"));
	}

	void DelayClose()
	{
		GetComponent<Popup>().Close();
		MySceneManager.Get().TryPopUIFirst("LuckyWheelGamePopup", "Play", null);
	}
	
	void DoSpin()
	{
        // The very first spin, tracked by a saved flag, passes 6 to StartSpinning; every later
        // spin uses the default call.
        if (MyStateManager.GetInt("WheelGamePopup") == 1)
        {
            WheelGame.GetComponent<PrizeWheel>().StartSpinning();
        }
        else
        {
            WheelGame.GetComponent<PrizeWheel>().StartSpinning(6);
            MyStateManager.SetInt("WheelGamePopup", 1);
            MyStateManager.Save();
        }
		isSpinging = true;
		Reward = 0;
		RewardAdd = 0;
		UpdateUI();
		
		if(PlayerData.CurPlayerData.MusicSwitch)
		{
			m_AudioSource.clip = Audio_WheelRotate;
			m_AudioSource.loop = true;
			m_AudioSource.Play();
		}
		
		Light_Animator.Play("Wheel_Lights");

		AchievementManager.Instance.RecordAchievement(AchievementType.LittleGame_Wheel_Play_Count, 1, false);
		if (MyGameConfig.Instance.DailyChallengeRecordIfNeed(DailyChallengeType.Spin_Wheel, 1))
		{
			PlayScene.instance.GetDailyChallengeItem();
		}
	}

	public void Btn_DoSpin()
	{
		// Counts the play, saves it and clears the scene's charge count before starting the spin.
		CollectData.Get().WheelNumberOfTimesToPlay++;
        CollectData.Get().Save();
		SceneData.GetSceneData().WheelGameChargeCount = 0;
		UpdateUI();
		DoSpin();
	}
}
