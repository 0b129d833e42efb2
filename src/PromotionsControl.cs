/*
 * Each frame, shows the promotion node only while time remains and writes the remaining time as
 * hours, minutes and seconds, using the hours component of the span.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PromotionsControl : MonoBehaviour
{
	public Transform PromotionsTransform;
	public Text _LeftTimeText;

	void Update()
	{
		var timeLeft = PromotionsJson.GetTimeLeft ();

		PromotionsTransform.gameObject.SetActive (timeLeft.TotalSeconds > 0);

		if (timeLeft.TotalSeconds > 0 && _LeftTimeText != null) 
		{
			_LeftTimeText.text = String.Format("{0:D2}:{1:D2}:{2:D2}" , timeLeft.Hours,timeLeft.Minutes,timeLeft.Seconds);
		}
	}
}
