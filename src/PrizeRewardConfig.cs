/*
 * Localization keys for a group's reward title and text, plus its reward values.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizeRewardConfig {

	public string Title;
	public string Desc;
	public List<float> Rewards;
}
