/*
 * Holds a timed sale offer fetched as JSON and cached in a static field, with static getters that
 * fall back to defaults when nothing has been fetched. Download fetches the file, keeps a copy in
 * MyStateManager and opens the sale popup once for each new end time. GetTimeLeft is the single
 * test for an active sale: it is negative unless a fetched config has its switch on.
 */
using System;
using UnityEngine;

[Serializable]
public class PromotionsJson
{
	private const string ServerConfigFileURL = "https://cdn.example/CoinDozer/v2/PromotionsJson.json";
	private const string LocalConfigKey = "___PromotionsJson";

	public string _UTCTimeEnd;
	public string _store_sales_id;
    public bool IsSwitch;

	public int Jewels;
	public int Coins;

	public string Sale;

	private static PromotionsJson config;

	public static void Download()
	{
		// No fetch happens while a sale is still running.
		if (GetTimeLeft().TotalSeconds > 0) return;

		Coroutiner.LoadText (ServerConfigFileURL, (reslut) => 
			{
				if (!string.IsNullOrEmpty (reslut)) 
				{	
					config = JsonUtility.FromJson<PromotionsJson> (reslut);
					MyStateManager.SetString (LocalConfigKey , reslut);
					MyStateManager.Save();

					// The last shown end time is stored under its own key, so the popup appears
					// once for each distinct end time.
					if (MyStateManager.GetString("_UTCTimeEnd") == config._UTCTimeEnd) return;

					if (GetTimeLeft().TotalSeconds > 0) 
					{
						MyStateManager.SetString("_UTCTimeEnd" , config._UTCTimeEnd);
						MySceneManager.Get().TryPopUI("PromotionsPopup",null,null);
					}
				}

			});
	}

	public static TimeSpan GetTimeLeft()
	{
		if (config != null && config.IsSwitch) 
		{
			// The end string is parsed and compared with the current UTC time, so a past end gives
			// a negative span.
			return DateTime.Parse (config._UTCTimeEnd).Subtract (DateTime.UtcNow);
		}

		return TimeSpan.FromSeconds (-1);
	}

	public static int GetJewels()
	{
		if (config == null) return 0;

		return config.Jewels;
	}

	public static int GetCoins()
	{
		if (config == null) return 0;

		return config.Coins;
	}

	public static string GetId()
	{
		if (config == null) return "store_sales_3";

		return config._store_sales_id;
	}

	public static string GetSale()
	{
		if (config == null) return string.Empty;

		return config.Sale;
	}

	public static void BuySuccess()
	{
		ZENVETOAnalyticsManager.LogAppEvent ("BuySale");
		// Rewards come from the stored copy, not from the cache.
		var storedConfig = JsonUtility.FromJson<PromotionsJson> (MyStateManager.GetString (LocalConfigKey));

		MySceneManager.Get().ShowBuySuccess(ShopItemType.Jewel , storedConfig.Jewels);
		MySceneManager.Get().ShowBuySuccess(0.5f , ShopItemType.Coin , storedConfig.Coins);

		PlayerData.CurPlayerData.CoinCount += storedConfig.Coins;
		PlayerData.CurPlayerData.JewelCount += storedConfig.Jewels;
		PlayerData.CurPlayerData.Save ();
	}
}
