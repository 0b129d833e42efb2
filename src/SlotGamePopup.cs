/*
 * Runs a slot mini game with one column per child of SlotItems, using one slot prop per spin.
 * Do_Spin decides each column's symbol and the coin prize from weighted tables before anything
 * moves. Update then scrolls the columns, stops them at staggered times, writes the chosen symbol
 * into each, and calls SpinFinished at the last column. SpinFinished pays the coins, plays effects
 * and raises SpinOver. ReceiverParameter must run before any spin, because it builds the column
 * data and fetches the audio source.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SlotGamePopup : MonoBehaviour
{
    public float Speed = 30;
    /// <summary>
    /// Column i spins for spinDurationTime + i * spinColumbAddTime seconds: 2.0, 2.4 and 2.8 for
    /// three columns.
    /// </summary>
    float spinDurationTime = 2f;
    float spinColumbAddTime = 0.4f;

    public Animator LightAnimator;

    public AudioClip Audio_Spinning;
    public AudioClip Audio_StopSpin;
    public AudioClip Audio_Win;

    /// <summary>
    /// Per-column weights for the six symbols. Each row sums to 84, so symbol 5 comes up with
    /// chance 21/84 = 25%, and symbols 0 and 1 with 5/84 each.
    /// </summary>
    int[][] ItemProbabilitys = new int[3][]{
        new int[6] { 5, 5, 15, 18, 20, 21 },
        new int[6] { 5, 5, 15, 18, 20, 21 },
        new int[6] { 5, 5, 15, 18, 20, 21 }
    };
    /// <summary>
    /// Row i holds the prize for symbol i, indexed by how many columns show it minus one. Three of
    /// symbol 0 pay 1000; symbol 5 pays 30, 40 or 50 for one, two or three matches.
    /// </summary>
    int[][] ItemPrizeConfig = new int[6][] {
        new int[3] { 0, 0, 1000 },
        new int[3] { 0, 0, 500 },
        new int[3] { 0, 0, 200 },
        new int[3] { 0, 0, 100 },
        new int[3] { 0, 0, 80 },
        new int[3] { 30, 40, 50 }
    };

    public Sprite[] Sprites;
    public Transform SlotItems;
    public Button Btn_Spin;
    public Text Text_slotPropCount;
    public Text Text_rewardCount;
    public Text Text_AddCount;
    [HideInInspector]
    public int TotalRewards = 0;
    public UnityEvent SpinOver = new UnityEvent();

    bool m_Spinning = false;

    SLotGameItemTransform[] items;

    AudioSource m_AudioSource;

    FacebookParameter _FacebookParameter;

    /// <summary>
    /// Builds the column data. The j-th child of each column is placed at y = 120 * j and given
    /// Sprites[j], so no column may have more children than Sprites has entries.
    /// </summary>
    void ReceiverParameter(FacebookParameter facebookParameter)
    {
        _FacebookParameter = facebookParameter;
        m_AudioSource = GetComponent<AudioSource>();
        items = new SLotGameItemTransform[SlotItems.childCount];
        for (int i = 0; i < items.Length; i++)
        {
            SLotGameItemTransform SLotGameItem = new SLotGameItemTransform();
            SLotGameItem.ItemTransform = SlotItems.GetChild(i);
            SLotGameItem.SpritesTransform = new Transform[SLotGameItem.ItemTransform.childCount];
            for (int j = 0; j < SLotGameItem.SpritesTransform.Length; j++)
            {
                SLotGameItem.SpritesTransform[j] = SLotGameItem.ItemTransform.GetChild(j);
                SLotGameItem.SpritesTransform[j].localPosition = new Vector3(0, 120 * j, 0);
                SLotGameItem.SpritesTransform[j].GetComponent<Image>().sprite = Sprites[j];
            }
            SLotGameItem.RotateTime = spinDurationTime + i * spinColumbAddTime;
            items[i] = SLotGameItem;
        }
        UpdateUI();
        Text_rewardCount.text = "0";
        Text_AddCount.text = "+0";
    }

    void Update()
    {
        if (m_Spinning)
        {
            int stopColumn = 0;
            foreach (var item in items)
            {
                if (item.RotateTime > 0)
                {
                    item.RotateTime -= Time.deltaTime;
                }
                else
                {
                    // After its timer runs out, a column keeps scrolling until a symbol wraps past
                    // -120, so it stops a little later than RotateTime.
                    item.ReadyToStop = true;
                }
                for (int j = 0; j < item.SpritesTransform.Length; j++)
                {
                    if (item.DoingStop)
                    {
                        for (int m = 0; m < item.SpritesTransform.Length; m++)
                        {
                            // A stopped column snaps its symbols back to y = 0, 120, 240 and so
                            // on, which puts child 0, now carrying the result sprite, at y = 0.
                            item.SpritesTransform[m].localPosition = new Vector3(item.SpritesTransform[m].localPosition.x, m * 120, item.SpritesTransform[m].localPosition.z);
                        }
                        // Only the last column in the stopped state ends the spin; the break
                        // leaves the inner loop, but the outer loop still finishes this frame.
                        if (stopColumn == items.Length - 1)
                        {
                            m_Spinning = false;
                            SpinFinished();
                            break;
                        }
                    }
                    else
                    {
                        item.SpritesTransform[j].localPosition += (Vector3.down * Speed * Time.deltaTime);
                        if (item.SpritesTransform[j].localPosition.y <= -120)
                        {
                            // A symbol that falls to -120 moves to 120 above the current highest
                            // symbol, so the column scrolls in an endless loop.
                            item.SpritesTransform[j].localPosition = new Vector3(item.SpritesTransform[j].localPosition.x, item.SpritesTransform.OrderByDescending(p => p.localPosition.y).First().localPosition.y + 120, item.SpritesTransform[j].localPosition.z);
                            if (item.ReadyToStop)
                            {
                                item.DoingStop = true;
                                // The result sprite replaces child 0's sprite, so the symbol shown
                                // matches the prize already computed in Do_Spin.
                                item.SpritesTransform[0].GetComponent<Image>().sprite = Sprites[item.Reslut];
                                ColumnSpinFinished();
                            }
                        }
                    }
                }
                stopColumn++;
            }
        }
    }

    private void UpdateUI()
    {
        if (m_Spinning)
            Btn_Spin.interactable = false;
        else if (PlayerData.CurPlayerData.Prop_SlotGameCount > 0)
            Btn_Spin.interactable = true;
        else
            Btn_Spin.interactable = false;

        Text_slotPropCount.text = "X " + PlayerData.CurPlayerData.Prop_SlotGameCount;
        PlayScene.instance.UpdateUIAmount(PropCoinGetType.Slot);
    }

    int RandomResult(int column)
    {
        int probabilityTotalCount = 0;
        foreach (int count in ItemProbabilitys[column])
        {
            probabilityTotalCount += count;
        }
        // Random.Range with ints excludes the upper bound, so this draws 1..total and each symbol
        // gets as many draws as its table value.
        int randomNum = Random.Range(1, probabilityTotalCount + 1);
        // With the 84-weight row, a draw of 1-5 returns 0, 6-10 returns 1, 11-25 returns 2, 26-43
        // returns 3, 44-63 returns 4 and 64-84 returns 5.
        for (int i = 0; i < ItemProbabilitys[column].Length; i++)
        {
            randomNum -= ItemProbabilitys[column][i];
            if (randomNum <= 0)
            {
                return i;
            }
        }
        // Reached only if the weights total zero or less; Range(1, 1) then returns 1, nothing
        // brings it to zero, and symbol 0 is returned.
        return 0;
    }

    void Do_Spin()
    {
        LightAnimator.Play("Slots_Lights");
        Text_rewardCount.text = "0";
        Text_AddCount.text = "+0";
        m_Spinning = true;
        if (items != null)
        {
            int columnIndex = 0;
            foreach (var item in items)
            {
                item.RotateTime = spinDurationTime + columnIndex * spinColumbAddTime;
                item.ReadyToStop = false;
                item.DoingStop = false;
                item.Reslut = 0;
                columnIndex++;
            }
        }
        List<int> results = new List<int>();
        int index = 0;
        foreach (var item in items)
        {
            item.Reslut = RandomResult(index);
            results.Add(item.Reslut);
            index++;
        }
        TotalRewards = 0;
        // Example: results {3, 3, 5} give ItemPrizeConfig[3][1] = 0 for the pair plus
        // ItemPrizeConfig[5][0] = 30, so TotalRewards is 30; {0, 0, 0} gives 1000.
        for (int i = 0; i < Sprites.Length; i++)
        {
            int equalSpriteCount = results.Count(p => p == i);
            if (equalSpriteCount > 0)
            {
                TotalRewards += ItemPrizeConfig[i][equalSpriteCount - 1];
            }
        }
        UpdateUI();
        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            m_AudioSource.clip = Audio_Spinning;
            m_AudioSource.Play();
            m_AudioSource.loop = true;
        }
        AchievementManager.Instance.RecordAchievement(AchievementType.LittleGame_Slot_Play_Count, 1, false);
        // When the daily spin challenge records progress, the play scene is asked to handle the
        // challenge item.
        if (MyGameConfig.Instance.DailyChallengeRecordIfNeed(DailyChallengeType.Spin_Slot, 1))
        {
            PlayScene.instance.GetDailyChallengeItem();
        }
    }

    public void SpinFinished()
    {
        // The bonus is the base total times the Beach scene's group "2" prize multiplier, rounded
        // up. With 30 coins and a multiplier of 0.5, the bonus is 15 and 45 coins are paid.
        int reward = Mathf.CeilToInt(TotalRewards * SceneData.GetSceneData(SceneType.Beach).GetPrizeGroupReward("2"));
        Text_AddCount.text = string.Format("+{0}", reward);
        // The sum is added even when TotalRewards is zero; the tip, win sound and light trigger
        // only follow a nonzero win.
        PlayerData.CurPlayerData.CoinCount += (TotalRewards+reward);
        if (TotalRewards > 0)
        {
            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, TotalRewards+reward, new Vector3(0, -70, 0), true);
        }
        AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);
        UpdateUI();
        m_AudioSource.Stop();
        m_AudioSource.loop = false;
        if (TotalRewards > 0)
        {
            if (PlayerData.CurPlayerData.MusicSwitch)
            {
                m_AudioSource.clip = Audio_Win;
                m_AudioSource.Play();
            }

            LightAnimator.SetTrigger("REWARD");
        }
        Text_rewardCount.text = TotalRewards.ToString();
        SpinOver.Invoke();
        ZENVETOAnalyticsManager.LogAppEvent("Spin_Lucky_Slot", new ZENVETOAnalyticsParameter("Coins", TotalRewards));
    }
    public void ColumnSpinFinished()
    {
        SoundManager.instance.Play(Audio_StopSpin);
    }

    public void Btn_Do_Spin()
    {
        // Ignores presses during a spin or with no props left. Otherwise the prop is spent and the
        // play is counted before Do_Spin, which also locks the button through UpdateUI.
        if (m_Spinning || PlayerData.CurPlayerData.Prop_SlotGameCount <= 0)
            return;
        PlayerData.CurPlayerData.Prop_SlotGameCount--;
        CollectData.Get().SlotNumberOfTimesToPlay++;
        CollectData.Get().Save();
        Do_Spin();
    }

    void OnDestroy()
    {
        if (_FacebookParameter.Action != null)
        {
            _FacebookParameter.Action.Invoke();
        }
    }
}

/// <summary>
/// Per-column spin state: the column root, its symbol transforms, remaining spin time, the stop
/// flags (ReadyToStop is set before DoingStop) and the chosen symbol index.
/// </summary>
public class SLotGameItemTransform
{
    public Transform ItemTransform;
    public Transform[] SpritesTransform;

    public float RotateTime;
    public bool ReadyToStop;
    public bool DoingStop;
    public int Reslut;
}
