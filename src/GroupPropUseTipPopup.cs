/*
 * Periodically shows an offer to spend 5 jewels on a boost, driven by a single timer. Once shown,
 * the offer stays for 15 seconds; after that it is checked again each time the timer passes 30
 * seconds, and it appears only if SetState last allowed it. Each showing is counted and saved.
 * Using the offer applies the boost to the current scene and hides the tip; without enough jewels,
 * the jewel purchase popup opens instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupPropUseTipPopup : MonoBehaviour
{
    bool isShow;
    bool isReday;
    float time;
    Animator m_Animator;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
    }
    void Update()
    {
        time += Time.deltaTime;

        // The timer restarts on hide, so the next show check comes 30 seconds later.
        if (isReday && time > 15)
        {
            isReday = false;
            time = 0;
        }
        if (!isReday && time > 30)
        {
            // If showing is not allowed, the timer is not reset, so the tip appears on the first
            // frame after SetState(true).
            isReday = isShow;
            if (isReday)
            {
                time = 0;
                CollectData.Get().GroupNumberOfTimesToShow++;
                CollectData.Get().Save();

                ZENVETOAnalyticsManager.LogAppEvent("GroupPropShow");
            }
        }

        m_Animator.SetBool("Show", isReday);
    }

    void OpenHide()
    {
        isReday = false;
        m_Animator.SetBool("Show", false);
    }

    public void SetState(bool state)
    {
        isShow = state;
    }

    public void Btn_Use()
    {
        if (!isReday)
        {
            return;
        }

        if (PlayerData.CurPlayerData.JewelCount >= 5)
        {
            CollectData.Get().UseJewelCount += 5;
            CollectData.Get().GroupNumberOfTimesToUse++;
            CollectData.Get().Save();

            PlayerData.CurPlayerData.JewelCount -= 5;
            PlayScene.instance.UpdateUIAmount(PropCoinGetType.Jewel);

            SceneData.GetSceneData().PushPlateLongCount++;
            // The stay time is the base carrot time plus the Farm scene's reward for prize group
            // "2".
            SceneData.GetSceneData().CarrotRemainStayTime = GameSetting.CARROT_ON_TIME + SceneData.GetSceneData(SceneType.Farm).GetPrizeGroupReward("2");
            // The message reaches every receiver under the 3D scene; DontRequireReceiver avoids an
            // error when none handles it.
            PlayScene.instance.Scene3D.BroadcastMessage("MyMesgDoLongPush", SendMessageOptions.DontRequireReceiver);
            AchievementManager.Instance.RecordAchievement(AchievementType.Prop_Carrot_Use_Count, 1);
            AchievementManager.Instance.RecordAchievement(AchievementType.Prop_LongPush_Use_Count, 1);
            ZENVETOAnalyticsManager.LogAppEvent("Prop_GroupProp_Use", new ZENVETOAnalyticsParameter("Jewel", PlayerData.CurPlayerData.JewelCount));
            OpenHide();
        }
        else
        {
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
        }
    }
}
