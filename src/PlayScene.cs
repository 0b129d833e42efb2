/*
 * Runs the coin-pusher play screen. It spawns coins and prizes into the 3D scene, tracks each one
 * in CoinsOnPlay or PrizesOnPlay, and refreshes the HUD every frame. Start either lays out a fresh
 * board (FirstInitDataIfNeed) or rebuilds the saved one (RestoreDataIfNeed). StoreData writes the
 * live objects back into SceneData and saves; it runs on pause, on quit and before each scene
 * switch. Each frame, Update reads a tap and drops a coin through GenerateCoin, which is limited
 * by a cooldown budget, then removes fallen objects and plays queued effects: big coins, shakes
 * and rains. The button handlers spend props from PlayerData and open popups through
 * MySceneManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Holds the Inspector-wired references and the per-session counters. Anything that must survive a
/// restart is written to PlayerData or SceneData rather than kept only in these fields.
/// </summary>
public class PlayScene : MonoBehaviour
{
	public Canvas Canvas;
	/// <summary>
	/// Start overwrites both friction values of this material from the numeric config, so any
	/// values set in the Inspector are replaced at runtime.
	/// </summary>
	public PhysicMaterial CoinPhysicsMat;

	/// <summary>
	/// While its IsBusy is true, tap input and HandleSpecialCoin are suspended, and UpdateUI shows
	/// its remaining time in whole seconds.
	/// </summary>
	public Spider SpiderScript;
	public GameObject DailyChallenge;
	public ProgressBar ExpProgressBar;

    public MyHelpStepControl MyHelpControl;

    [Header("场景")]
    public BaseScene Scene3D;

	[Header("Transform")]
    public Transform Transform_2dLevel;
    public Transform Transform_2dCarrot;
    public Transform Transform_2dLongPush;
    public Transform Transform_2dSlots;
    public Transform Transform_2dSpider;
    public Transform Transform_2dWheel;
    public Transform Transform_2dDailyChallenge;
    public Transform Trasnform_2DJewelBar;
    public Transform Transform_Achievement;
    public Transform Transform_AchievementNewAmount;
    public Transform Transform_2dFacebookGiftAmount;
    public Transform Transform_2dPigAttireBtn;

    [Header("Text")]
    public Text Text_attire_count;
    public Text Text_coin_count;
    public Text Text_jewel_count;
    public Text Text_level;
    public Text Text_NextCoinIn;
    public Text Text_CurGetCoinsCount;
    public Text Text_spiderCount;
    public Text Text_carrotCount;
    public Text Text_longPushCount;
    public Text Text_SlotGameCount;
    public Text Text_WheelGameChargeCount;
    public Text Text_SpiderRemainTime;
    public Text Text_FacebookGiftCount;
    public Text Text_Exp;


	[Header("Image")]
    public Image TapHereTip;
    public Image SpriderTip;
    public Image Image_DailyChallengeFill;
    public Image Image_WheelGameFill;
    /// <summary>
    /// One image per drop slot. UpdateUI enables the first _have_coin_in_count of them and disables
    /// the rest.
    /// </summary>
    public Image[] Images_coins_in;
    /// <summary>
    /// GetLevelUpRewardSprite uses LINQ First on this array, so there must be an entry for every
    /// LevelUpRewardType that can be rolled, or that call throws.
    /// </summary>
    public LevelUpRewardSprite[] LevelUpRewardSprites;
    public Image PrizeCabinetNewImage;
    public Image AchievementLockImage;
	
	[Header("Button")]
	public Button SettingButton;
	public Button FacebookButton;

    [Header("组合道具使用")]
    public GroupPropUseTipPopup GroupPropUseTipPopup;

	/// <summary>
	/// Countdown in seconds to the next queued big coin. After each spawn it is reset to the same
	/// setting.
	/// </summary>
	float _big_coin_generate_cd = GameSetting.TIME_BIG_COIN_SPAWN_DELAY;
	/// <summary>
	/// Countdown in seconds to the next queued shake. It resets the same way as the big-coin timer.
	/// </summary>
	float _do_shake_cd = GameSetting.TIME_SHAKE_SPAWN_DELAY;

	/// <summary>
	/// Holds one remaining-cooldown entry per recent drop. When an entry expires, ControlTheCoinIn
	/// removes it and returns one slot to _have_coin_in_count. The two values together cap the
	/// drops made inside one cooldown window at COIN_IN_ONE_TIME_MAX_COUNT.
	/// </summary>
	List<float> _coin_in_cd_list;
	/// <summary>
	/// Drops available right now. It starts at the maximum, GenerateCoin decrements it, and expired
	/// cooldowns increment it.
	/// </summary>
	int _have_coin_in_count;
	
    [HideInInspector]
	public bool m_Pause;

	[HideInInspector]
	public int m_Cur_PropCoin_Count;
    [HideInInspector]
    public int m_Cur_SilverCoin_Count;
    [HideInInspector]
    public int m_Cur_Number_Count;

	/// <summary>
	/// Coins gained during the current "+N" display window, counted in drop units because
	/// ShowCurGetCoinsUI divides by representativeCoins.
	/// </summary>
	int m_CurGetCoinCount;
	/// <summary>
	/// Seconds left to show the "+N" text. When it runs out, UpdateUI hides the text and resets the
	/// count.
	/// </summary>
	float m_CurGetCoinTextShowTime;
    /// <summary>
    /// Counts seconds only once the player has reached the achievement unlock level. StoreData and
    /// Play_Btn_Achievement report it as Time_Play and then zero it.
    /// </summary>
    float m_PlayTime;

    [HideInInspector]
    public List<GameObject> CoinsOnPlay;
    [HideInInspector]
    public List<GameObject> PrizesOnPlay;

	Animator wheelButtonAnimator;
	Animator ghostButtonAnimator;
	
	/// <summary>
	/// Seconds since the last rain coin. HandleSpecialCoin sets it back to 0 after each spawn.
	/// </summary>
	float m_CurCoinRainTime = 0;
	float m_CurCoinJewelRainTime = 0;
	
	/// <summary>
	/// In-memory copy of the Ticks stored in PlayerData. Each frame it is compared with
	/// DateTime.Now to detect that the daily challenge has expired.
	/// </summary>
	DateTime m_DailyChallengeBeginTime;
	DateTime m_GhostCollectionBeginTime;

    /// <summary>
    /// Assigned in Start, not Awake, so other scripts' Awake methods cannot rely on it yet.
    /// </summary>
    public static PlayScene instance;

	/// <summary>
	/// Latch that keeps the wheel popup from being scheduled more than once while the charge stays
	/// at or above the trigger. GetWheelGameCoin clears it once the charge drops below.
	/// </summary>
	bool WheelGameIsShowing;

	/// <summary>
	/// Counts taps made without enough coins. A successful drop resets it.
	/// </summary>
	int onCoinsClickCount;

	/// <summary>
	/// True for 10 seconds after OnTips. While it is set, IntelligentPrompt shows no further tip.
	/// </summary>
	bool isTips;

	/// <summary>
	/// Set in OnDestroy so that any later StoreData call returns without touching the lists.
	/// </summary>
	bool isDestory;

	[HideInInspector]
	public int FacebookGiftCount;

	/// <summary>
	/// One-shot flag for uploading the score once logged in. OnApplicationPause clears it so the
	/// score is uploaded again after resuming.
	/// </summary>
	bool submitScore;

	bool gotFacebookGiftCount;

    [HideInInspector]
    public int CurSpecialOfferIndex;

    /// <summary>
    /// Whenever Update finds this false, it opens SpecialOfferPopup once and sets the flag back to
    /// true.
    /// </summary>
    bool showSpecialOffer = true;

    /// <summary>
    /// Limits the level-up rating prompt to once per instance of this scene.
    /// </summary>
    bool NeedShowRate = true;

    /// <summary>
    /// When coins plus prizes on the board reach this many, Update switches GroupPropUseTipPopup
    /// on.
    /// </summary>
    const int StashSpaceMax = 65;

    [HideInInspector]
    public bool showGroupProp;

    /// <summary>
    /// Builds the 3D scene in Awake so that its Transform_Coins and Transform_Prizes exist before
    /// Start spawns anything under them.
    /// </summary>
    void Awake()
    {
        Scene3D = BaseScene.Create3D(PlayerData.CurPlayerData._SceneType);
    }
	// Use this for initialization
	void Start ()
	{
        // Set before anything else in Start, so calls made later in Start can reach this object
        // through the static.
        instance = this;

        PigConfig.GetPigConfig();//update pig config if not same

        // Attire badge value: the sum of the view counts for hat, glass and clothes.
        // DoLevelUpRewards recomputes the same sum.
        int count = PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Hat).GetViewCount();
        count += PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Glass).GetViewCount();
        count += PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Clothes).GetViewCount();
        Text_attire_count.text = count + string.Empty;

        ZENVETOAnalyticsManager.LogAppEvent("JoinScene",new ZENVETOAnalyticsParameter("SceneType",PlayerData.CurPlayerData._SceneType));

        // For a non-Farm scene, shows its description tip the first time that scene type is
        // entered.
        IsNewScene();

		wheelButtonAnimator = Transform_2dWheel.GetComponent<Animator>();
		
		_coin_in_cd_list = new List<float>();
		// The drop budget starts full on every load, because pending cooldowns are not saved.
		_have_coin_in_count = GameSetting.COIN_IN_ONE_TIME_MAX_COUNT;
		
		CoinsOnPlay = new List<GameObject>();
        PrizesOnPlay = new List<GameObject>();
		
		// The stored value is 0 until a challenge has started, and RefreshDailyChallengeIfNeed
		// tests for 0 before comparing with this.
		m_DailyChallengeBeginTime = new DateTime(PlayerData.CurPlayerData.DailyChallengeBeginTime);

        // Only one of the two runs: a fresh board on first entry, otherwise a restore from the
        // saved lists.
        if(!FirstInitDataIfNeed())
		    RestoreDataIfNeed();
		
		// Applied to the shared material, so every coin using it picks up the configured friction.
		CoinPhysicsMat.staticFriction = MyGameConfig.Instance.MyNumericConfig.PhysicsStaticFriction;
		CoinPhysicsMat.dynamicFriction = MyGameConfig.Instance.MyNumericConfig.PhysicsDynamicFriction;
		
		TapHereTip.gameObject.SetActive(true);
		SpriderTip.gameObject.SetActive(false);

        DailyChallenge.SetActive(false);

        AchievementNewAmountUpdate();
        PrizeCabinetNewImage.gameObject.SetActive(false);

        Text_carrotCount.text = PlayerData.CurPlayerData.Prop_CarrotOnCount.ToString();
        Text_longPushCount.text = PlayerData.CurPlayerData.Prop_LongPushCount.ToString();
        Text_SlotGameCount.text = PlayerData.CurPlayerData.Prop_SlotGameCount.ToString();
        Text_spiderCount.text = PlayerData.CurPlayerData.Prop_SpiderCount.ToString();
        Text_jewel_count.text = PlayerData.CurPlayerData.JewelCount.ToString();

        // The Exp label is visible only when the pig bonus adds experience.
        Text_Exp.gameObject.SetActive(PigConfig.GetPigConfig().AddExp() > 0);
        Text_Exp.text = LocalizationHelper.GetLocalizationString("Exp +") + PigConfig.GetPigConfig().AddExp() + "%";

        UpdateSettingAndFacebookButtonPos();

        // Picks 1 or 2 at random.
        CurSpecialOfferIndex = UnityEngine.Random.Range(1, 3);

        if (!SocialManager.IsInitialized())
            FacebookButton.gameObject.SetActive(false);

        PlayerData.CurPlayerData.CheckRating();

        ErrorLogMananger.Laucher();

        // Once set, the slot button flag stays true. Otherwise it is switched on if CollectData
        // shows the slot game has been played before.
        if (!PlayerData.CurPlayerData.Prop_SlotGameBtn)
        {
            PlayerData.CurPlayerData.Prop_SlotGameBtn = CollectData.Get().SlotNumberOfTimesToPlay > 0;
        }
        // Must follow the flag update above, because it reads Prop_SlotGameBtn.
        UpdateUIByLevel();
	}

    /// <summary>
    /// Shows the pig attire button from level 2 and the slot button according to its flag. It is
    /// called from Start, DoLevelUpRewards and the slot popup callback.
    /// </summary>
    void UpdateUIByLevel()
    {
        Transform_2dPigAttireBtn.gameObject.SetActive(PlayerData.CurPlayerData.Level >= 2);
        Transform_2dSlots.gameObject.SetActive(PlayerData.CurPlayerData.Prop_SlotGameBtn);
    }

    /// <summary>
    /// Skips Farm. For any other scene it stores the key "scene:&lt;type&gt;" in MyStateManager, so
    /// the tip appears once per scene type.
    /// </summary>
    void IsNewScene()
    {
        if (PlayerData.CurPlayerData._SceneType == SceneType.Farm)
            return;

        string sceneKey = string.Format("{0}:{1}", "scene", PlayerData.CurPlayerData._SceneType);
        if (!MyStateManager.HasKey(sceneKey))
        {
            MyStateManager.SetString(sceneKey, sceneKey);

            MySceneManager.Get().PopUI("TipsPopup", "Play", new TipsSceneParameter(LocalizationHelper.GetLocalizationString("Beach Scene Description"))); 
        }
    }

	/// <summary>
	/// True when this scene is paused or MySceneManager reports an open popup. It gates tap input,
	/// the slot images and the special-coin queues.
	/// </summary>
	public bool IsPause()
    {
		return m_Pause || MySceneManager.Get().HavePop();
	}

    /// <summary>
    /// Returns true only when it built a fresh board, so Start then skips the restore. It lays out
    /// 5 rows by 6 columns, 30 coins in all, 0.11 apart, and then places prize 1_1.
    /// </summary>
    bool FirstInitDataIfNeed()
    {
        if (!SceneData.GetSceneData().FirstInitData)
        {
            PlayerData.CurPlayerData.MyNumberGameIsClose = true;

            SceneData.GetSceneData().FirstInitData = true;

            showSpecialOffer = true;

            float sacle = 0.11f;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Worked position: i=4, j=5 gives x = -0.275 + 0.55 = 0.275 and z = -0.47 +
                    // 0.44 = -0.03.
                    Vector3 pos = new Vector3(-0.275f, 0.011f, -0.47f) + Vector3.right * sacle * j + Vector3.forward * sacle * i;

                    GameObject coin = null;

                    // In Farm only, the third coin of the first row is a slot-game coin.
                    if (PlayerData.CurPlayerData._SceneType == SceneType.Farm && j == 2 && i == 0)
                    {
                        // Passing true skips the one-second DelayShow that LoadPrefab starts for
                        // newly dropped coins.
                        coin = LoadPrefab(Coin_Type.COIN_SLOTGAME, true);
                    }
                    else
                    {
                        coin = LoadPrefab(Coin_Type.COIN_NORMAL, true);
                    }

                    coin.transform.position = pos;
                    coin.transform.parent = Scene3D.Transform_Coins;
                    coin.GetComponent<Coin>().IsOnPlate = true;
                    CoinsOnPlay.Add(coin);
                }
            }

            int groupID = 1;
            int itemID = 1;

            string prefabPath = string.Format("{0}/PRIZE_{1}_{2}", PlayerData.CurPlayerData._SceneType.ToString(), groupID, itemID);

            GameObject prize = GameObject.Instantiate((GameObject)Resources.Load(prefabPath));
            prize.transform.position = new Vector3(0, 0.1f, -0.2f);
            prize.transform.parent = Scene3D.Transform_Prizes;
            Prize p = prize.GetComponent<Prize>();
            p.GroupID = groupID;
            p.ItemID = itemID;
            PrizesOnPlay.Add(prize);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recreates each saved coin and prize with its position, rotation and both velocities, so
    /// motion resumes where it stopped instead of starting from rest. Nothing happens when both
    /// saved lists are empty.
    /// </summary>
    void RestoreDataIfNeed()
    {
		if(SceneData.GetSceneData().CoinsStoreData.Count > 0 || SceneData.GetSceneData().PrizesStoreData.Count > 0)
		{
			foreach (CoinStore data in SceneData.GetSceneData().CoinsStoreData)
			{
				// Ghost coins are not recreated, so any that were saved disappear after a restore.
				if(data.Type == Coin_Type.COIN_GHOST)
					continue;
				
				GameObject restoreCoin = LoadPrefab(data.Type,true);
				restoreCoin.transform.parent = Scene3D.Transform_Coins;
				
				restoreCoin.transform.position = data.Position;
				restoreCoin.transform.eulerAngles = data.EulerAngles;
				Rigidbody rb = restoreCoin.GetComponent<Rigidbody>();
				rb.velocity = data.Velocity;
				rb.angularVelocity = data.AngularVelocity;
				
				Coin coin = restoreCoin.GetComponent<Coin>();

				coin.IsGet = data.IsGet;
				coin.IsSpecialEffectDid = data.IsSpecialEffectDid;
				coin.IsOnPlate = data.IsOnPlate;
                coin.Invalid = data.Invalid;
				
				CoinsOnPlay.Add(restoreCoin);
			}
            
			foreach (PrizeStore data in SceneData.GetSceneData().PrizesStoreData)
			{
                // The prefab path is "<SceneType>/PRIZE_<group>_<item>", so a prefab must exist
                // for every saved group and item in the current scene type.
                string prefabPath = string.Format("{0}/PRIZE_{1}_{2}", PlayerData.CurPlayerData._SceneType.ToString(), data.GroupID, data.ItemID);
                GameObject restorePrize = GameObject.Instantiate((GameObject)Resources.Load(prefabPath));

				restorePrize.transform.parent = Scene3D.Transform_Prizes;
				
				restorePrize.transform.position = data.Position;
				restorePrize.transform.eulerAngles = data.EulerAngles;
				Rigidbody rb = restorePrize.GetComponent<Rigidbody>();
				rb.velocity = data.Velocity;
				rb.angularVelocity = data.AngularVelocity;
				
				Prize prize = restorePrize.GetComponent<Prize>();

				prize.IsGet = data.IsGet;
                prize.Invalid = data.Invalid;
                prize.GroupID = data.GroupID;
                prize.ItemID = data.ItemID;
				
                PrizesOnPlay.Add(restorePrize);
			}
			Debug.Log("Restore Coins: " + CoinsOnPlay.Count);
		}
    }
	
	/// <summary>
	/// Snapshots both live lists into SceneData and then saves scene data, player data and
	/// achievement data. It runs on pause, on quit and before every JoinScene call in this class.
	/// </summary>
	public void StoreData()
    {
        if (isDestory)
            return;
		// Clearing first makes each save a full replacement of the previous snapshot, so entries
		// do not pile up across saves.
		SceneData.GetSceneData().CoinsStoreData.Clear();
        SceneData.GetSceneData().PrizesStoreData.Clear();
		for(int i=0;i<CoinsOnPlay.Count;i++)
		{
			Coin coin = CoinsOnPlay[i].GetComponent<Coin>();
			Rigidbody rb = CoinsOnPlay[i].GetComponent<Rigidbody>();
			
			CoinStore cs = new CoinStore
            {
                Type = coin.Type,
                IsGet = coin.IsGet,
                IsSpecialEffectDid = coin.IsSpecialEffectDid,
                IsOnPlate = coin.IsOnPlate,
                Invalid = coin.Invalid,
                Position = CoinsOnPlay[i].transform.position,
                EulerAngles = CoinsOnPlay[i].transform.eulerAngles,
                Velocity = rb.velocity,
                AngularVelocity = rb.angularVelocity
            };

			SceneData.GetSceneData().CoinsStoreData.Add(cs);
		}
        
		for (int i = 0; i < PrizesOnPlay.Count; i++)
		{
            Prize prize = PrizesOnPlay[i].GetComponent<Prize>();
            Rigidbody rb = PrizesOnPlay[i].GetComponent<Rigidbody>();
            
            PrizeStore ps = new PrizeStore
            {
                GroupID = prize.GroupID,
                ItemID = prize.ItemID,
                IsGet = prize.IsGet,
                Invalid = prize.Invalid,
                Position = PrizesOnPlay[i].transform.position,
                EulerAngles = PrizesOnPlay[i].transform.eulerAngles,
                Velocity = rb.velocity,
                AngularVelocity = rb.angularVelocity
            };

			SceneData.GetSceneData().PrizesStoreData.Add(ps);
		}
		SceneData.Save();
		
		PlayerData.CurPlayerData.Save();
		
		Debug.Log("Save Coins: " + SceneData.GetSceneData().CoinsStoreData.Count);

        // Zeroing afterwards means the next report covers only the time since this one.
        AchievementManager.Instance.RecordAchievement(AchievementType.Time_Play, (int)m_PlayTime, false);
        m_PlayTime = 0;

        AchievementData.Current().Save();
	}
    
    /// <summary>
    /// Runs every frame. From level 3 on, it starts the first challenge when none has begun, or
    /// rerolls it after DAILY_CHALLENGE_CD seconds. It then shows the panel while an unfinished
    /// challenge exists and hides it once the challenge is finished.
    /// </summary>
    void RefreshDailyChallengeIfNeed()
    {
        if (PlayerData.CurPlayerData.Level >= 3)//By level
        {
            if (PlayerData.CurPlayerData.DailyChallengeBeginTime == 0)
            {
                Debug.Log("First open daily challenge..");

                DailyChallengeRefresh();
            }
            //By time
            else if (DateTime.Now.Subtract(m_DailyChallengeBeginTime).TotalSeconds >= GameSetting.DAILY_CHALLENGE_CD)
            {
                // The analytics call is wrapped so that an exception while reading the current
                // challenge cannot stop the refresh below.
                try
                {
                    ZENVETOAnalyticsManager.LogAppEvent("DailyChallengeRefreshNew", 
                                                    new ZENVETOAnalyticsParameter("DailyLevel", MyGameConfig.Instance.DailyChallengeIsPartComplete()),
                                                    new ZENVETOAnalyticsParameter("Type", MyGameConfig.Instance.DailyChallengeCurGet().type));
                }
                catch (Exception) { }

                Debug.Log("Refresh daily challenge..");

                DailyChallengeRefresh();
            }
        }
        if (PlayerData.CurPlayerData.DailyChallengeCurFinished)
        {
            if(DailyChallenge.activeSelf)
          	  DailyChallenge.SetActive(false);
        }
        else
        {
            if(PlayerData.CurPlayerData.DailyChallengeBeginTime != 0 && !DailyChallenge.activeSelf)
                DailyChallenge.SetActive(true);
        }
    }

    /// <summary>
    /// Rolls a mission index in [0, count), clears progress and every prize-taken flag, and records
    /// the start time. It then broadcasts MyMesgDailyChallengeRefresh through the Canvas so that
    /// listening UI updates.
    /// </summary>
    void DailyChallengeRefresh()
    {
        CreateTips(Transform_2dDailyChallenge, string.Format(LocalizationHelper.GetLocalizationString("Daily Challenge Ref Tips")), false);

        int missionTypeCount = MyGameConfig.Instance.MyNumericConfig.DailyChallengeMissionsConfig.Count;
        int typeIndex = UnityEngine.Random.Range(0, missionTypeCount);

        PlayerData.CurPlayerData.DailyChallengeCurIndex = typeIndex;
        // The saved Ticks and the in-memory DateTime are both set here so the expiry check and a
        // later restart agree.
        PlayerData.CurPlayerData.DailyChallengeBeginTime = System.DateTime.Now.Ticks;
        PlayerData.CurPlayerData.DailyChallengeItemGetCount = 0;
        PlayerData.CurPlayerData.DailyChallengeCurFinished = false;
        for (int i = 0; i < PlayerData.CurPlayerData.DailyChallengePrizesIsGetted.Count; i++)
            PlayerData.CurPlayerData.DailyChallengePrizesIsGetted[i] = false;
        m_DailyChallengeBeginTime = System.DateTime.Now;

        Canvas.BroadcastMessage("MyMesgDailyChallengeRefresh", SendMessageOptions.DontRequireReceiver);
    }

    // Update is called once per frame
    void Update ()
    {
        // Order within the frame: back key, HUD refresh, tap input (skipped while paused or while
        // the spider is busy), cooldown ticks, fallen-object cleanup, queued effects, and the
        // online-coin label.
        InputEsc();

        UpdateUI();
        if (!IsPause() && !SpiderScript.IsBusy)
        {
            DetectionInput();
        }
        ControlTheCoinIn();
        CleanUp();
        HandleSpecialCoin();
        GiveOnlineCoinIfNeed();

        // Shared static countdown. When it reaches zero or below, it is reset to a random whole
        // number from 8 to 11 seconds.
        if (ResourceManager.Coin_Shine_CD > 0)
        {
            ResourceManager.Coin_Shine_CD -= Time.deltaTime;
        }
        else
        {
            ResourceManager.Coin_Shine_CD = UnityEngine.Random.Range(8, 12);
        }

        RefreshDailyChallengeIfNeed();

        DailyBonusAndOfflineCoinRewardsPopup();

        if (!showSpecialOffer)
        {
            showSpecialOffer = true;

            MySceneManager.Get().TryPopUI("SpecialOfferPopup", null, null);
        }

        // Play time accumulates only from the achievement unlock level on.
        if (PlayerData.CurPlayerData.Level >= GameSetting.Achievement_UnLock_Level)
        {
            m_PlayTime += Time.deltaTime;
        }

        //submit
        if (!submitScore && SocialManager.IsLogin())
        {
            submitScore = true;

            Debug.Log("Update submit score..");

            SocialManager.UploadScore(PlayerData.CurPlayerData.CoinCount, PlayerData.CurPlayerData.JewelCount, null);
        }
        //gift
        if (!gotFacebookGiftCount && SocialManager.IsLogin())
        {
            gotFacebookGiftCount = true;

            Debug.Log("Get facebook gift count..");

            // The count arrives later through the callback, and UpdateUI shows it on the next
            // frame.
            SocialManager.GetBaseAppGift((r) =>
            {
                FacebookGiftCount = r.Count;
                Debug.Log("Facebook gift count " + r.Count);
            });
        }


        // The tip popup is on while the board holds at least StashSpaceMax objects and off
        // otherwise.
        this.GroupPropUseTipPopup.SetState((CoinsOnPlay.Count + PrizesOnPlay.Count) >= StashSpaceMax);
    }
	
	/// <summary>
	/// Refreshes the HUD every frame. The labels and the "+N" window update even while paused;
	/// everything after the pause check (slot images, challenge bar, lock icon, gift badge) freezes
	/// while a popup is open.
	/// </summary>
	void UpdateUI()
    {
		Text_coin_count.text = PlayerData.CurPlayerData.CoinCount.ToString();
		Text_level.text = string.Format(LocalizationHelper.GetLocalizationString("Level {0}"),PlayerData.CurPlayerData.Level);
		
		ExpProgressBar.Value = PlayerData.CurPlayerData.CurExpPercent();
		
		Text_WheelGameChargeCount.text = SceneData.GetSceneData().WheelGameChargeCount + "/" + GameSetting.WHEEL_GAME_TRIGGER_COUNT;
		if(SpiderScript.IsBusy)
            Text_SpiderRemainTime.text = ((int)SpiderScript.Time_limit).ToString() + "s";
		
		// The charge is divided by 10, so 7 charges fill 70% of the wheel gauge.
		Image_WheelGameFill.fillAmount = SceneData.GetSceneData().WheelGameChargeCount / 10f;
		if(m_CurGetCoinTextShowTime > 0)
		{
			m_CurGetCoinTextShowTime -= Time.deltaTime;
			
			if(!Text_CurGetCoinsCount.isActiveAndEnabled)
				Text_CurGetCoinsCount.gameObject.SetActive(true);
			
			Text_CurGetCoinsCount.text = "+" + m_CurGetCoinCount;
		}
		else
		{
			if(Text_CurGetCoinsCount.isActiveAndEnabled)
				Text_CurGetCoinsCount.gameObject.SetActive(false);

            // When a window ends with 2 or more drops collected, one CoinGetTip shows the total. A
            // single coin gets no tip, and the count always resets.
            if (m_CurGetCoinCount >= 2)
            {
                GameObject getTip = GameObject.Instantiate((GameObject)Resources.Load("CoinGetTip"));
                getTip.transform.parent = Canvas.transform;
                getTip.GetComponent<CoinGetTip>().Count = m_CurGetCoinCount;
            }

			m_CurGetCoinCount = 0;
		}
		if(IsPause())
            return;

		// Image i is on exactly when i < _have_coin_in_count. For example, a count of 3 lights
		// images 0 to 2.
		for (int i = 0; i < Images_coins_in.Length; i++)
        {
			if(i <= _have_coin_in_count - 1)
            {
				if(!Images_coins_in[i].enabled)
					Images_coins_in[i].enabled = true;
			}
			else
				if(Images_coins_in[i].enabled)
					Images_coins_in[i].enabled = false;
		}
		
		// The three prize tiers each take a third of the bar. The first tier whose need is at
		// least the current count is filled in proportion. With needs 10/20/30 and a count of 15:
		// i=1, sub=5, sub2=10, so fill = 1/3 + 1/3 × 5/10 = 0.5. Past the last tier, the fill is
		// left unchanged.
		if(DailyChallenge.activeSelf)
		{
			int curItemCount = PlayerData.CurPlayerData.DailyChallengeItemGetCount;
			for (int i = 0; i < 3; i++)
			{
				if(curItemCount <= MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].needMissionItemCount)
				{
					int sub = 0;
					int sub2 = 0;
					if(i > 0)
					{
						sub = curItemCount - MyGameConfig.Instance.DailyChallengeCurGet().prizes[i - 1].needMissionItemCount;
						sub2 = MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].needMissionItemCount - MyGameConfig.Instance.DailyChallengeCurGet().prizes[i - 1].needMissionItemCount;
					}
					else
					{
						sub = curItemCount;
						sub2 = MyGameConfig.Instance.DailyChallengeCurGet().prizes[i].needMissionItemCount;
					}
					
					Image_DailyChallengeFill.fillAmount = i / 3f + 0.33333333333f * sub / sub2;
					
					break;
				}
			}
		}

        if (PlayerData.CurPlayerData.Level < GameSetting.Achievement_UnLock_Level)
        {
            if (!AchievementLockImage.enabled)
                AchievementLockImage.enabled = true;
        }
        else
        {
            if (AchievementLockImage.enabled)
                AchievementLockImage.enabled = false;
        }

		if(FacebookGiftCount > 0)
		{
			Text_FacebookGiftCount.text = FacebookGiftCount.ToString();
            if (!Transform_2dFacebookGiftAmount.gameObject.activeSelf)
                Transform_2dFacebookGiftAmount.gameObject.SetActive(true);
		}
		else
        {
            if (Transform_2dFacebookGiftAmount.gameObject.activeSelf)
                Transform_2dFacebookGiftAmount.gameObject.SetActive(false);
		}
	}

    void DailyBonusAndOfflineCoinRewardsPopup()
    {
    }

    /// <summary>
    /// Escape is also the Android back key in Unity, so this opens the quit prompt on both.
    /// </summary>
    void InputEsc()
    {
		if (Input.GetKeyUp(KeyCode.Escape))
        {
            QuitScene.TryShow();
        }
    }
	
	/// <summary>
	/// Called every frame regardless of pause, so drop cooldowns keep running while a popup is
	/// open.
	/// </summary>
	void ControlTheCoinIn()
    {
		for (int i = 0; i < _coin_in_cd_list.Count; i++)
        {
			if(_coin_in_cd_list[i] > 0)
            {
				_coin_in_cd_list[i] -= Time.deltaTime;
			}
            else
            {
				_coin_in_cd_list.RemoveAt(i);
				// Stepping back one keeps the entry that shifted into slot i from being skipped.
				i--;
				_have_coin_in_count++;
			}
		}
	}
	
	/// <summary>
	/// Raycasts from a tap up to 50 units and reacts only to the object named COIN_DROP_AREA. The
	/// hit point is clamped to x in [-0.2, 0.2] and z in [0.2, 0.45]; for example, a hit at (0.3,
	/// y, 0.1) becomes (0.2, y, 0.2).
	/// </summary>
	void DetectionInput()
    {
		if (Input.GetMouseButtonDown(0))
        {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit[] hits = Physics.RaycastAll(ray, 50.0F);
			
			foreach (RaycastHit hit in hits)
            {
				if(hit.transform.name == "COIN_DROP_AREA")
                {
					Vector3 pos = hit.point;
					if(Mathf.Abs(pos.x) > 0.2f)
						pos = new Vector3(Mathf.Sign(pos.x) * 0.2f, pos.y, pos.z);
					if(pos.z < 0.2f)
						pos = new Vector3(pos.x, pos.y, 0.2f);
					else if(pos.z > 0.45f)
						pos = new Vector3(pos.x, pos.y, 0.45f);
					
					GenerateCoin(Coin_Type.COIN_NORMAL, pos);

					TapHereTip.gameObject.SetActive(false);
				
					// Stops at the first matching hit, so one tap drops at most one coin.
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// A drop needs at least one scene drop's worth of coins (representativeCoins) and a free slot.
	/// The coin spawned is normal or silver as IsSilverCoin decides, not the type argument, and it
	/// appears 0.25 above the clamped tap point.
	/// </summary>
	void GenerateCoin(Coin_Type type, Vector3 pos)
    {
        int coinsPerDrop = GameSetting.SceneConfigs[PlayerData.CurPlayerData._SceneType].representativeCoins;
		if(PlayerData.CurPlayerData.CoinCount >= coinsPerDrop && _have_coin_in_count > 0)
        {
            onCoinsClickCount = 0;

            // When the challenge record call returns true, the challenge panel plays its pulse.
            if (MyGameConfig.Instance.DailyChallengeRecordIfNeed(DailyChallengeType.Coin_In, 1))
            {
                GetDailyChallengeItem();
            }

			PlayerData.CurPlayerData.CoinCount -= coinsPerDrop;
			PlayerData.CurPlayerData.CoinInCount += coinsPerDrop;
			_have_coin_in_count--;
			_coin_in_cd_list.Add(GameSetting.COIN_IN_CD_TIME);
			// This increment must come before IsSilverCoin and the spawn checks below, because
			// both test this count with modulo.
			SceneData.GetSceneData().CoinInCount ++;

            AchievementManager.Instance.RecordAchievement(AchievementType.Coin_CoinIN_Count, coinsPerDrop, false);
			
			Coin_Type c_type;
			GameObject coin = null;
			if (IsSilverCoin())
			{
				c_type = Coin_Type.COIN_SILVER;
			}
			else
			{
				c_type = Coin_Type.COIN_NORMAL;
			}
			coin = LoadPrefab(c_type,false);
			coin.transform.position = pos + new Vector3(0, 0.25f, 0);
			coin.transform.parent = Scene3D.Transform_Coins;
            
			CoinsOnPlay.Add(coin);
			
			CalulateIfNeedBirthPropOrPrizeOrNumbers();

            IntelligentPrompt();
		}
        else
        {
			if(PlayerData.CurPlayerData.CoinCount < coinsPerDrop)
            {
                if (!PlayerData.CurPlayerData.IsRating)
                {
                    PlayerData.CurPlayerData.IsRating = true;
                    MySceneManager.Get().TryPopUI("RatePopup", null, null);
                }
                else if (onCoinsClickCount >= 1)
                {
                    onCoinsClickCount = 0;
                    MySceneManager.Get().TryPopUI("NeedCoinsTip", null, null);
                }
                else
                {
                    onCoinsClickCount++;
                }

                IntelligentPrompt();
            }
			
			SoundManager.instance.Play(ResourceManager.Instance.AUDIO_COIN_IN_CD);
		}
	}

    /// <summary>
    /// Acts only when the player has fewer than 10 coins and no tip is cooling down. Slot props
    /// take priority. Otherwise it makes a weighted pick among the owned carrot, long-push and
    /// spider props.
    /// </summary>
    void IntelligentPrompt()
    {
        //prompt
        if (isTips)
            return;

        int[] tipWeights = new int[3] { 10, 10, 10 };

        if (PlayerData.CurPlayerData.CoinCount < 10)
        {
            if (PlayerData.CurPlayerData.Prop_SlotGameCount > 0)
            {
                OnTips();
                CreateTips(Transform_2dSlots, string.Format(LocalizationHelper.GetLocalizationString("Slots Tips")), false);
                return;
            }
            //no
            if (PlayerData.CurPlayerData.Prop_CarrotOnCount == 0)
                tipWeights[0] = 0;
            if (PlayerData.CurPlayerData.Prop_LongPushCount == 0)
                tipWeights[1] = 0;
            if (PlayerData.CurPlayerData.Prop_SpiderCount == 0)
                tipWeights[2] = 0;
            // random
            int countTotal = 0;
            for (int i = 0; i < tipWeights.Length; i++)
            {
                countTotal += tipWeights[i];
            }
            // No owned props means no tip.
            if (countTotal <= 0)
                return;

            // rand lies in [1, total]. Weights are subtracted until rand is 0 or below. With
            // carrot at 0 and the others at 10, total is 20; rand 13 passes carrot (13), then long
            // push (3), and lands on spider (-7). A zero weight is never chosen, because rand
            // starts at 1 or more.
            int rand = UnityEngine.Random.Range(1, countTotal + 1);
            int loop;
            for (loop = 0; loop < tipWeights.Length; loop++)
            {
                rand -= tipWeights[loop];
                if (rand <= 0)
                {
                    break;
                }
            }

            switch (loop)
            {
                case 0:
                    OnTips();
                    CreateTips(Transform_2dCarrot, string.Format(LocalizationHelper.GetLocalizationString("Carrot Tips")), true);
                    break;
                case 1:
                    OnTips();
                    CreateTips(Transform_2dLongPush, string.Format(LocalizationHelper.GetLocalizationString("LongPush Tips")), true);
                    break;
                case 2:
                    OnTips();
                    CreateTips(Transform_2dSpider, string.Format(LocalizationHelper.GetLocalizationString("Spider Tips")), true);
                    break;
            }
            return;
        }
    }

    /// <summary>
    /// Silver is guaranteed on every drop whose CoinInCount is a multiple of the configured
    /// interval, or when m_Cur_SilverCoin_Count is zero. Otherwise there is a bonus chance read
    /// from the Farm scene's prize group "4" reward, whatever scene is current.
    /// </summary>
    bool IsSilverCoin()
    {
        int bonusP = (int)SceneData.GetSceneData(SceneType.Farm).GetPrizeGroupReward("4");
        // Range over ints yields 1 to 99, so a bonus of 5 gives a 5 in 99 chance.
        bool isBonus = UnityEngine.Random.Range(1, 100) <= bonusP ? true : false;

        if ((SceneData.GetSceneData().CoinInCount % (MyGameConfig.Instance.MyNumericConfig.CoinSilverBirthNeedCoinInCount)) == 0 ||
            m_Cur_SilverCoin_Count == 0)
        {
            return true;
        }
        //chance
        if (isBonus)
        {
			Debug.Log("Bonus Coin Probitily: " + bonusP);
			Debug.Log("Coin Change Bonus Coin");
            return true;
        }
        return false;
    }

    /// <summary>
    /// After each drop, this spawns a prop coin every CoinPropBirthNeedCoinInCount drops, or
    /// whenever m_Cur_PropCoin_Count is zero. It spawns a prize every PrizeBirthNeedCoinInCount
    /// drops, plus a fallback prize when the board has gone without one.
    /// </summary>
    void CalulateIfNeedBirthPropOrPrizeOrNumbers()
    {
        if ((SceneData.GetSceneData().CoinInCount % (MyGameConfig.Instance.MyNumericConfig.CoinPropBirthNeedCoinInCount)) == 0 ||
            m_Cur_PropCoin_Count == 0)
        {
            GameObject coin = null;
            Coin_Type type = Coin_Type.COIN_EXP_SMALL;
            int countTotal = 0;
            foreach (CoinPropConfig item in MyGameConfig.Instance.MyNumericConfig.CoinPropWeightList)
            {
                countTotal += item.Weight;
            }
            // Next(total + 1) yields 0 to total. A 0 selects the first entry, and the type stays
            // COIN_EXP_SMALL only if no entry is reached.
            int rand = new System.Random().Next(countTotal + 1);
            int loop;
            for (loop = 0; loop < MyGameConfig.Instance.MyNumericConfig.CoinPropWeightList.Count; loop++)
            {
                rand -= MyGameConfig.Instance.MyNumericConfig.CoinPropWeightList[loop].Weight;
                if (rand <= 0)
                {
                    type = MyGameConfig.Instance.MyNumericConfig.CoinPropWeightList[loop].type;
                    break;
                }
            }
            coin = LoadPrefab(type,false);

            // Bomb coins land in a narrower strip, x in [-0.10, 0.10], while other props use
            // [-0.15, 0.15].
            if (type == Coin_Type.COIN_BOMB)
            {
                // rand X -10-10
                coin.transform.position = new Vector3(UnityEngine.Random.Range(-10, 11) / 100f, 0.5f, 0.15f);
            }
            else
            {
                coin.transform.position = new Vector3(UnityEngine.Random.Range(-15, 16) / 100f, 0.5f, 0.15f);
            }

            coin.transform.parent = Scene3D.Transform_Coins;
            CoinsOnPlay.Add(coin);
        }

        if (SceneData.GetSceneData().CoinInCount % MyGameConfig.Instance.MyNumericConfig.PrizeBirthNeedCoinInCount == 0)
        {
            CreatePrize();
        }
        
        // While no prize is on the board, each drop adds one to this counter. The 21st such drop
        // creates a prize and zeroes the counter, and any prize present also zeroes it.
        if (PrizesOnPlay.Count == 0)
        {
            SceneData.GetSceneData().PriceCoinInCount ++;
            if (SceneData.GetSceneData().PriceCoinInCount > 20)
            {
                SceneData.GetSceneData().PriceCoinInCount = 0;
                CreatePrize();
            }
        }
        else
        {
            SceneData.GetSceneData().PriceCoinInCount = 0;
        }
    }

    /// <summary>
    /// For new (not restored) objects, this also schedules HelpeMananger.ShowByCreate one second
    /// later.
    /// </summary>
    GameObject LoadPrefab(Coin_Type type,bool isRestore)
    {
        if (!isRestore)
        {
            StartCoroutine(DelayShow(type));
        }
        return GameObject.Instantiate(HelpeMananger.LoadPrefab(type));
    }

    IEnumerator DelayShow(Coin_Type type)
    {
        yield return new WaitForSeconds(1.0f);

        HelpeMananger.ShowByCreate(type);
    }

    /// <summary>
    /// Public entry point that lets other scripts add a prize to the board.
    /// </summary>
    public void CreatePrizeBuy()
    {
        CreatePrize();
    }

    /// <summary>
    /// Makes a weighted pick from the current scene's prize list using names of the form
    /// "group_item". "1_1" is the fallback when no entry is reached, for example with an empty
    /// list, where total is 0, Next(1) is 0 and the loop never runs.
    /// </summary>
    void CreatePrize()
    {
        string prizeName = "1_1";

        int countTotal = 0;
        List<PrizePropConfig> list = MyGameConfig.Instance.MyNumericConfig.PrizePropWeightList[PlayerData.CurPlayerData._SceneType].PrizePropWeightList;
        foreach (PrizePropConfig item in list)
        {
            countTotal += item.Weight;
        }
        int rand = new System.Random().Next(countTotal + 1);
        int loop;
        for (loop = 0; loop < list.Count; loop++)
        {
            rand -= list[loop].Weight;
            if(rand <= 0)
            {
                prizeName = list[loop].name;
                break;
            }
        }
        
        // Each name must be two integers joined by an underscore, or int.Parse throws.
        string[] items = prizeName.Split('_');
        
        int groupID = int.Parse(items[0]);
        int itemID = int.Parse(items[1]);

        string prefabPath = string.Format("{0}/PRIZE_{1}_{2}", PlayerData.CurPlayerData._SceneType.ToString(), groupID, itemID);

        GameObject prize = GameObject.Instantiate((GameObject)Resources.Load(prefabPath));
        // Prizes start higher than coins, at 0.8, with x in [-0.15, 0.15].
        prize.transform.position = new Vector3((UnityEngine.Random.Range(-15, 16)) / 100f, 0.8f, 0.15f);
        prize.transform.parent = Scene3D.Transform_Prizes;
        Prize p = prize.GetComponent<Prize>();
        p.GroupID = groupID;
        p.ItemID = itemID;
        PrizesOnPlay.Add(prize);
    }
	
	/// <summary>
	/// Destroys any coin or prize at y ≤ -1 and drops it from its list. Stepping i back keeps the
	/// next element from being skipped.
	/// </summary>
	void CleanUp()
    {
		for (int i = 0; i < CoinsOnPlay.Count; i++)
        {
			if(CoinsOnPlay[i].transform.position.y <= -1.0f)
            {
				Destroy(CoinsOnPlay[i]);
				CoinsOnPlay.RemoveAt(i);
				i--;
			}
		}
        for (int i = 0; i < PrizesOnPlay.Count; i++)
        {
            if(PrizesOnPlay[i].transform.position.y <= -1.0f)
            {
                Destroy(PrizesOnPlay[i]);
                PrizesOnPlay.RemoveAt(i);
                i--;
            }
        }
	}
	
	/// <summary>
	/// Works through four counters held in SceneData, one step per timer interval. Because of the
	/// early returns, all four timers freeze while paused or while the spider is busy, and the
	/// first big coin or shake waits out whatever remains on its countdown.
	/// </summary>
	void HandleSpecialCoin()
    {
		// return if pause
		if(IsPause())
			return;

        if (SpiderScript.IsBusy)
            return;
		
		if(SceneData.GetSceneData().BigCoinEffectWaitDoCount > 0)
        {
			if(_big_coin_generate_cd > 0)
				_big_coin_generate_cd -= Time.deltaTime;
			else
            {
				_big_coin_generate_cd = GameSetting.TIME_BIG_COIN_SPAWN_DELAY;
				SceneData.GetSceneData().BigCoinEffectWaitDoCount--;
				GameObject coin = LoadPrefab(Coin_Type.COIN_BIG,false);
				coin.transform.position = new Vector3(0, 1.5f, 0.2f);
				coin.transform.parent = Scene3D.Transform_Coins;
				CoinsOnPlay.Add(coin);
			}
		}

		// Each shake pushes every valid coin up 3.5 and back 1.5, with a sideways push from -2 to
		// 2 in steps of 0.2, then shakes the camera for 0.2.
		if(SceneData.GetSceneData().ShakeWaitDoCount > 0)
        {
			if(_do_shake_cd > 0)
				_do_shake_cd -= Time.deltaTime;
			else
            {
				_do_shake_cd = GameSetting.TIME_SHAKE_SPAWN_DELAY;
				SceneData.GetSceneData().ShakeWaitDoCount--;
				SoundManager.instance.Play(ResourceManager.Instance.AUDIO_SHAKE);
				for (int i = 0; i < CoinsOnPlay.Count; i++)
                {
                    if (!CoinsOnPlay[i].GetComponent<Coin>().Invalid)
                    {
                        float randomDir = (UnityEngine.Random.Range(-10, 11)) / 10f;
                        CoinsOnPlay[i].GetComponent<Rigidbody>().AddForce(new Vector3(randomDir * 2, 3.5f, -1.5f));
                    }
				}

				Camera.main.GetComponent<CameraShanke>().Shanke(0.2f);
			}
		}

        // Rain coins spawn at x in [-0.18, 0.18] and z in [-0.25, 0.15], one per interval.
        if (SceneData.GetSceneData().CoinRainRemainCount > 0)
		{
			if(m_CurCoinRainTime < GameSetting.Coin_Rain_Or_Jewel_Rain_Generate_Time_Interval)
				m_CurCoinRainTime += Time.deltaTime;
			else
            {
				SceneData.GetSceneData().CoinRainRemainCount--;
				m_CurCoinRainTime = 0;
				GameObject coin = LoadPrefab(Coin_Type.COIN_NORMAL,false);
				float xPos = (UnityEngine.Random.Range(-18, 19)) / 100f;
				float zPos = (UnityEngine.Random.Range(-25, 16)) / 100f;
				coin.transform.position = new Vector3(xPos, 0.5f, zPos);
				coin.transform.parent = Scene3D.Transform_Coins;
				CoinsOnPlay.Add(coin);
			}
		}
		
		// Jewel rain uses x in [-0.20, 0.20] at a fixed z of 0.1.
		if (SceneData.GetSceneData().CoinJewelRainRemianCount > 0)
        {
			if(m_CurCoinJewelRainTime < GameSetting.Coin_Rain_Or_Jewel_Rain_Generate_Time_Interval)
				m_CurCoinJewelRainTime += Time.deltaTime;
			else
            {
				SceneData.GetSceneData().CoinJewelRainRemianCount--;
				m_CurCoinJewelRainTime = 0;
				GameObject coin = LoadPrefab(Coin_Type.COIN_JEWEL,false);
				float xPos = (UnityEngine.Random.Range(-20, 21)) / 100f;
				float zPos = 0.1f;
				coin.transform.position = new Vector3(xPos, 0.5f, zPos);
				coin.transform.parent = Scene3D.Transform_Coins;
				CoinsOnPlay.Add(coin);
			}
		}
	}

    /// <summary>
    /// Only updates the label: seconds until the next online coin, truncated and formatted as two
    /// digits through the localized format. With an interval of 60 and 42.7 elapsed, it shows 17.
    /// At or above the regen cap, it shows "Max".
    /// </summary>
    void GiveOnlineCoinIfNeed()
    {
        if (PlayerData.CurPlayerData.CoinCount < MyGameConfig.Instance.GetCoinMaxRegenCount())
        {
            Text_NextCoinIn.text = string.Format(LocalizationHelper.GetLocalizationString("00:{0:D2}"),
                (int)(MyGameConfig.Instance.GetCoinGiveIntervalSecondOnline() - GiveOnlineCoinController.m_CurCoinGiveTime));
        }
        else
        {
            Text_NextCoinIn.text = LocalizationHelper.GetLocalizationString("Max");
        }
    }

    /// <summary>
    /// Parents the overlay to the button's parent without keeping world position, so it sits in
    /// that parent's local layout.
    /// </summary>
    void AddCircleCD(Transform parent, float cd)
    {
        GameObject circleCD = Instantiate(Resources.Load("CircleCD")) as GameObject;
        circleCD.GetComponent<CircleCD>().CD = cd;
        circleCD.transform.SetParent(parent.parent, false);
    }

    /// <summary>
    /// Rolls an index from 0 to 5, which DoLevelUpRewards and GetLevelUpRewardSprite cast to
    /// LevelUpRewardType.
    /// </summary>
    void RandomCurLevelUPReward()
    {
        PlayerData.CurPlayerData.CurLevelUpRewardIndex = UnityEngine.Random.Range(0, 6);
    }

	/// <summary>
	/// Instantiates the named prefab and passes any parameter through ReceiverParameter. It then
	/// parents the popup under the Canvas at scale zero and calls Open.
	/// </summary>
	GameObject PopupUI(PopupData popupData)
	{
		GameObject go = (GameObject)Resources.Load(popupData.Name);
		GameObject popupGo = GameObject.Instantiate(go);
		if (popupData.Parameter != null)
		{
			popupGo.SendMessage("ReceiverParameter",popupData.Parameter, SendMessageOptions.DontRequireReceiver); 
		}
		popupGo.SetActive(true);
		popupGo.transform.localScale = Vector3.zero; 
		popupGo.transform.SetParent(Canvas.transform, false);
		Popup popup = popupGo.GetComponent<Popup>();
		popup.Open(Canvas);
		return popupGo;
	}

    /// <summary>
    /// A window is started only if none is running, so coins collected during a window add to its
    /// count without extending its time. The count uses integer division, so 25 coins with 10 per
    /// drop adds 2.
    /// </summary>
    public void ShowCurGetCoinsUI(int count, float xPos)
    {
        if (m_CurGetCoinTextShowTime <= 0)
        {
            m_CurGetCoinTextShowTime = GameSetting.UI_GET_COINS_COUNT_SHOW_TIME;
        }
        m_CurGetCoinCount += count / GameSetting.SceneConfigs[PlayerData.CurPlayerData._SceneType].representativeCoins;

        float screenY = Camera.main.WorldToScreenPoint(Scene3D.Transform_WheelBox_EffectUIPoint.position).y;
        MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, count, new Vector3(xPos, screenY, 0),false);
    }

    /// <summary>
    /// Only the listed prop types get a flying tip that travels to their HUD element. Ghost coins
    /// reach the default case and keep XP_S with a zero end position.
    /// </summary>
    public void ShowCurGetPropCoinUI(Coin_Type type, Vector3 worldPos)
    {
        if (type == Coin_Type.COIN_CARROT_ON ||
            type == Coin_Type.COIN_EXP_BIG ||
            type == Coin_Type.COIN_EXP_SMALL ||
            type == Coin_Type.COIN_PLATE_LONG ||
            type == Coin_Type.COIN_SLOTGAME ||
            type == Coin_Type.COIN_SPIDER||
            type == Coin_Type.COIN_WHEELGAME||
            type == Coin_Type.COIN_JEWEL ||
            type == Coin_Type.COIN_GHOST)
        {
            GameObject moveObj = GameObject.Instantiate(Resources.Load("PropCoinGetTip")) as GameObject;
            moveObj.transform.SetParent(Canvas.transform, false);
            PropCoinGetType getType = PropCoinGetType.XP_S;
            Vector3 endPos = Vector3.zero;
            switch (type)
            {
                case Coin_Type.COIN_EXP_SMALL:
                    getType = PropCoinGetType.XP_S;
                    endPos = Transform_2dLevel.localPosition;
                    break;
                case Coin_Type.COIN_EXP_BIG:
                    getType = PropCoinGetType.XP_B;
                    endPos = Transform_2dLevel.localPosition;
                    break;
                case Coin_Type.COIN_CARROT_ON:
                    getType = PropCoinGetType.Carrot;
                    endPos = Transform_2dCarrot.localPosition;
                    break;
                case Coin_Type.COIN_PLATE_LONG:
                    getType = PropCoinGetType.LongPush;
                    endPos = Transform_2dLongPush.localPosition;
                    break;
                case Coin_Type.COIN_SLOTGAME:
                    getType = PropCoinGetType.Slot;
                    endPos = Transform_2dSlots.localPosition;

                    // The first slot coin ever, tracked by the "SlotsShow" tip, opens
                    // SlotGamePopup after one second. Its callback shows the slot tip and enables
                    // the slot button.
                    StartCoroutine(DelayDo(1.0f, () =>
                        {
                            if (!TipsData.CurData.GetTips("SlotsShow"))
                            {
                                TipsData.CurData.OpenTips("SlotsShow");

                                MySceneManager.Get().TryPopUI("SlotGamePopup", "Play", new FacebookParameter(() =>
                                    {
                                        CreateTips(Transform_2dSlots, string.Format(LocalizationHelper.GetLocalizationString("Slots Tips")), false);
                                        PlayerData.CurPlayerData.Prop_SlotGameBtn = true;
                                        UpdateUIByLevel();
                                    })); 
                            }
                        }));
                    break;
                case Coin_Type.COIN_SPIDER:
                    getType = PropCoinGetType.Spider;
                    endPos = Transform_2dSpider.localPosition;
                    break;
                case Coin_Type.COIN_WHEELGAME:
                    getType = PropCoinGetType.Wheel;
                    endPos = Transform_2dWheel.localPosition;
                    break;
                case Coin_Type.COIN_JEWEL:
                    getType = PropCoinGetType.Jewel;
                    endPos = Trasnform_2DJewelBar.localPosition;
                    break;
                default:
                    break;
            }

            // Converts the point from main-camera world space to screen space, then into UI-camera
            // world space, and pins y at -360.
            Vector3 sPos = Camera.main.WorldToScreenPoint(worldPos);
            sPos = GameObject.Find("UICamera").GetComponent<Camera>().ScreenToWorldPoint(sPos);
            sPos.y = -360;
            moveObj.GetComponent<PropCoinGetTip>().Type = getType;
            moveObj.GetComponent<PropCoinGetTip>().EndPosition = endPos;
            moveObj.GetComponent<PropCoinGetTip>().transform.localPosition = sPos;
        }
    }

    public void LevelUp()
    {
        MySceneManager.Get().TryPopUI("LevelUpPopup", null, null);

        // The rating prompt appears at most once per scene instance, from level 4, and only if the
        // player has not rated yet.
        if (NeedShowRate && !PlayerData.CurPlayerData.IsRating && PlayerData.CurPlayerData.Level >= 4)
        {
            NeedShowRate = false;

            MySceneManager.Get().TryPopUI("RatePopup", null, null);
        }
    }

    /// <summary>
    /// Spawns the coin for the stored reward index and adds a prize. Unlock popups for achievements
    /// appear at exactly the unlock level, then new scene and attire unlock checks run. An index
    /// with no matching case leaves the carrot reward.
    /// </summary>
    public void DoLevelUpRewards()
    {
        UpdateUIByLevel();

        Coin_Type rewardType = Coin_Type.COIN_CARROT_ON;
        switch ((LevelUpRewardType)PlayerData.CurPlayerData.CurLevelUpRewardIndex)
        {
            case LevelUpRewardType.Spider:
                rewardType = Coin_Type.COIN_SPIDER;
                break;
            case LevelUpRewardType.Carrot:
                rewardType = Coin_Type.COIN_CARROT_ON;
                break;
            case LevelUpRewardType.LongPush:
                rewardType = Coin_Type.COIN_PLATE_LONG;
                break;
            case LevelUpRewardType.Slot:
                rewardType = Coin_Type.COIN_SLOTGAME;
                break;
            case LevelUpRewardType.CoinRain:
                rewardType = Coin_Type.COIN_RAIN;
                break;
            case LevelUpRewardType.CoinShake:
                rewardType = Coin_Type.COIN_SHAKE;
                break;
        }

        GameObject coin = LoadPrefab(rewardType, false);
        coin.transform.position = new Vector3(UnityEngine.Random.Range(-20, 21) / 100f, 0.7f, 0.25f);
        coin.transform.parent = Scene3D.Transform_Coins;
        CoinsOnPlay.Add(coin);

        // Rerolled after spawning, so the stored index now names the reward for the following
        // level-up.
        RandomCurLevelUPReward();

        CreatePrize();

        if (PlayerData.CurPlayerData.Level == GameSetting.Achievement_UnLock_Level)
        {
            MySceneManager.Get().PopUI("TipsPopup", null, new TipsSceneParameter(LocalizationHelper.GetLocalizationString("Unlock Achievement Description"), "AchievementUnlock"));
            MySceneManager.Get().TryPopUI("AchievementPopup", null, null);
        }

        GameSetting.TryShowNewSceneUnLock();
        TryShowNewAttUnLock();

        int count = PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Hat).GetViewCount();
        count += PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Glass).GetViewCount();
        count += PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Clothes).GetViewCount();
        Text_attire_count.text = count + string.Empty;
    }

    void TryShowNewAttUnLock()
    {
        if (PigConfig.GetPigConfig().ByLevel(PlayerData.CurPlayerData.Level))
        {
            MySceneManager.Get().PopUILast("TipsPopup", "Play", 1);
        }
    }

    /// <summary>
    /// Runs on this MonoBehaviour, so it ends with it. A null callback is allowed.
    /// </summary>
    IEnumerator DelayDo(float seconds, Action CallBack)
    {
        yield return new WaitForSeconds(seconds);

        if (CallBack != null)
        {
            CallBack();
        }
    }

    /// <summary>
    /// Shows the prize effect immediately. After one second, it shows a one-time unlock tip per
    /// prize path; its Try button saves the board and opens the cabinet on that group.
    /// </summary>
    public void ShowPrizeGetEffect(int groupID, int itemID)
    {
        //点击时显示
        string showPrefabPath = string.Format("{0}/SHOW_PRIZE_{1}_{2}", PlayerData.CurPlayerData._SceneType.ToString(), groupID, itemID);
        GameObject.Instantiate((GameObject)Resources.Load(showPrefabPath));
        //提示弹出
        StartCoroutine(DelayDo(1, () =>
        {
            string prefabPath = string.Format("{0}/PRIZE_{1}_{2}", PlayerData.CurPlayerData._SceneType.ToString(), groupID, itemID);
            PrizeCabinetScene.GroupIndex = groupID;
            if (TipsData.CurData.GetTips(prefabPath))
                return;
            TipsData.CurData.OpenTips(prefabPath);

            MySceneManager.Get().PopUI("TipsPopup", "Play", new TipsSceneParameter(
           LocalizationHelper.GetLocalizationString("Prize UnLock Des"),
           Resources.Load<GameObject>(prefabPath), "Try",
           () =>
           {
               PrizeCabinetScene.GroupIndex = groupID;

               // Saves before switching scenes so the board is kept.
               instance.StoreData();
               MySceneManager.Get().JoinScene("PrizeCabinet", true);

               ZENVETOAnalyticsManager.LogAppEvent("PrizeCabinetEnter", new ZENVETOAnalyticsParameter("Type", "ClickTips"));
           })
           { GameObjectScale = 0.5f });
        }));
    }
    
    public void ShowRewardsTip(DailyChallengePrizeType type, int amount,Vector3 pos)
    {
        DailyChallengeRewardTip tip = GameObject.Instantiate((GameObject)Resources.Load("DailyChallengeRewardTip")).GetComponent<DailyChallengeRewardTip>();
        tip.Type = type;
        tip.Amount = amount;
        tip.ShowPosition = pos;
        tip.ShowTime = 4f;
        tip.transform.SetParent(Canvas.transform,false);
	}

    public void UpdateSettingAndFacebookButtonPos()
    {
        float posY = -570f;

        SettingButton.transform.localPosition = new Vector3(SettingButton.transform.localPosition.x, posY, SettingButton.transform.localPosition.z);
        FacebookButton.transform.localPosition = new Vector3(FacebookButton.transform.localPosition.x, posY, FacebookButton.transform.localPosition.z);
    }

	public void Cheer()
    {
		Scene3D.BroadcastMessage("MyMesgCheer", SendMessageOptions.DontRequireReceiver);
	}
	
    /// <summary>
    /// When the charge reaches the trigger (for example, 9 to 10 with a trigger of 10), the wheel
    /// popup opens after 0.5 seconds. Later calls at or above the trigger do not schedule it again
    /// until the charge falls below.
    /// </summary>
    public void GetWheelGameCoin()
    {
		GameObject go = GameObject.Instantiate(ResourceManager.Instance.PARTICLE_WHEEL_COIN_GET_EFFECT);
		go.transform.position = Scene3D.Transform_WheelBox_EffectPoint.position;
		Destroy(go,2.0f);

        if (WheelGameIsShowing && SceneData.GetSceneData().WheelGameChargeCount < GameSetting.WHEEL_GAME_TRIGGER_COUNT)
            WheelGameIsShowing = false;
        if (!WheelGameIsShowing && SceneData.GetSceneData().WheelGameChargeCount >= GameSetting.WHEEL_GAME_TRIGGER_COUNT)
        {
            WheelGameIsShowing = true;
            this.StartCoroutine(DelayWheelGame());
        }
	}
    IEnumerator DelayWheelGame()
    {
        yield return new WaitForSeconds(0.5f);
        
        MySceneManager.Get().TryPopUI("WheelGamePopup", null, null);
    }

    public void GetDailyChallengeItem()
    {
		if(DailyChallenge.activeSelf)
			DailyChallenge.GetComponent<MyRapidScale>().enabled = true;
	}

    /// <summary>
    /// XP and Wheel types have no counter label here.
    /// </summary>
    public void UpdateUIAmount(PropCoinGetType type)
    {
        switch (type)
        {
            case PropCoinGetType.Carrot:
                Text_carrotCount.text = PlayerData.CurPlayerData.Prop_CarrotOnCount.ToString();
                break;
            case PropCoinGetType.LongPush:
                Text_longPushCount.text = PlayerData.CurPlayerData.Prop_LongPushCount.ToString();
                break;
            case PropCoinGetType.Slot:
                Text_SlotGameCount.text = PlayerData.CurPlayerData.Prop_SlotGameCount.ToString();
                break;
            case PropCoinGetType.Spider:
                Text_spiderCount.text = PlayerData.CurPlayerData.Prop_SpiderCount.ToString();
                break;
            case PropCoinGetType.Jewel:
                Text_jewel_count.text = PlayerData.CurPlayerData.JewelCount.ToString();
                break;
            default:
                break;
        }
    }

    public Sprite GetLevelUpRewardSprite()
    {
        LevelUpRewardType type = (LevelUpRewardType)PlayerData.CurPlayerData.CurLevelUpRewardIndex;
        return LevelUpRewardSprites.First<LevelUpRewardSprite>(p => {
            return p.Type == type;
        }).Image;
    }

    /// <summary>
    /// Shows a badge with the number of completed achievements whose reward is still unclaimed,
    /// written into the badge's first child; it is hidden at zero.
    /// </summary>
    public void AchievementNewAmountUpdate()
    {
        int count = AchievementData.Current().GetCompleteAndNotGotRewardCount();
        if(count > 0)
        {
            Transform_AchievementNewAmount.gameObject.SetActive(true);
            Transform_AchievementNewAmount.GetChild(0).GetComponent<Text>().text = count.ToString();
        }
        else
        {
            Transform_AchievementNewAmount.gameObject.SetActive(false);
        }
    }

    public void PrizeCabinetHasNewPrize()
    {
        PrizeCabinetNewImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only one spider can be active at a time. If none are owned, the buy popup opens instead.
    /// </summary>
    public void Play_Btn_Spider(Transform btnTransform)
    {
        if (SpiderScript.IsBusy)
            return;

        if (PlayerData.CurPlayerData.Prop_SpiderCount > 0)
        {
            PlayerData.CurPlayerData.Prop_SpiderCount--;
            SpiderScript.ShowSpider();
            SpriderTip.gameObject.SetActive(true);

            UpdateUIAmount(PropCoinGetType.Spider);
            AddCircleCD(btnTransform, 10f);

            AchievementManager.Instance.RecordAchievement(AchievementType.Prop_Spider_Use_Count, 1, false);

            ZENVETOAnalyticsManager.LogAppEvent("Prop_Use_Spider");//action

            CollectData.Get().SpiderNumberOfTimesToPlay++;
            CollectData.Get().Save();
        }
        else
        {
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.PropSpider));
        }
    }

    /// <summary>
    /// The stay time is assigned, not added to: the base time plus the Farm prize group "2" reward.
    /// A second use sets it back to the full amount.
    /// </summary>
    public void Play_Btn_Carrot(Transform btnTransform)
    {
        if (PlayerData.CurPlayerData.Prop_CarrotOnCount > 0)
        {
            PlayerData.CurPlayerData.Prop_CarrotOnCount--;

            //墙体滞空时间
            SceneData.GetSceneData().CarrotRemainStayTime = GameSetting.CARROT_ON_TIME + SceneData.GetSceneData(SceneType.Farm).GetPrizeGroupReward("2");
            Debug.Log("Wall stay up Add Time:" + (SceneData.GetSceneData().CarrotRemainStayTime - GameSetting.CARROT_ON_TIME));

            UpdateUIAmount(PropCoinGetType.Carrot);
            AddCircleCD(btnTransform, 10f);

            AchievementManager.Instance.RecordAchievement(AchievementType.Prop_Carrot_Use_Count, 1, false);

            ZENVETOAnalyticsManager.LogAppEvent("Prop_Use_Carrot");//action

            CollectData.Get().SwimmingRingNumberOfTimesToPlay++;
            CollectData.Get().Save();
        }
        else
        {
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.PropCarrot));
        }
    }

    /// <summary>
    /// Increments the long-push counter and notifies the 3D scene through MyMesgDoLongPush.
    /// </summary>
    public void Play_Btn_LongPush(Transform btnTransform)
    {
        if (PlayerData.CurPlayerData.Prop_LongPushCount > 0)
        {
            PlayerData.CurPlayerData.Prop_LongPushCount--;
            SceneData.GetSceneData().PushPlateLongCount ++;

            Scene3D.BroadcastMessage("MyMesgDoLongPush", SendMessageOptions.DontRequireReceiver);

            UpdateUIAmount(PropCoinGetType.LongPush);
            AddCircleCD(btnTransform, 10f);

            AchievementManager.Instance.RecordAchievement(AchievementType.Prop_LongPush_Use_Count, 1, false);

            ZENVETOAnalyticsManager.LogAppEvent("Prop_Use_MegaDozer");//action

            CollectData.Get().PushPlateNumberOfTimesToPlay++;
            CollectData.Get().Save();
        }
        else
        {
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.PropLongPush));
        }
    }
    
    /// <summary>
    /// Only opens the popup. No slot prop is spent here.
    /// </summary>
    public void Play_Btn_SlotGame()
    {
        if (PlayerData.CurPlayerData.Prop_SlotGameCount > 0)
        {
            MySceneManager.Get().TryPopUI("SlotGamePopup", "Play", new FacebookParameter());
        }
        else
        {
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.PropSlot));
        }
    }

    public void Play_Btn_CoinShop()
    {
        ProductManager.BuyJewelForWhat = "Shop";
        MySceneManager.Get().TryPopUI("ShopPopup", null, null);
    }

    /// <summary>
    /// Saves before leaving. Index 0 is counted and logged as a click on the pig; any other index
    /// is logged as a button click.
    /// </summary>
    public void Play_Btn_Pig(int index)
    {
        StoreData();
        MySceneManager.Get().JoinScene("Pig", true);
        if(index == 0)
        {
            CollectData.Get().NumberOfInAttire++;
            CollectData.Get().Save();

            ZENVETOAnalyticsManager.LogAppEvent("EnterPig", new ZENVETOAnalyticsParameter("Type", "ClickPig"));
        }
        else
        {
            ZENVETOAnalyticsManager.LogAppEvent("EnterPig", new ZENVETOAnalyticsParameter("Type", "ClickButton"));
        }
    }

    public void Play_Btn_JewelShop()
    {
        ProductManager.BuyJewelForWhat = "Shop";
        MySceneManager.Get().TryPopUI("ShopPopup", null, null);
    }

    public void Play_Btn_PropShop()
    {
        MySceneManager.Get().TryPopUI("ShopPropPopup", null, null);
    }

    public void Play_Btn_PrizeCabinet()
    {
        StoreData();
        MySceneManager.Get().JoinScene("PrizeCabinet", true);

        ZENVETOAnalyticsManager.LogAppEvent("PrizeCabinetEnter", new ZENVETOAnalyticsParameter("Type", "ClickBtn"));
    }

    public void Play_Btn_WheelGame()
    {
        if (SceneData.GetSceneData().WheelGameChargeCount >= GameSetting.WHEEL_GAME_TRIGGER_COUNT)
        {
            MySceneManager.Get().TryPopUI("WheelGamePopup", null, null);
        }
        else
        {
            GameObject tip = GameObject.Instantiate((GameObject)Resources.Load("PaoPaoTip"));
            tip.transform.SetParent(Transform_2dWheel);
            tip.transform.localPosition = new Vector3(20, 0, 0);
            tip.GetComponent<PaoPaoTip>().Tip = LocalizationHelper.GetLocalizationString("10 coins drop into the moving box to activate it");
        }
    }

    public void Play_Btn_DailyBonus()
    {
        MySceneManager.Get().TryPopUI("DailyBouns", null, null);
    }

    public void Play_Btn_DailyChallenge()
    {
        MySceneManager.Get().TryPopUI("DailyChallengePopup", null, null);
    }

    /// <summary>
    /// Reports play time and held coins before opening the popup, so it shows current values.
    /// </summary>
    public void Play_Btn_Achievement()
    {
        if (PlayerData.CurPlayerData.Level >= GameSetting.Achievement_UnLock_Level)
        {
            AchievementManager.Instance.RecordAchievement(AchievementType.Time_Play, (int)m_PlayTime, false);
            AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);

            m_PlayTime = 0;

            MySceneManager.Get().TryPopUI("AchievementPopup", null, null);
        }
        else
        {
            CreateTips(Transform_Achievement, string.Format(LocalizationHelper.GetLocalizationString("Achievement will open at level"), GameSetting.Achievement_UnLock_Level), false);
        }
    }

    /// <summary>
    /// Once logged in, uploads the score and opens the inbox. Otherwise the same steps run in the
    /// connect popup's callback.
    /// </summary>
    public void Play_Btn_Facebook()
    {
        if (SocialManager.IsLogin())
        {
            SocialManager.UploadScore(PlayerData.CurPlayerData.CoinCount, PlayerData.CurPlayerData.JewelCount, null);

            MySceneManager.Get().TryPopUI("FacebookInboxPopup", null, null);
        }
        else
        {
            MySceneManager.Get().TryPopUI("FacebookConnectPopup", null, new FacebookParameter(()=>
                {
                    SocialManager.UploadScore(PlayerData.CurPlayerData.CoinCount, PlayerData.CurPlayerData.JewelCount, null);

                    MySceneManager.Get().TryPopUI("FacebookInboxPopup", null, null);
                }));
        }
    }

    public void Play_Btn_GhostCollection()
    {
        MySceneManager.Get().TryPopUI("GhostCollcetionPopup", null, null);
    }

    public void Play_Btn_Promotions()
    {
        MySceneManager.Get().TryPopUI("PromotionsPopup", null, null);
    }

    public void Play_Btn_Setting()
    {
        MySceneManager.Get().TryPopUI("SettingPopup", null, null);
    }

    public void Play_Btn_Scene()
    {
        MySceneManager.Get().TryPopUI("SwitchScenePopup", null, null);
    }

    /// <summary>
    /// Blocks new prompts for 10 seconds. A call made during that cooldown does not extend it.
    /// </summary>
    void OnTips()
    {
        if (isTips)
            return;
        isTips = true;
        StartCoroutine(DelayDo(10, () =>
            {
                isTips = false;
            }));
    }

    /// <summary>
    /// Attaches a bubble to the target. A left bubble is offset 20 units. Any other bubble is
    /// mirrored by a 180° Y turn; its text is then flipped back with a -1 x scale and a mirrored
    /// anchored x so it still reads correctly.
    /// </summary>
    void CreateTips(Transform transform,string title,bool left)
    {
        if (left)
        {
            GameObject tipGo = GameObject.Instantiate((GameObject)Resources.Load("PaoPaoTip"));
            tipGo.transform.SetParent(transform, false);
            tipGo.transform.localPosition = new Vector3(20, 0, 0);
            tipGo.GetComponent<PaoPaoTip>().Tip = title;
        }
        else
        {
            GameObject tipGo = GameObject.Instantiate((GameObject)Resources.Load("PaoPaoTip"));
            tipGo.transform.SetParent(transform, false);
            tipGo.transform.localPosition = new Vector3(0, 0, 0);
            tipGo.transform.localEulerAngles = new Vector3(0, 180, 0);
            tipGo.GetComponent<PaoPaoTip>().Tip = title;
            tipGo.GetComponent<PaoPaoTip>().Text_Tip.transform.localScale = new Vector3(-1, 1, 1);
            Vector2 pos = tipGo.GetComponent<PaoPaoTip>().Text_Tip.rectTransform.anchoredPosition;
            pos = new Vector2(-pos.x, pos.y);
            tipGo.GetComponent<PaoPaoTip>().Text_Tip.rectTransform.anchoredPosition = pos;
        }
    }

    void OnDestroy()
    {
        isDestory = true;
    }

	void OnApplicationQuit()
	{
		StoreData();
	}

    /// <summary>
    /// Saves only when pausing, not when resuming, and clears submitScore so the score uploads
    /// again afterwards.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            submitScore = false;

            StoreData();
        }
    }
}
