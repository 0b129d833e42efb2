/*
 * Starts loading ResourceManager's target scene asynchronously on Start. While it loads, Update
 * animates a "Loading" label with zero to three dots, advancing three steps per second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    public Text loadingText;

    private void Start()
    {
        SceneManager.LoadSceneAsync(ResourceManager.Instance.TargetSceneName);
    }

    // Update is called once per frame
    private void Update()
    {
        loadingText.text = "Loading" + GetDots();
    }

    private string GetDots()
    {
        string dots = string.Empty;
        var dotCount = Mathf.FloorToInt((Time.timeSinceLevelLoad * 3) % 4);
        for (int i = 0; i < dotCount; i++)
        {
            dots += " .";
        }
        return dots;
    }
}
