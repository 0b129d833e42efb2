using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public float Value;
    public Image Fill;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fill moves 10% toward Value each frame, so changes animate instead of jumping.
        Fill.fillAmount = Mathf.Lerp(Fill.fillAmount , Value, 0.1f);
    }
}
