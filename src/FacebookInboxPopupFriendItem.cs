using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row for one friend in the inbox list; it only holds references to its avatar, name and coin
/// labels.
/// </summary>
public class FacebookInboxPopupFriendItem : MonoBehaviour
{
    public Image AvatarImage;
    public Text NameText;
    public Text CoinText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
