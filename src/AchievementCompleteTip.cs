/*
 * Shows the title of a just-finished achievement tier and lets the player share it.
 * ReceiverParameter builds the title from the configured achievement name plus a numeral for the
 * zero-based tier index, so index 0 shows I. OnShare closes the popup and shares at once if logged
 * in; otherwise it opens a connect popup whose callback shares afterwards. Destroying the tip
 * opens the achievement list popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementCompleteTip : MonoBehaviour {

	public Text Title;

	void ReceiverParameter(AchievementParameterData data)
	{
		Title.text = AchievementManager.Instance.Config.Achievements[data.Type].GetTitle() + "  " + GetRoman123Str(data.CurAchievementIndex + 1);
	}

	string GetRoman123Str(int no)
	{
		switch (no)
		{
			case 1: return "I";
			case 2: return "II";
			case 3: return "III";
		}
		return "Ⅰ";
	}

    public void OnShare()
    {
        GetComponent<Popup>().Close();

        if (SocialManager.IsLogin())
        {
            Share();
        }
        else
        {
            MySceneManager.Get().TryPopUI("FacebookConnectPopup", null, new FacebookParameter(() =>
            {
                Share();
            }));
        }
    }

    void Share()
    {
		string[] urls = new string[]
		{
			"https://i.imgur.com/g2ZL6Bk.png",
			"https://imgur.com/ciuk1l3.png",
			"https://imgur.com/KvheHvx.png",
			"https://i.imgur.com/vJdY0aZ.png",
			"https://i.imgur.com/HY5Fyja.png",
		};

		// Random.Range with integer bounds excludes the upper bound, so any of the five images can
		// be picked.
		var imgUrl = urls[UnityEngine.Random.Range(0, urls.Length)];

		SocialManager.SendSate("pig_coin_dozer", "completed", "achievement", "Completed an Achievement", "https://www.studio-games.example/RoyalCoin", imgUrl, (state) =>
			{
				ZENVETOAnalyticsManager.LogAppEvent("ShareFacebook", new ZENVETOAnalyticsParameter("Type", "Achievement"), new ZENVETOAnalyticsParameter("Success", state));
			});
    }

    private void OnDestroy()
    {
        MySceneManager.Get().TryPopUI("AchievementPopup", null);
    }

}
