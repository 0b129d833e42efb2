/*
 * Manages local reminders: every pending notification is cancelled on Awake and on resume, and new
 * ones are scheduled on pause or quit, but only while the opt-in flag is set. The flag is just the
 * presence of a key in MyStateManager, which SwitchState adds or deletes.
 */
using System;
using UnityEngine;

public class ZENVETONotification : MonoBehaviour  {

	const string NotificationsStateKey = "NotificationsState";

	public static void NotificationMessage(int id ,string title,string message,TimeSpan timeSpan)
	{
		// A negative delay means the target time has already passed, so nothing is scheduled.
		if (timeSpan.TotalMilliseconds < 0)	return;
		LocalNotification.SendNotification (id, timeSpan, title,  message);
	}

	public static void CleanNotification()
	{
		LocalNotification.CancelAllNotifications ();
	}

	public static void RegisterForNotifications()
	{
		MyStateManager.SetInt (NotificationsStateKey,1);
		MyStateManager.Save ();
	}

	public static void UnregisterForRemoteNotifications()
	{
		MyStateManager.DeleteKey (NotificationsStateKey);
		MyStateManager.Save ();
	}
	
	public static bool GetNotificationsState()
	{
		return MyStateManager.HasKey (NotificationsStateKey);
	}

	public static void SwitchState()
	{
		if (GetNotificationsState()) UnregisterForRemoteNotifications ();
		else RegisterForNotifications ();
	}

	void Awake()
	{
		CleanNotification ();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused) {
			CheckNotification ();
		}else{
			CleanNotification ();
		}
	}

	void OnApplicationQuit()
	{
		CheckNotification ();
	}

	private void CheckNotification()
	{
		if (GetNotificationsState()) {
			// Example: a maximum of 30, a current 20 and a regen time of 60 give 10 * 60 = 600
			// seconds until full; at or above the maximum nothing is scheduled.
			int coinsToMax = MyGameConfig.Instance.GetCoinMaxRegenCount() - PlayerData.CurPlayerData.CoinCount;
			if(coinsToMax > 0){
				int time = coinsToMax * MyGameConfig.Instance.GetOfflineRegenTime();
				NotificationMessage(1,"Fashion Coin",LocalizationHelper.GetLocalizationString("Offline Coin Max Notification"),TimeSpan.FromSeconds(time));

			}
			if(PlayerData.CurPlayerData.DailyChallengeBeginTime > 0){
				// The stored value is read as ticks; one day after the challenge began, minus now,
				// is the delay, which is negative once that time has passed.
				DateTime remindTime = new DateTime(PlayerData.CurPlayerData.DailyChallengeBeginTime);
				remindTime = remindTime.AddDays(1);
				NotificationMessage(2,"Fashion Coin",LocalizationHelper.GetLocalizationString("Daily Challenge Ref Notification"), remindTime.Subtract(DateTime.Now));
			}
			// The bonus reminder is set one day ahead when the bonus is not at its maximum, or on
			// the last day of a month, when tomorrow falls in a new month.
			if(!DailyBonusController.IsMax() || DateTime.Now.AddDays(1).Month != DateTime.Now.Month){
				NotificationMessage(3,"Fashion Coin",LocalizationHelper.GetLocalizationString("Daily Bonus Ref Notification"), TimeSpan.FromDays(1));
			}
		}


	}

}
