/*
 * Runs the monthly daily-login bonus: a fixed 15-entry reward table, a persisted record of days
 * claimed this month, and the screen that lays out one cell per day and pays today's reward.
 * Static NewDay and IsMax read the shared record to decide whether the screen should open. When it
 * opens, Start calls LaunchDay, which advances and saves the count at most once per calendar day,
 * then builds the cells and credits the reward to PlayerData. The record is one static instance,
 * loaded lazily by whichever entry point runs first, and LoadFromString replaces it wholesale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
public class DailyBonusController : MonoBehaviour {

    /// <summary>
    /// Start copies these into sprites, so every type used in the reward table needs an entry here
    /// or building the cells throws KeyNotFoundException.
    /// </summary>
    public DailyBounsSprite[] DailyBounsSprites;

    /// <summary>
    /// Day n pays entry n-1, so day 3 pays one Prop_Spider and day 15 pays 200 coins; the 15
    /// entries match the cap that IsMax and NewDay check.
    /// </summary>
    DailyBouns[] _DailyBouns = new DailyBouns[]  {
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 15
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 20
        },
        new DailyBouns () {
           Type = DailyBounsType.Prop_Spider ,
           Count = 1
        },
         new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 25
        },
        new DailyBouns () {
           Type = DailyBounsType.Prop_LongPush ,
           Count = 2
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 30
        },
        new DailyBouns () {
           Type = DailyBounsType.Prop_Carrot ,
           Count = 2
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 35
        },
        new DailyBouns () {
           Type = DailyBounsType.Prop_Slot  ,
           Count = 2
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 45
        },
        new DailyBouns () {
           Type = DailyBounsType.Prop_LongPush  ,
           Count = 3
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 60
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 80
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 100
        },
        new DailyBouns () {
           Type = DailyBounsType.Coins ,
           Count = 200
        }
      };

    Dictionary<DailyBounsType, Sprite> sprites = new Dictionary<DailyBounsType, Sprite>();

    [Serializable]
    public class DailyBounsSprite
    {
        public DailyBounsType Type;
        public Sprite Image;
    }
    public enum DailyBounsType
    {
        Coins,
        Jewel,
        Prop_Spider,
        Prop_LongPush,
        Prop_Carrot,
        Prop_Slot
    }
    
  
    public class DailyBouns
    {
        public DailyBounsType Type;
        public int Count;
    }
   

    /// <summary>
    /// dayInMonth counts the days claimed in the month of _LastTime, and _LastTime holds the ticks
    /// of the last recorded day; JsonUtility serializes only these two public fields.
    /// </summary>
    [Serializable]
    public class DailyBonusData
    {
        public int dayInMonth;
        public long _LastTime;
        const string DailyBonusDataKey = "__COINPUSHERDailyBonusData";

        /// <summary>
        /// Returns false after advancing and saving when a new calendar day has begun, and true
        /// when today was already recorded. Example: the record is from the last day of a month
        /// with dayInMonth 15, and the call comes on the first of the next month: NewMonth resets
        /// the count, it becomes 1, and Start pays day 1's 15 coins. The checks read DateTime.Now;
        /// now only supplies the stored ticks.
        /// </summary>
        public bool LaunchDay(DateTime now)
        {
            if(NewDay())
            {
                if(NewMonth())
                {
                    dayInMonth = 0;
                }
                dayInMonth++;
                _LastTime = now.Ticks;
                SaveDailyBonusData();
                return false;
            }
            return true;
        }
        public bool NewMonth()
        {
            DateTime lastTime = new DateTime(_LastTime);
            if (lastTime.Year != DateTime.Now.Year)
            {
                return true;
            }
            if (lastTime.Month != DateTime.Now.Month)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// A clock set before _LastTime gives false, so turning the device clock back grants no
        /// extra day; otherwise any change of calendar date counts.
        /// </summary>
        public bool NewDay()
        {
            DateTime lastTime = new DateTime(_LastTime);
            if (DateTime.Now.Subtract(lastTime).TotalSeconds < 0)
            {
                return false;
            }
            return lastTime.Date != DateTime.Now.Date;
        }

        /// <summary>
        /// True unless _LastTime's date plus one day is today, so it is false only when the last
        /// record was exactly yesterday.
        /// </summary>
        public bool IsYesterday()
        {
            DateTime lastTime = new DateTime(_LastTime);
            return lastTime.AddDays(1).Date != DateTime.Now.Date;
        }
        /// <summary>
        /// Days left in _LastTime's month, counting that day: recorded on the 10th of a 30-day
        /// month gives 30 - 10 + 1 = 21.
        /// </summary>
        public int SurplusOfMonth()
        {
            DateTime lastTime = new DateTime(_LastTime);
            int daysInMonth = System.DateTime.DaysInMonth(lastTime.Year, lastTime.Month);
            daysInMonth -= lastTime.Day;
            return daysInMonth + 1;
        }
        public void SaveDailyBonusData()
        {
            MyStateManager.SetString(DailyBonusDataKey, JsonUtility.ToJson(this));
            MyStateManager.Save();
        }
        /// <summary>
        /// A null parse result yields a record at DateTime.MinValue, which makes NewDay and
        /// NewMonth both true, so the first launch starts the month at day 1.
        /// </summary>
        public static DailyBonusData GetDailyBonusData()
        {
            DailyBonusData data = JsonUtility.FromJson<DailyBonusData>(MyStateManager.GetString(DailyBonusDataKey));
            if (data == null)
            {
                data = new DailyBonusData() { dayInMonth = 0, _LastTime = DateTime.MinValue.Ticks };
            }
            return data;
        }
    }

    public Text _daydayText;
    /// <summary>
    /// Null until the first of IsMax, NewDay or Start loads it; shared by the static checks and
    /// every instance.
    /// </summary>
    static  DailyBonusData _DailyBonusData ;
    /// <summary>
    /// Replaces the cached record and saves it at once, so later checks use it without reloading.
    /// </summary>
    public static void LoadFromString(string code)
    {
        _DailyBonusData = JsonUtility.FromJson<DailyBonusData>(code);
        _DailyBonusData.SaveDailyBonusData();
    }
    /// <summary>
    /// Does not check whether the month has changed since the last record.
    /// </summary>
    public static bool IsMax()
    {
        if (_DailyBonusData == null)
        {
            _DailyBonusData = DailyBonusData.GetDailyBonusData();
        }
        return _DailyBonusData.dayInMonth >= 15;
    }
    /// <summary>
    /// Decides whether to show the bonus screen: on a new day it also resets the ad-watch allowance
    /// and flags the update popup, then shows the screen for a new month or while fewer than 15
    /// days are claimed. The day advances in Start; with all 15 claimed it is only recorded here.
    /// </summary>
    public static bool NewDay()
    {
        if (_DailyBonusData == null)
        {
            _DailyBonusData = DailyBonusData.GetDailyBonusData();
        }
        // Only the first call on a new day reaches here, because LaunchDay stamps today; this must
        // run before the screen opens, or that day's ad allowance and popup flag are not reset.
        if (_DailyBonusData.NewDay())
        {
            PlayerData.CurPlayerData.WatchADRemainCount = MyGameConfig.Instance.MyNumericConfig.WatchADRemainCount;
            ResourceManager.Instance.ShowNewUpdatePopup = true;
            if (_DailyBonusData.NewMonth())
            {
                return true;
            }

            if (_DailyBonusData.dayInMonth >= 15)
            {
                // No screen runs LaunchDay this month, so the day is recorded here.
                _DailyBonusData._LastTime = DateTime.Now.Ticks;
                _DailyBonusData.SaveDailyBonusData();
            }
            return _DailyBonusData.dayInMonth < 15;
        }
        return false;
    }

    public Transform Grids;
    public GameObject _Day;
	// Use this for initialization
	void Start () {
        foreach (var item in DailyBounsSprites)
        {
            sprites[item.Type] = item.Image;
        }
        if (_DailyBonusData == null)
        {
            _DailyBonusData = DailyBonusData.GetDailyBonusData();
        }

        // Must run before the cells are built so they show the updated count.
        bool alreadyClaimed = _DailyBonusData.LaunchDay(System.DateTime.Now);

        // Cell i shows entry i-1, is marked done when i is at most dayInMonth, and is highlighted
        // when equal.
        for (int i = 1; i <= _DailyBouns.Length; i++)
        {
            var dayCell = GameObject.Instantiate<GameObject>(_Day).GetComponent<DailyBonusDayController>();
            var bonus = _DailyBouns[(i-1) % _DailyBouns.Length];
            dayCell.CreateDay(i, _DailyBonusData.dayInMonth, bonus.Count, sprites[bonus.Type], alreadyClaimed);
            dayCell.transform.SetParent(Grids, false);
        }
        // The Text's authored content is the format string, and {0} becomes the days left; the
        // first formatting consumes the template.
        _daydayText.text = string.Format(_daydayText.text, _DailyBonusData.SurplusOfMonth());
        // Returning here keeps a reopened screen from paying today's reward twice.
        if (alreadyClaimed)
        {
            return;
        }
        // Counts past the 15 table entries pay nothing.
        if (_DailyBonusData.dayInMonth > _DailyBouns.Length)
        {
            return;
        }
        ZENVETOAnalyticsManager.LogAppEvent("DailyBonus", new ZENVETOAnalyticsParameter("DayInMonth", _DailyBonusData.dayInMonth));
        // Day 5, for example, gives index 4: two Prop_LongPush.
        var todayBonus = _DailyBouns[(_DailyBonusData.dayInMonth - 1) % _DailyBouns.Length];
        switch (todayBonus.Type)
        {
            // Coins feed the coin-holding achievement with the new total; the other types refresh
            // the play scene's counter only when a play scene exists.
            case DailyBounsType.Coins:
                PlayerData.CurPlayerData.CoinCount += todayBonus.Count;
                AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);
                break;
            case DailyBounsType.Jewel:
                PlayerData.CurPlayerData.JewelCount += todayBonus.Count;
                if (PlayScene.instance != null)
                {
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.Jewel);
                }
                break;
            case DailyBounsType.Prop_Carrot:
                PlayerData.CurPlayerData.Prop_CarrotOnCount += todayBonus.Count;
                if (PlayScene.instance != null)
                {
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.Carrot);
                }
                break;
            case DailyBounsType.Prop_LongPush:
                PlayerData.CurPlayerData.Prop_LongPushCount += todayBonus.Count;
                if (PlayScene.instance != null)
                {
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.LongPush);
                }
                break;
            case DailyBounsType.Prop_Spider:
                PlayerData.CurPlayerData.Prop_SpiderCount += todayBonus.Count;
                if (PlayScene.instance != null)
                {
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.Spider);
                }
                break;
            case DailyBounsType.Prop_Slot:
                PlayerData.CurPlayerData.Prop_SlotGameCount += todayBonus.Count;
                if (PlayScene.instance != null)
                {
                    PlayScene.instance.UpdateUIAmount(PropCoinGetType.Slot);
                }
                break;
        }
    }
}
