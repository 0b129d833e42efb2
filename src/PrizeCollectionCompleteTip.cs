/*
 * Tip shown when a prize group is complete. ReceiverParameter takes the group ID, logs the
 * completion together with the current scene, and then calls UpdateUI. UpdateUI walks the group's
 * rewards: for each slot within the group's level it sets the description text, and it greys out
 * the image of each slot beyond that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeCollectionCompleteTip : MonoBehaviour
{
    public Text DescText;
    public Transform RewardItemsTransform;
    string m_GroupID;

    private void ReceiverParameter(string groupID)
    {
        m_GroupID = groupID;
        ZENVETOAnalyticsManager.LogAppEvent("Collection_Complete", new ZENVETOAnalyticsParameter("Group", m_GroupID), new ZENVETOAnalyticsParameter("Scene", PlayerData.CurPlayerData._SceneType));

        UpdateUI();
    }

    void UpdateUI()
    {
        int level = SceneData.GetSceneData().GetPrizeGroupLevel(m_GroupID);
        // With level 2, slots 0 and 1 count as active and slot 2 onward is greyed;
        // RewardItemsTransform needs one child per reward.
        for (int i = 0; i < GameSetting.PrizeRewards[PlayerData.CurPlayerData._SceneType][m_GroupID].Rewards.Count; i++)
        {
            // 激活
            if (i <= level - 1)
            {
                DescText.text = LocalizationHelper.GetLocalizationString(GameSetting.PrizeRewards[PlayerData.CurPlayerData._SceneType][m_GroupID].Desc);
            }
            else
            {
                RewardItemsTransform.GetChild(i).GetComponent<Image>().color = Color.gray;
            }
        }
    }
}
