using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Popup with no behaviour yet.
/// </summary>
public class PromotionsPopup : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
