using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds a reference to the inbox tip transform and has no behaviour.
/// </summary>
public class MyHelpStepControl : MonoBehaviour
{
    public Transform InBoxTipTransform;

    // Use this for initialization
    void Start()
    {
    }
}
