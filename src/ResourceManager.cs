/*
 * Global startup object. Awake publishes the static Instance, fixes the frame rate at 60, keeps
 * the screen awake and registers a callback to run when network time arrives. That callback
 * downloads promotions, opens the welcome-back, daily-bonus, update-notice and version popups when
 * they are due, and records a social-cache launch time. Start loads product definitions and hooks
 * purchase success, which credits jewels or coins and saves the player. Exit time is saved as
 * ticks on quit and on pause, and the callback is registered again on later resumes.
 */
using UnityEngine;
using System;

public class ResourceManager : MonoBehaviour {
	public static ResourceManager Instance = null;

	//Particles
	public GameObject PARTICLE_WATER_EFFECT;
	public GameObject PARTICLE_PROPCOIN_EFFECT;
	public GameObject PARTICLE_WHEEL_COIN_GET_EFFECT;
	public GameObject PARTICLE_BOMB_EFFECT;

	//audios
	public AudioClip AUDIO_COIN_IN;
	public AudioClip AUDIO_GET_COIN;
	public AudioClip AUDIO_FALL_IN_WATER;
	public AudioClip AUDIO_PRIZE_FALL_IN_WATER;
	public AudioClip AUDIO_SILVER_BIRTH;
	public AudioClip AUDIO_COIN_IN_CD;
	public AudioClip AUDIO_WHEEL_COIN_GET;
	public AudioClip AUDIO_SHAKE;

	public GameObject VideoObject;
	public GameObject InterstitialObject;

	[HideInInspector]
	public static float Coin_Shine_CD;

	[HideInInspector]
	public string TargetSceneName;
	[HideInInspector]
	public bool ShowNewUpdatePopup;
	[HideInInspector]
	public float OfflineTime;


	[HideInInspector]
	public ProductInfos ShopProductInfos;

	private bool m_IsJustOpenGame = true;

	void Awake() {
		ErrorLogMananger.Awake ();
		Instance = this;

		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		GetNetWorldTimeComplete ();
	}

	// Use this for initialization
	void Start () {
		ReadProductInfos (ZENVETOFile.ReadFromRescoures("products"));
    
        AudioListener.pause = false;
		InitFacebookSDK ();
		
	}

	void InitFacebookSDK() {
		// Once SocialManager init completes, the initialized flag is logged; cloud download and
		// analytics base data follow only if the user is also logged in.
		SocialManager.Initial(()=>{
			ZENVETOAnalyticsManager.LogAppEvent("LaucherApp", new ZENVETOAnalyticsParameter("LoginFacebook", SocialManager.IsInitialized()));
			if (SocialManager.IsInitialized() && SocialManager.IsLogin()) {
				SynchronizationManager.Download();
				ZENVETOAnalyticsManager.SetBaseData();
			}
		});

	}

	void GetNetWorldTimeComplete() {
		// Without a NetworkTimeController nothing is registered, so none of the launch popups
		// appear.
		if (NetworkTimeController.instance == null) {
			return;
		}
		// Assigning replaces any earlier callback rather than adding one, so registering again on
		// resume does not stack handlers.
		NetworkTimeController.instance.GetNetWorldTimeComplete = () => {
			PromotionsJson.Download();
			if(NeedGiveOfflineCoinRewards()) {
				MySceneManager.Get().TryPopUI("WelcomeBack");
			}
			if (DailyBonusController.NewDay())
			{
				MySceneManager.Get().TryPopUI("DailyBouns");
			}
			if (ShowNewUpdatePopup)
			{
				ShowNewUpdatePopup = false;
				NotificationPopup.TryShow();
			}
			IsNewVersion();
			SocialCache.Launer(DateTime.Now);
		};
	}
	public static bool DontTalkMeNewVesion;
	void IsNewVersion() {
		// The key embeds Application.version, so this block runs once per distinct version.
		string KeyVersion = string.Format("{0}:{1}", "version", Application.version);
		if (MyStateManager.HasKey (KeyVersion) == false) {
			MyStateManager.SetString (KeyVersion, KeyVersion);
			// The key is already stored, so a suppressed notice is not shown later for this
			// version, and the ad count reset is skipped too.
			if(DontTalkMeNewVesion) {
				return;
			}
			PlayerData.CurPlayerData.WatchADRemainCount = MyGameConfig.Instance.MyNumericConfig
				.WatchADRemainCount;
			MySceneManager.Get().PopUI("TipsPopup", null, 
			                           new TipsSceneParameter(LocalizationHelper.GetLocalizationString("Version Description"))
			                           {
				TextAnchor = TextAnchor.MiddleLeft
			});
		}
	}

