/*
 * Btn_Play has an empty body, so tapping play has no effect from this script.
 */
using UnityEngine;
using UnityEngine.UI;


public class HelpCompletePopup : MonoBehaviour
{
    public void Btn_Play()
    {
    }
}
