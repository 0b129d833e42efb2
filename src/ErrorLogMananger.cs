/*
 * Hooks Unity's log stream so that errors and exceptions are stored in ErrorLog, and asks the
 * player to send feedback after enough errors or enough launches.
 */
using UnityEngine;
using System.Net.Mail;
using UnityEngine.Events;

public class ErrorLogMananger  {

	static UnityAction hs;
	
	public static void Awake()
	{
		// Each call adds one more handler, so calling this twice records every error twice.
		Application.logMessageReceived += (condition, stackTrace, type) => {
			// The && short-circuit keeps other log types out of ErrorLog. A true result resets the
			// count before the prompt, so the next prompt takes eleven more errors.
			if ((type == LogType.Error || type == LogType.Exception) && ErrorLog.Get().InserErrorData(condition, stackTrace, type)) {
				ErrorLog.Get().ResetNumber();
				ShowSendEmail();
			}
		};
	}

	public static void ShowSendEmail()
	{
		MySceneManager.Get().PopUI("TipsPopup", null, new TipsSceneParameter(
			LocalizationHelper.GetLocalizationString("Upload Error Message"), 
			"Send", 
			delegate() {
				PlatformTools.FeedBack();
			}
		));
	}
	/// <summary>
	/// 启动器.
	/// </summary>
	public static void Laucher()
	{
		int count = MyStateManager.GetInt ("LaucherCount");
		count++;
		// Example: a stored 49 becomes 50, the prompt is shown, and 0 is saved.
		if (count >= 50) {
			count = 0;
			ShowSendEmail ();
		}
		MyStateManager.SetInt ("LaucherCount", count);
		MyStateManager.Save ();
	}
}
