/*
 * Handles a prize object falling through the machine. It plays a drop sound when spawned high, and
 * reacts only to the first trigger it meets. Entering the COIN_GET trigger counts the prize, gives
 * experience, shows effects and adds it to the scene data. Entering Water plays a splash and
 * counts it as lost. The Invalid flag makes either outcome happen at most once per object.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(AudioSource))]
public class Prize : MonoBehaviour
{
    [HideInInspector]
	public int GroupID;
    [HideInInspector]
    public int ItemID;

    [HideInInspector]
    public bool IsGet = false;
    [HideInInspector] 
    public bool Invalid = false;

    private AudioSource _audio_source;
    // Use this for initialization
    void Start()
    {
        _audio_source = this.GetComponent<AudioSource>();

        // Only prizes that start above 0.5 on y play the drop sound, and only with music switched
        // on.
        if (this.transform.position.y > 0.5f)
        {
            if (PlayerData.CurPlayerData.MusicSwitch)
            {
                _audio_source.Play();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        // Both outcomes set this flag, so a prize that reached one trigger ignores the other.
        if (Invalid) return;

        if (col.transform.name == "COIN_GET")
        {
            
            if (IsGet != true)
            {
                
                CollectData.Get().DoPrizeCount();
                CollectData.Get().GetPrizeCount++;
                CollectData.Get().Save();

                IsGet = true;
                Invalid = true;

                // AddExp returns true when this prize caused a level-up.
                if (PlayerData.CurPlayerData.AddExp(MyGameConfig.Instance.GetPrizeExp()))
                {
					PlayScene.instance.LevelUp ();
				}

				PlayScene.instance.Cheer();
				PlayScene.instance.PrizeCabinetHasNewPrize ();
				PlayScene.instance.ShowPrizeGetEffect(GroupID, ItemID);

                // Group levels for groups 1 to PRIZE_TOTAL_GROUP are summed across Beach and Farm,
                // before and after the prize is added. If the sum rises, for example from 3 to 4,
                // the completion popup opens for this GroupID.
                var oldSum = 0;

                for (int i = 0; i < GameSetting.PRIZE_TOTAL_GROUP; i++)
                {
                    oldSum += SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupLevel((i + 1).ToString());
                    oldSum += SceneData.GetSceneData(SceneType.Farm).GetPrizeGroupLevel((i + 1).ToString());
                }

                Debug.Log("Prize old set " + oldSum);

                //判断 添加
                SceneData.GetSceneData().AddPrize (GroupID.ToString(), ItemID.ToString());

                var newSum = 0;

                for (int i = 0; i < GameSetting.PRIZE_TOTAL_GROUP; i++)
                {
                    newSum += SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupLevel((i + 1).ToString());
                    newSum += SceneData.GetSceneData(SceneType.Farm).GetPrizeGroupLevel((i + 1).ToString());
                }

                Debug.Log("Prize new set " + newSum);

                if (newSum > oldSum)
                {
                    MySceneManager.Get().PopUI("PrizeCollectionCompletePopup", null, GroupID.ToString());
                }

                // Package count is recorded as the new total, and prize count as an increment of
                // 1.
                AchievementManager.Instance.RecordAchievement(AchievementType.Prize_Package_Count, newSum, true);
                AchievementManager.Instance.RecordAchievement(AchievementType.Prize_Get_Count, 1, false);

                if (MyGameConfig.Instance.DailyChallengeRecordIfNeed(DailyChallengeType.Prize_Get, 1))
                {
                    PlayScene.instance.GetDailyChallengeItem();
                }
               
            }
        }
        else if (col.transform.name == "Water")
        {
            Invalid = true;

            GameObject waterEffect = GameObject.Instantiate (ResourceManager.Instance.PARTICLE_WATER_EFFECT);
            waterEffect.transform.position = this.transform.position;
            // The splash effect is destroyed after 2 seconds.
            Destroy (waterEffect, 2);

            if (PlayerData.CurPlayerData.MusicSwitch)
            {
                _audio_source.clip = ResourceManager.Instance.AUDIO_PRIZE_FALL_IN_WATER;
                _audio_source.Play();
            }
            CollectData.Get().CheckDropPrize();
            CollectData.Get().DropPrizeCount++;
            CollectData.Get().Save();

            AchievementManager.Instance.RecordAchievement(AchievementType.Prize_Lost_Count, 1, false);
        }

    }
}
