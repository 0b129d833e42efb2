/*
 * Drives the pig dressing screen, where the player browses hats, glasses and clothes, buys them
 * with jewels and equips them. Start spawns the pig model, loads the attire and group configs,
 * sorts the attire list, and selects the toggle for the remembered category. Arrow, tab and buy
 * handlers change Index or showType, then call UpdateUI, which reads the config and player data to
 * set buttons, texts, group info and per-category view badges. Purchases check the player's level
 * and jewels, write to PlayerData and PigData, and end in Use, which equips the item and refreshes
 * the screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PigScene : MonoBehaviour
{
    //*******Pig*******
    private PigController _PigController;

    public Text _JewelText;

    public Button _LeftBtn;

    public Button _RightBtn;

    public Button _UseBtn;

    public Text _UseText;

    public Button _BuyBtn;

    public Text _BuyText;

    public Text _descText;

    public Text _rewardDescribeText;

    public Text _HatViewCountText;

    public Text _GlassViewCountText;

    public Text _ClothesViewCountText;

    public GameObject UnLockByLevelObject;
    public Text UnLockByLevelText;

    /// <summary>
    /// Static, so the last viewed category stays selected when this screen is opened again in the
    /// same session.
    /// </summary>
    private static PigAttireType showType = PigAttireType.Glass;
    public Toggle _HatToggle;
    public Toggle _GlassToggle;
    public Toggle _ClothesToggle;

    /// <summary>
    /// Position of the browsed item within the current category; a value below zero is the free
    /// default entry.
    /// </summary>
    private int Index;


    //*******Group*******
    public GameObject _GroupObject;
    public Text _GroupText;

    private void Start()
    {


        CreatePigController();
        GroupAttireConfigs.GetGroupAttireConfigs();
        PigConfig.GetPigConfig().SortByLockState();

        UpdateUI();

        // Only the toggle for the remembered category is switched on here; Index starts at 0.
        switch (showType)
        {
            case PigAttireType.Hat:
                _HatToggle.isOn = true;
                break;
            case PigAttireType.Glass:
                _GlassToggle.isOn = true;
                break;
            case PigAttireType.Clothes:
                _ClothesToggle.isOn = true;
                break;
            default:
                break;
        }

    }

    private void CreatePigController()
    {
        // The prefab is loaded from Resources, and the scene must contain an object named
        // PigCreate to hold it.
        GameObject ga = GameObject.Instantiate(Resources.Load<GameObject>("Pig/Pig"));

        // Passing false keeps the prefab's local transform, so the pig sits at the parent's
        // position and not at its prefab world position.
        ga.transform.SetParent(GameObject.Find("PigCreate").transform, false);

        _PigController = ga.GetComponent<PigController>();

        _PigController.CreateAnimator("Pig Attire Animator Controller");
    }

    private void Update()
    {
        // Refreshed every frame, so jewels gained from the shop popup or spent on purchases show
        // up without an explicit refresh call.
        _JewelText.text = string.Format("{0}", PlayerData.CurPlayerData.JewelCount);
    }

    private void ChangeShow(PigAttireType type)
    {
        showType = type;

        // Puts the browsed item on the pig model as a preview; it is not equipped until Use is
        // called.
        _PigController.CreateAttire(type, PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetKey(Index));

        UpdateUI();
    }

    private void UpdateUI()
    {

        // The right arrow turns off at the last entry, e.g. with 5 entries it is disabled once
        // Index reaches 4.
        _RightBtn.interactable = Index < PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetCount() - 1;
        // The left arrow stays on at Index 0, so Index can go down to -1 (the free entry) but no
        // lower.
        _LeftBtn.interactable = Index >= 0;

        string key = PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetKey(Index);

        //Group
        GroupAttireConfig groupAttireConfig = GetGroupAttireConfig();
        _GroupObject.SetActive(groupAttireConfig != null);
        if (groupAttireConfig != null)
        {
            _GroupObject.SetActive(true);
            // The panel shows the group title, the group's text for this item, and its
            // description, separated by blank lines.
            _GroupText.text = string.Format("{0}\n\n{1}\n\n{2}", groupAttireConfig.GetTitle(), groupAttireConfig.GetAttireInfo(showType, key), groupAttireConfig.GetDes(showType, key));
        }

        // The free default entry has no PigAttire row, so it always shows as owned and returns
        // before the view badges are refreshed.
        if (Index < 0)
        {
            UnLockByLevelObject.SetActive(false);
            _descText.text = LocalizationHelper.GetLocalizationString("Default Text Free");
            _BuyBtn.gameObject.SetActive(false);
            SetUseText(PigData.CurData.GetUseAttireKey(showType) == key);
            _rewardDescribeText.text = string.Empty;
            return;
        }

        PigAttire pigAttire = PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).Get(key);

        _rewardDescribeText.text = pigAttire.GetRewardDescribe();

        if (PlayerData.CurPlayerData.Level >= pigAttire.Level)
        {
            // Once the player's level reaches the item's level, browsing it marks it as viewed,
            // which lowers that category's badge count.
            PigData.CurData.OpenViewed(showType, key);
        }

        _descText.text = LocalizationHelper.GetLocalizationString(pigAttire.Title);
        if (PigData.CurData.GetAttire(showType, key))
        {
            UnLockByLevelObject.SetActive(false);
            _BuyBtn.gameObject.SetActive(false);
            SetUseText(PigData.CurData.GetUseAttireKey(showType) == key);
        }
        else
        {
            UnLockByLevelText.text = string.Format(LocalizationHelper.GetLocalizationString("UnLock By Level"), pigAttire.Level);
            // The level lock notice appears only while the player's level is below the item's
            // level, but the price is shown either way.
            UnLockByLevelObject.SetActive(PlayerData.CurPlayerData.Level < pigAttire.Level);
            _BuyText.text = string.Format("{0}", pigAttire.Jewel);
            _BuyBtn.gameObject.SetActive(true);
            _UseBtn.gameObject.SetActive(false);
        }

        // Each category tab gets a badge with its view count, and the badge's parent object is
        // hidden when that count is zero.
        int viewCount = PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Hat).GetViewCount();
        _HatViewCountText.text = viewCount + string.Empty;
        _HatViewCountText.transform.parent.gameObject.SetActive(viewCount > 0);
        viewCount = PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Glass).GetViewCount();
        _GlassViewCountText.text = viewCount + string.Empty;
        _GlassViewCountText.transform.parent.gameObject.SetActive(viewCount > 0);
        viewCount = PigConfig.GetPigConfig().GetPigAttireTypeConfig(PigAttireType.Clothes).GetViewCount();
        _ClothesViewCountText.text = viewCount + string.Empty;
        _ClothesViewCountText.transform.parent.gameObject.SetActive(viewCount > 0);

    }

    private void SetUseText(bool isUse)
    {
        _UseBtn.gameObject.SetActive(true);

        if (isUse)
        {
            _UseText.text = LocalizationHelper.GetLocalizationString("Used");
        }
        else
        {
            _UseText.text = LocalizationHelper.GetLocalizationString("Use");
        }

    }


    /// <summary>
    /// Runs on every tab switch. It moves Index to the equipped item of the new category so
    /// browsing starts there, then calls the controller's Backup.
    /// </summary>
    private void Backup()
    {
        switch (showType)
        {
            case PigAttireType.Hat:
            case PigAttireType.Glass:
            case PigAttireType.Clothes:
                Index = PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetIndex(PigData.CurData.GetUseAttireKey(showType));
                break;
            default:
                break;
        }
        _PigController.Backup();
    }


    /// <summary>
    /// Looks for a group set to show. It first checks the browsed item, then the equipped clothes,
    /// glasses and hat in that order, skipping the current category. Example: browsing a hat with
    /// no group while the equipped clothes belong to one returns the clothes' group.
    /// </summary>
    private GroupAttireConfig GetGroupAttireConfig()
    {
        GroupAttireConfig groupAttireConfig = GroupAttireConfigs.GetGroupAttireConfigs().Find(showType, PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetKey(Index));
        if (groupAttireConfig != null)
        {
            return groupAttireConfig;
        }

        if (showType != PigAttireType.Clothes)
        {
            groupAttireConfig = GroupAttireConfigs.GetGroupAttireConfigs().Find(PigAttireType.Clothes, PigData.CurData.GetUseAttireKey(PigAttireType.Clothes));
            if (groupAttireConfig != null)
                return groupAttireConfig;
        }

        if (showType != PigAttireType.Glass)
        {
            groupAttireConfig = GroupAttireConfigs.GetGroupAttireConfigs().Find(PigAttireType.Glass, PigData.CurData.GetUseAttireKey(PigAttireType.Glass));
            if (groupAttireConfig != null)
                return groupAttireConfig;
        }

        if (showType != PigAttireType.Hat)
        {
            groupAttireConfig = GroupAttireConfigs.GetGroupAttireConfigs().Find(PigAttireType.Hat, PigData.CurData.GetUseAttireKey(PigAttireType.Hat));
            if (groupAttireConfig != null)
                return groupAttireConfig;
        }

        return null;
    }


    public void OnCloseClick()
    {
        // Logs the three equipped attire keys as an analytics event before going back to the Play
        // scene.
        ZENVETOAnalyticsManager.LogAppEvent("DressAttire"
            , new ZENVETOAnalyticsParameter("Hat", PigData.CurData.GetUseAttireKey(PigAttireType.Hat))
            , new ZENVETOAnalyticsParameter("Glass", PigData.CurData.GetUseAttireKey(PigAttireType.Glass))
            , new ZENVETOAnalyticsParameter("Clothes", PigData.CurData.GetUseAttireKey(PigAttireType.Clothes))
            );

        MySceneManager.Get().JoinScene("Play", true);
    }

    public void OnBuyJewel()
    {
        MySceneManager.Get().TryPopUI("ShopPopup", null, null);
    }


    public void OnLeft()
    {
        Index--;
        ChangeShow(showType);
        _PigController.DoSomeThing();
    }

    public void OnRight()
    {
        Index++;
        ChangeShow(showType);
        _PigController.DoSomeThing();
    }

    public void Use()
    {
        PigData.CurData.UseAttire(showType, PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetKey(Index));
        UpdateUI();
        _PigController.DoSomeThing();
    }

    /// <summary>
    /// Items that belong to a group first show a confirmation popup that calls DoOpen when
    /// confirmed; other items go straight to DoOpen.
    /// </summary>
    public void OnOpen()
    {
        string key = PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetKey(Index);
        GroupAttireConfig groupAttireConfig = GroupAttireConfigs.GetGroupAttireConfigs().Find(showType, key);
        if (groupAttireConfig != null)
        {
            MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.GroupAttire, DoOpen));
        }
        else
        {
            DoOpen();
        }
    }

    private void DoOpen()
    {

        string key = PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).GetKey(Index);
        PigAttire pigAttire = PigConfig.GetPigConfig().GetPigAttireTypeConfig(showType).Get(key);
        // There are three outcomes: if the level is met and the jewels are enough, the item is
        // bought; if the level is met but the jewels fall short, the jewel shop opens; otherwise
        // the level lock popup opens.
        if (PlayerData.CurPlayerData.Level >= pigAttire.Level)
        {
            int jewel = pigAttire.Jewel;

            if (PlayerData.CurPlayerData.JewelCount >= jewel)
            {
                // Spent jewels are added to the collection stats before the balance is lowered and
                // saved.
                CollectData.Get().UseJewelCount += jewel;
                PlayerData.CurPlayerData.JewelCount -= jewel;
                PlayerData.CurPlayerData.Save();

                PigData.CurData.OpenAttire(showType, key);
                ZENVETOAnalyticsManager.LogAppEvent("BuyAttire", new ZENVETOAnalyticsParameter("Key", key), new ZENVETOAnalyticsParameter("Type", "Normal"));
                Use();
            }
            else
            {
                ProductManager.BuyJewelForWhat = "Attire";
                // BuyJewelForWhat records what the jewel purchase is for before the jewel buy
                // popup opens.
                MySceneManager.Get().TryPopUI("CommonBuyPopup", null, new CommonBuyPopupParameter(CommonType.Jewels));
            }
        }
        else
        {
            // The lock popup offers the item for 10 more jewels than its price, e.g. 50 becomes
            // 60. The callback unlocks the item, logs the purchase as Fast and equips it. The
            // callback reads showType when it runs, while key is the value captured here.
            MySceneManager.Get().TryPopUI("LockPopup", null, new LockData
            {
                Level = pigAttire.Level,
                Jewel = pigAttire.Jewel + 10,
                Action = () =>
                {
                    PigData.CurData.OpenAttire(showType, key);
                    ZENVETOAnalyticsManager.LogAppEvent("BuyAttire", new ZENVETOAnalyticsParameter("Key", key), new ZENVETOAnalyticsParameter("Type", "Fast"));
                    Use();
                }
            });
        }
    }


    public void OnHatPage()
    {
        showType = PigAttireType.Hat;
        Backup();
        UpdateUI();
    }

    public void OnGlassPage()
    {
        showType = PigAttireType.Glass;
        Backup();
        UpdateUI();
    }

    public void OnClothesPage()
    {
        showType = PigAttireType.Clothes;
        Backup();
        UpdateUI();
    }


}
