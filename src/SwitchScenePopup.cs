/*
 * Scene picker that wires each unlocked button to its SceneType by array index and marks locked
 * scenes. It also parents a position marker to the current scene's button and swaps the sprite of
 * level markers the player has reached. Picking the current scene only closes the popup; any other
 * stores play state and reloads the Play scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class SwitchScenePopup : MonoBehaviour
{
    public Sprite LevelSprite;
    public Button[] Scenes;
    public RectTransform _ContentTransform;
    public Transform _PositionTransform;
    void Start()
    {
        for (int i = 0; i < Scenes.Length; i++)
        {
            // Button i stands for SceneType value i, so the Scenes array must follow the enum's
            // order. type is declared inside the loop, so each listener keeps its own value.
            SceneType type = (SceneType)i;
            if (GameSetting.CheckUnLock(type))
            {
                Scenes[i].onClick.AddListener(() =>
                {
                    ChangeScene(type);
                });
            }
            else
            {
                ShowLock(Scenes[i].transform);
            }
        }
        _PositionTransform.SetParent(Scenes[(int)PlayerData.CurPlayerData._SceneType].transform,false);
        _ContentTransform.anchoredPosition = new Vector3(0, 0, 0);
        int index = 1;
        while (true)
        {
            // Finds children named "Level 1", "Level 2" and so on, stopping at the first missing
            // number; markers up to the player's level get LevelSprite.
            Transform map = _ContentTransform.FindChild(string.Format("Level {0}", index));
            if (map == null)
            {
                break;
            }
            Image image = map.GetComponent<Image>();
            if (image != null && index <= PlayerData.CurPlayerData.Level)
            {
                image.sprite = LevelSprite;
            }
            index++;
        }
    }
    void ShowLock(Transform btn)
    {
        for (int i = 0; i < btn.childCount; i++)
        {
            btn.GetChild(i).gameObject.SetActive(true);
        }
    }
    void Update()
    {

    }
    void ChangeScene(SceneType _type)
    {
        if (_type == PlayerData.CurPlayerData._SceneType)
        {
            GetComponent<Popup>().Close();
            return;
        }
        PlayScene.instance.StoreData();
        PlayerData.CurPlayerData._SceneType = _type;
        MySceneManager.Get().JoinScene("Play", true);
    }
}
