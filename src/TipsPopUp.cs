/*
 * Builds and drives a tip popup. TipsSceneParameter bundles the message, an optional sprite key or
 * 3D object, the button label and an OK action, and one of the ReceiverParameter overloads
 * configures the popup from a parameter, a bool (help pages) or an int (unlock preview). UpdateUI
 * either shows a keyed sprite or instantiates a spinning copy of a GameObject, and it sets a
 * padding that Update adds to the message height every frame to size the background. The help mode
 * pages through a static list of coin types with a static index, so the page is shared by all
 * instances and persists between openings. NeedTips decides whether a first-time tip is due for a
 * coin type and records that it was shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TipsSceneParameter
{
    public string SpriteKey;
    public string DesText;
    public string ButtonText;
    public bool ShowClose;
    public TextAnchor TextAnchor;
    public UnityAction Action;
    public GameObject _Object;
    /// <summary>
    /// Multiplies the base scale of 1000 that UpdateUI applies to a displayed 3D object.
    /// </summary>
    public float GameObjectScale = 1;//特殊物体放大倍数

    /// <summary>
    /// Only ReceiverParameter(TipsSceneParameter) reads this; when set, it shows the toggle and
    /// binds it to TipsData's CloseTip flag.
    /// </summary>
    public bool ShowToggle = false; //是否显示关闭提示的toggle

    /// <summary>
    /// Constructors without an action leave ShowClose false, so OK is the only way out, and it
    /// closes the popup.
    /// </summary>
    public TipsSceneParameter(string des)
    {
        this.DesText = des;
        this.ButtonText = "OK";
        this.TextAnchor = TextAnchor.MiddleCenter;
    }

    public TipsSceneParameter(string des,string key)
    {
        this.DesText = des;
        this.SpriteKey = key;
        this.ButtonText = "OK";
        this.TextAnchor = TextAnchor.MiddleCenter;
    }

    public TipsSceneParameter(string des, GameObject gameObject)
    {
        this.DesText = des;
        this.ButtonText = "OK";
        this.TextAnchor = TextAnchor.MiddleCenter;
        this._Object = gameObject;
    }

    /// <summary>
    /// Constructors that take an action also show the close button, because OK then runs the action
    /// instead of closing.
    /// </summary>
    public TipsSceneParameter(string des, string buttonText, UnityAction action)
    {
        this.DesText = des;
        this.ButtonText = buttonText;
        this.ShowClose = true;
        this.Action = action;
        this.TextAnchor = TextAnchor.MiddleCenter;
    }

    public TipsSceneParameter(string des, string key, string buttonText, UnityAction action) 
    {
        this.DesText = des;
        this.SpriteKey = key;
        this.ButtonText = buttonText;
        this.ShowClose = true;
        this.Action = action;
        this.TextAnchor = TextAnchor.MiddleCenter;
    }

    public TipsSceneParameter(string des, GameObject gameObject, string buttonText, UnityAction action)
    {
        this._Object = gameObject;
        this.DesText = des;
        this.ButtonText = buttonText;
        this.ShowClose = true;
        this.Action = action;
        this.TextAnchor = TextAnchor.MiddleCenter;
    }
}

public class TipsPopUp : MonoBehaviour
{
    public Text MessageText;
    public Text ButtonText;
    public Image IconImage;
    public Image BackgroundImage;
    public Button OKBtn;
    public Button CloseBtn;
    public Button LeftBtn;
    public Button RightBtn;
    public Toggle ToggleBtn;
    public KeySprite[] KeySprites;
    /// <summary>
    /// Filled once from KeySprites; a duplicate Key in KeySprites makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// The instantiated 3D object shown in the popup, destroyed when it is replaced and when the
    /// popup is destroyed.
    /// </summary>
    private GameObject _CurrentObject;

    /// <summary>
    /// Vertical padding added to the message height: 300 for text only, 500 with an icon, 600 with
    /// an object, and 700 for the unlock preview.
    /// </summary>
    int size;
    float objScale = 1;

    private void ReadKeySprites()
    {
        // The count check keeps repeated ReceiverParameter calls from adding the same keys twice.
        if (sprites.Count == 0)
        {
            foreach (KeySprite item in KeySprites)
            {
                sprites.Add(item.Key, item.Image);
            }
        }
    }

    void OnDestroy()
    {
        if (_CurrentObject != null)
            Destroy(_CurrentObject);
    }

    void Update()
    {
        // Keeps the width and sets the background height to the message height plus padding, for
        // example 200 + 500 = 700 when an icon is shown.
        BackgroundImage.rectTransform.sizeDelta = new Vector2(BackgroundImage.rectTransform.sizeDelta.x, MessageText.rectTransform.sizeDelta.y + size);
    }

    /// <summary>
    /// 是否需要显示提示
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool NeedTips(Coin_Type type)
    {
        // CloseTip is the global opt-out, and GetTips returning true means this type's tip has
        // already been shown.
        if (TipsData.CurData.CloseTip)
        {
            return false;
        }
        if (TipsData.CurData.GetTips(type.ToString()))
        {
            return false;
        }
        switch (type)
        {
            // Both experience coin types share one tip, so showing it for either one marks both as
            // shown.
            case Coin_Type.COIN_EXP_SMALL:
            case Coin_Type.COIN_EXP_BIG:
                TipsData.CurData.OpenTips(Coin_Type.COIN_EXP_SMALL.ToString());
                TipsData.CurData.OpenTips(Coin_Type.COIN_EXP_BIG.ToString());
                return true;
            case Coin_Type.COIN_PROP_BIG:
            case Coin_Type.COIN_PLATE_LONG:
            case Coin_Type.COIN_CARROT_ON:
            case Coin_Type.COIN_SHAKE:
            case Coin_Type.COIN_SPIDER:
            case Coin_Type.COIN_WHEELGAME:
            case Coin_Type.COIN_SLOTGAME:
            case Coin_Type.COIN_RAIN:
            case Coin_Type.COIN_JEWEL_RAIN:
            case Coin_Type.COIN_BOMB:
                TipsData.CurData.OpenTips(type.ToString());
                return true;
            // Any other type never gets a tip.
            default:
                break;
        }
        return false;
    }

    void ReceiverParameter(TipsSceneParameter parameter)
    {
        if (parameter.ShowToggle)
        {
            ToggleBtn.gameObject.SetActive(true);
            ToggleBtn.isOn = TipsData.CurData.CloseTip;
            // A new listener is added on each call, and it writes the toggle state straight into
            // CloseTip.
            ToggleBtn.onValueChanged.AddListener(state =>
            {
                TipsData.CurData.SetCloseTip(state);
            });
        }

        ReadKeySprites();
        objScale = parameter.GameObjectScale;
        MessageText.alignment = parameter.TextAnchor;
        ButtonText.text = LocalizationHelper.GetLocalizationString(parameter.ButtonText);
        CloseBtn.gameObject.SetActive(parameter.ShowClose);
        // With no action, OK closes the Popup component on this object; with an action, the popup
        // is not closed here, so the action has to do it if that is wanted.
        OKBtn.onClick.AddListener(() =>
            {
                if (parameter.Action != null)
                {
                    parameter.Action();
                }
                else
                {
                    GetComponent<Popup>().Close();
                }
            });
        // A GameObject takes precedence over a sprite key when both are set.
        if (parameter._Object != null)
        {
            UpdateUI(parameter.DesText, parameter._Object);
        }
        else
        {
            UpdateUI(parameter.DesText, parameter.SpriteKey);
        }
    }

    /// <summary>
    /// The bool's value is not read. This overload opens the help pages, with the left and right
    /// buttons paging through the coins list starting at the shared index.
    /// </summary>
    void ReceiverParameter(bool help)
    {
        ReadKeySprites();
        ToggleBtn.gameObject.SetActive(true);
        ToggleBtn.isOn = TipsData.CurData.CloseTip;
        ToggleBtn.onValueChanged.AddListener(state =>
        {
            TipsData.CurData.SetCloseTip(state);
        });
        
        MessageText.alignment = TextAnchor.UpperCenter;
        ButtonText.text = LocalizationHelper.GetLocalizationString("OK");
        CloseBtn.gameObject.SetActive(false);
        LeftBtn.gameObject.SetActive(true);
        LeftBtn.onClick.AddListener(ShowPre);
        RightBtn.gameObject.SetActive(true);
        RightBtn.onClick.AddListener(ShowNext);
        OKBtn.onClick.AddListener(() =>
        {
            GetComponent<Popup>().Close();
        });
        ShowByIndex();
    }

    /// <summary>
    /// The int's value is not read. This overload shows a preview model and sends OK to the "Pig"
    /// scene after storing play data.
    /// </summary>
    void ReceiverParameter(int unlock)
    {
        IconImage.gameObject.SetActive(false);
        size = 700;
        MessageText.text = LocalizationHelper.GetLocalizationString("Unlock Attire Description");
        MessageText.alignment = TextAnchor.MiddleCenter;
        MessageText.transform.localPosition = new Vector3(0, -160, 0);
        ButtonText.text = LocalizationHelper.GetLocalizationString("Try");
        CloseBtn.gameObject.SetActive(true);
        OKBtn.onClick.AddListener(() =>
        {
            PlayScene.instance.StoreData();
            ZENVETOAnalyticsManager.LogAppEvent("EnterPig", new ZENVETOAnalyticsParameter("Type", "TipUnlock"));
            MySceneManager.Get().JoinScene("Pig",true);
        });
        // Position, scale and rotation are set before parenting, and SetParent with
        // worldPositionStays false keeps them as local values under the popup.
        _CurrentObject = Instantiate(Resources.Load<GameObject>("Pig/Pig"));
        SetGameObjectLayer(_CurrentObject, transform.gameObject.layer);
        _CurrentObject.transform.localScale = new Vector3(400, 400, 400);
        _CurrentObject.transform.localPosition = new Vector3(0, 50, -100);
        _CurrentObject.transform.localEulerAngles = new Vector3(30, 180, 0);
        _CurrentObject.transform.SetParent(transform, false);

        // The attire setup runs in a coroutine after a 0.01 s wait rather than immediately; the
        // hat and glasses are picked by the player's current level.
        StartCoroutine(DelayDo(0.01f, () => 
        {
            PigController controller = _CurrentObject.GetComponent<PigController>();
            controller.CreateAnimator("Pig Attire Animator Controller");
            controller.CreateAttire(PigAttireType.Hat, PigConfig.GetPigConfig().ByLevel(PlayerData.CurPlayerData.Level, PigAttireType.Hat));
            controller.CreateAttire(PigAttireType.Glass, PigConfig.GetPigConfig().ByLevel(PlayerData.CurPlayerData.Level, PigAttireType.Glass));
        }));
    }

    private void UpdateUI(string des, string key)
    {
        MessageText.text = des;
        // A null or empty key hides the icon and centres the message. Any other key must exist in
        // sprites, or the indexer throws KeyNotFoundException.
        if (string.IsNullOrEmpty(key))
        {
            IconImage.gameObject.SetActive(false);
            MessageText.rectTransform.localPosition = new Vector3(0, 0, 0);
            size = 300;
        }
        else
        {
            IconImage.gameObject.SetActive(true);
            size = 500;
            IconImage.sprite = sprites[key];
        }
    }

    void UpdateUI(string des, GameObject Object)
    {
        IconImage.gameObject.SetActive(false);
        MessageText.text = des;
        MessageText.transform.localPosition = new Vector3(0, -120, 0);
        size = 600;
        // Replacing the previous object keeps the help pages from piling up models.
        if (_CurrentObject != null)
        {
            Destroy(_CurrentObject);
        }
        _CurrentObject = GameObject.Instantiate(Object);
        SetGameObjectLayer(_CurrentObject, transform.gameObject.layer);
        // For example, an objScale of 1.5 gives a uniform scale of 1500.
        _CurrentObject.transform.localScale = new Vector3(1000, 1000, 1000) * objScale;
        _CurrentObject.transform.localPosition = new Vector3(0, 100, -100);
        _CurrentObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        _CurrentObject.transform.SetParent(transform, false);
        LocalRotateY localRotateY = _CurrentObject.AddComponent<LocalRotateY>();
        localRotateY.Speed = 1;
        // Gravity is turned off so a model with a Rigidbody stays in place while LocalRotateY
        // spins it.
        Rigidbody rigidbody = _CurrentObject.GetComponent<Rigidbody>();
        if (rigidbody != null)
            rigidbody.useGravity = false;
    }

    /// <summary>
    /// Sets the layer on the object and its direct children only; grandchildren keep their own
    /// layers.
    /// </summary>
    void SetGameObjectLayer(GameObject Object,int layer)
    {
        Object.layer = layer;
        for (int i = 0; i < Object.transform.childCount; i++)
        {
            Object.transform.GetChild(i).gameObject.layer = layer;
        }
    }

    [System.Serializable]
    public class KeySprite
    {
        public string Key;
        public Sprite Image;
    }

    #region 帮助帮助助手
    /// <summary>
    /// The order of this array is the order of the help pages.
    /// </summary>
    static Coin_Type[] coins = new Coin_Type[] { 
        Coin_Type.COIN_PROP_BIG,
        Coin_Type.COIN_EXP_SMALL,
        Coin_Type.COIN_EXP_BIG,
        Coin_Type.COIN_PLATE_LONG,
        Coin_Type.COIN_CARROT_ON,
        Coin_Type.COIN_SHAKE,
        Coin_Type.COIN_SPIDER,
        Coin_Type.COIN_SLOTGAME,
        Coin_Type.COIN_RAIN,
        Coin_Type.COIN_JEWEL_RAIN,
        Coin_Type.COIN_BOMB };
    /// <summary>
    /// Static, so the current page is shared by every popup and is kept after one closes.
    /// </summary>
    static int index = 0;

    void ShowByIndex()
    {
        TipsSceneParameter parameter = HelpeMananger.GetTipsSceneParameter(coins[index]);
        objScale = parameter.GameObjectScale;
        UpdateUI(parameter.DesText, parameter._Object);
    }
    void ShowNext()
    {
        index++;
        index = index % coins.Length;
        ShowByIndex();
    }
    void ShowPre()
    {
        // Adding the length before the modulo keeps the index non-negative: 0 becomes -1, then 10,
        // then 10 % 11 = 10, the last page.
        index--;
        index += coins.Length;
        index = index % coins.Length;
        ShowByIndex();
    }
    /// <summary>
    /// Waits the given seconds, then runs the callback if one was passed.
    /// </summary>
    IEnumerator DelayDo(float seconds, System.Action CallBack = null)
    {
        yield return new WaitForSeconds(seconds);
        if (CallBack != null)
            CallBack();
    }
    #endregion
}