	void ShopProductBuySuccess(string productID) {
		// Any successful purchase turns the banner ad off, and the play scene repositions its
		// buttons if it is loaded.
		if (PlayerData.CurPlayerData.ShowBannerAD) {
			PlayerData.CurPlayerData.ShowBannerAD = false;
			
			if (PlayScene.instance != null){
				PlayScene.instance.UpdateSettingAndFacebookButtonPos();
			}
		}

		ProductPageInfo info = ShopProductInfos.GetProductInfo (productID).PageInfo;
		switch (info._ProductType) {
		case MyProductType.Jewel:
			MySceneManager.Get().ShowBuySuccess(ShopItemType.Jewel, info.Vaule);
			CollectData.Get ().DoBuyJewel (info.Vaule.ToString ());
			CollectData.Get ().BuyJewel += info.Vaule;
			CollectData.Get ().Save ();
			PlayerData.CurPlayerData.JewelCount += info.Vaule;
			PlayerData.CurPlayerData.Save();
			ZENVETOAnalyticsManager.LogAppEvent("BuyJewel",new ZENVETOAnalyticsParameter("product_packagename",productID), 
			                                new ZENVETOAnalyticsParameter("Why", ProductManager.BuyJewelForWhat));
			break;
		case MyProductType.Coin:
			MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, info.Vaule);
			PlayerData.CurPlayerData.CoinCount += info.Vaule;
			PlayerData.CurPlayerData.Save();
			break;
		case MyProductType.Sale:
			PromotionsJson.BuySuccess();
			break;
		default:
			CommonBuyPopup.BuySuccess();
			break;
		}
	}

	private void ReadProductInfos(string json) {
		try {
			// An empty string, or an exception while parsing, leaves the purchase listener
			// unregistered; every exception here is discarded.
			if(string.IsNullOrEmpty(json) == false) {
				ShopProductInfos = JsonUtility.FromJson<ProductInfos>(json);
				ProductManager._BuyScuessEvent.AddListener(ShopProductBuySuccess);
				ProductManager.initialization();
			}
		} catch(System.Exception) {

		}
	}

	private bool NeedGiveOfflineCoinRewards() {
		// Zero ticks means no exit time was ever recorded, so no reward is given.
		if(PlayerData.CurPlayerData.ExitGameTime == 0L) {
			return false;
		}
		// Elapsed time is cut to whole seconds; an exit two hours ago gives 7200, which is
		// compared with the configured regen time.
		OfflineTime = (int)DateTime.Now.Subtract (new DateTime (PlayerData.CurPlayerData.ExitGameTime)).TotalSeconds;
		if (OfflineTime >= MyGameConfig.Instance.GetOfflineRegenTime ()) {
			return true;
		}
		return false;
	}

	void OnApplicationQuit() {
		PlayerData.CurPlayerData.ExitGameTime = DateTime.Now.Ticks;
		PlayerData.CurPlayerData.Save ();
	}

	void OnApplicationPause(bool pause) {
		if (pause) {
			PlayerData.CurPlayerData.ExitGameTime = DateTime.Now.Ticks;
			PlayerData.CurPlayerData.Save ();
		} else {
			// The first unpause is ignored because Awake already registered the callback; later
			// resumes register it again.
			if(m_IsJustOpenGame) {
				m_IsJustOpenGame = false;
				return;
			}
			print ("Unpause Get NetWorkTime Complete Do");
			GetNetWorldTimeComplete();
		}
	}
}
