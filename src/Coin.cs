using System;
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(AudioSource))]
public class Coin : MonoBehaviour
{
    public Coin_Type Type;
    // Normal, silver and big coins are worth the scene's representativeCoins times Size;
    // experience coins give the prop coin experience times Size.
    public int Size = 1;

    [HideInInspector]
    public bool IsGet = false;
    [HideInInspector]
    public bool IsSpecialEffectDid = false;
    [HideInInspector]
    public bool IsOnPlate = false;
    [HideInInspector]
    public bool Invalid = false;

    private AudioSource _audio_source;
    private bool _on_table;
    private float _bomb_time = 1f;

    void Awake()
    {
        _audio_source = this.GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        // Only coins under the table's coin holder are in play; a copy shown in a tip popup is not.
        if (Invalid || PlayScene.instance == null || this.transform.parent != PlayScene.instance.Scene3D.Transform_Coins)
            return;

        // Silver and prop coins are counted while they are on the table, so PlayScene knows when
        // none is left.
        _on_table = true;
        if (Type == Coin_Type.COIN_SILVER)
            PlayScene.instance.m_Cur_SilverCoin_Count++;
        else if (IsPropCoin())
            PlayScene.instance.m_Cur_PropCoin_Count++;

        // Seeded and restored coins are already on the plate. A new coin sounds once as it comes in.
        if (!IsOnPlate)
        {
            IsOnPlate = true;
            PlaySound(Type == Coin_Type.COIN_SILVER ? ResourceManager.Instance.AUDIO_SILVER_BIRTH : ResourceManager.Instance.AUDIO_COIN_IN);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A bomb goes off once, a second after it comes in (when it has landed). A restored bomb
        // that has not gone off yet is armed again.
        if (Type != Coin_Type.COIN_BOMB || IsSpecialEffectDid || Invalid || !_on_table)
            return;
        if (PlayScene.instance.IsPause())
            return;

        _bomb_time -= Time.deltaTime;
        if (_bomb_time <= 0)
        {
            Bomb();
        }
    }

    void Bomb()
    {
        IsSpecialEffectDid = true;

        GameObject bombEffect = GameObject.Instantiate(ResourceManager.Instance.PARTICLE_BOMB_EFFECT);
        bombEffect.transform.position = this.transform.position;
        Destroy(bombEffect, 2);

        // Coins within 0.15 of the bomb are thrown outwards and up.
        foreach (GameObject coin in PlayScene.instance.CoinsOnPlay)
        {
            Vector3 dir = coin.transform.position - this.transform.position;
            if (coin != gameObject && dir.magnitude < 0.15f && !coin.GetComponent<Coin>().Invalid)
            {
                coin.GetComponent<Rigidbody>().AddForce(new Vector3(dir.x, 0, dir.z).normalized * 3 + Vector3.up * 3.5f);
            }
        }
        Camera.main.GetComponent<CameraShanke>().Shanke(0.2f);
    }

    void OnTriggerEnter(Collider col)
    {
        // Once caught or lost, a coin ignores further triggers, so it counts only once.
        if (Invalid) return;

        if (col.transform.name == "COIN_GET")
        {
            if (IsGet != true)
            {
                IsGet = true;
                Invalid = true;
                LeaveTable();
                Get();
            }
        }
        else if (col.transform.name == "Water")
        {
            // Marked invalid first so a later COIN_GET trigger cannot also count this coin.
            Invalid = true;
            LeaveTable();

            GameObject waterEffect = GameObject.Instantiate (ResourceManager.Instance.PARTICLE_WATER_EFFECT);
            waterEffect.transform.position = this.transform.position;
            Destroy (waterEffect, 2);

            PlaySound(ResourceManager.Instance.AUDIO_FALL_IN_WATER);
        }
        else if (col.GetComponent<BoxController>() != null)
        {
            // Every coin dropped into the moving box charges the wheel game by one, up to 10.
            if (SceneData.GetSceneData().WheelGameChargeCount < GameSetting.WHEEL_GAME_TRIGGER_COUNT)
            {
                SceneData.GetSceneData().WheelGameChargeCount++;
            }
            PlaySound(ResourceManager.Instance.AUDIO_WHEEL_COIN_GET);
            PlayScene.instance.GetWheelGameCoin();
        }
    }

    /// <summary>
    /// Gives what the coin is worth by its type.
    /// </summary>
    void Get()
    {
        switch (Type)
        {
            case Coin_Type.COIN_NORMAL:
            case Coin_Type.COIN_SILVER:
            case Coin_Type.COIN_BIG:
                int count = GameSetting.SceneConfigs[PlayerData.CurPlayerData._SceneType].representativeCoins * Size;
                PlayerData.CurPlayerData.CoinCount += count;
                PlayerData.CurPlayerData.CoinGetCount += count;
                PlayScene.instance.ShowCurGetCoinsUI(count, Camera.main.WorldToScreenPoint(this.transform.position).x);
                PlaySound(ResourceManager.Instance.AUDIO_GET_COIN);
                //记录硬币数量成就
                AchievementManager.Instance.RecordAchievement(AchievementType.Coin_Hold_Count, PlayerData.CurPlayerData.CoinCount, true);
                return;
            case Coin_Type.COIN_EXP_SMALL:
            case Coin_Type.COIN_EXP_BIG:
                if (PlayerData.CurPlayerData.AddExp(MyGameConfig.Instance.GetPropCoinExp() * Size))
                {
                    PlayScene.instance.LevelUp();
                }
                break;
            case Coin_Type.COIN_JEWEL:
                PlayerData.CurPlayerData.JewelCount++;
                break;
            case Coin_Type.COIN_GHOST:
                PlayerData.CurPlayerData.GhostCoinCount++;
                // A ghost coin won while no collection runs starts a new 30-day collection.
                if (DateTime.Now.Subtract(new DateTime(PlayerData.CurPlayerData.GhostCollectionBeginTime)).TotalSeconds >= GameSetting.GHOST_COLLECTION_CD)
                {
                    PlayerData.CurPlayerData.GhostCollectionBeginTime = DateTime.Now.Ticks;
                    PlayerData.CurPlayerData.GhostCollectionCompleted = false;
                }
                break;
            case Coin_Type.COIN_CARROT_ON:
                PlayerData.CurPlayerData.Prop_CarrotOnCount++;
                break;
            case Coin_Type.COIN_PLATE_LONG:
                PlayerData.CurPlayerData.Prop_LongPushCount++;
                break;
            case Coin_Type.COIN_SLOTGAME:
                PlayerData.CurPlayerData.Prop_SlotGameCount++;
                break;
            case Coin_Type.COIN_SPIDER:
                PlayerData.CurPlayerData.Prop_SpiderCount++;
                break;
            case Coin_Type.COIN_WHEELGAME:
                // The wheel coin charges the wheel game fully.
                SceneData.GetSceneData().WheelGameChargeCount = GameSetting.WHEEL_GAME_TRIGGER_COUNT;
                PlayScene.instance.GetWheelGameCoin();
                break;
            // The effects are queued in SceneData; PlayScene.HandleSpecialCoin plays them out.
            case Coin_Type.COIN_RAIN:
                SceneData.GetSceneData().CoinRainRemainCount += GameSetting.Coin_Rain_Total_Count;
                break;
            case Coin_Type.COIN_JEWEL_RAIN:
                SceneData.GetSceneData().CoinJewelRainRemianCount += GameSetting.Coin_Jewel_Rain_Total_Count;
                break;
            case Coin_Type.COIN_SHAKE:
                SceneData.GetSceneData().ShakeWaitDoCount += 3;
                break;
            case Coin_Type.COIN_PROP_BIG:
                SceneData.GetSceneData().BigCoinEffectWaitDoCount += 3;
                break;
            default:
                break;
        }

        // Every other coin is a prop coin: its effect, and its tip flying to its button.
        GameObject propEffect = GameObject.Instantiate(ResourceManager.Instance.PARTICLE_PROPCOIN_EFFECT);
        propEffect.transform.position = this.transform.position;
        Destroy(propEffect, 2);

        PlayScene.instance.ShowCurGetPropCoinUI(Type, this.transform.position);
        PlaySound(ResourceManager.Instance.AUDIO_GET_COIN);
    }

    bool IsPropCoin()
    {
        return Type != Coin_Type.COIN_NORMAL && Type != Coin_Type.COIN_BIG && Type != Coin_Type.COIN_SILVER;
    }

    /// <summary>
    /// Ends the count of a silver or prop coin once it is won, lost or gone.
    /// </summary>
    void LeaveTable()
    {
        if (!_on_table || PlayScene.instance == null)
            return;
        _on_table = false;
        if (Type == Coin_Type.COIN_SILVER)
            PlayScene.instance.m_Cur_SilverCoin_Count--;
        else if (IsPropCoin())
            PlayScene.instance.m_Cur_PropCoin_Count--;
    }

    void OnDestroy()
    {
        LeaveTable();
    }

    void PlaySound(AudioClip clip)
    {
        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            _audio_source.clip = clip;
            _audio_source.Play();
        }
    }
}
