using UnityEngine;

/// <summary>
/// On every popup prefab. Open registers the popup with MySceneManager; Close unregisters and
/// destroys it, so the queue can open the next one.
/// </summary>
public class Popup : MonoBehaviour
{
    public void Open(Canvas canvas)
    {
        MySceneManager.Get().ShowPop(this);
    }

    public void Close()
    {
        MySceneManager.Get().HidePop(this);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        MySceneManager.Get().HidePop(this);
    }
}
