/*
 * Drives the first loading screen. Each frame it animates a dots suffix and eases the bar toward
 * full. On the first Update it requests the Play scene, and loadLevel keeps that request to once.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitScene : MonoBehaviour
{
    public Text loadingText;
    public Image BarFillImage;
    private bool loadLevel;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	    loadingText.text = "Loading" + GetDots();

        // Each frame closes 5% of the remaining gap, so the speed depends on frame rate.
        BarFillImage.fillAmount=Mathf.Lerp(BarFillImage.fillAmount,1f,0.05f);

	    if (!loadLevel)
	    {
            loadLevel = true;
	        MySceneManager.Get().JoinScene("Play", false);
        }
	}

    private string GetDots()
    {
        string dots = string.Empty;
        // Gives 0 to 3 dots, advancing three steps per second; at 1.5 s, 4.5 % 4 = 0.5 floors to
        // 0.
        var dotCount = Mathf.FloorToInt((Time.timeSinceLevelLoad * 3) % 4);
        for (int i = 0; i < dotCount; i++)
        {
            dots += " .";
        }
        return dots;
    }
}
