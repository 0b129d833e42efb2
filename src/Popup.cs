using UnityEngine;

/// <summary>
/// On every popup prefab. Open registers the popup with MySceneManager and grows it from scale 0
/// to full size; Close unregisters and destroys it, so the queue can open the next one.
/// </summary>
public class Popup : MonoBehaviour
{
    const float OpenTime = 0.2f;

    bool isOpening = false;
    float openTimer = 0;

    public void Open(Canvas canvas)
    {
        MySceneManager.Get().ShowPop(this);
        transform.localScale = Vector3.zero;
        openTimer = 0;
        isOpening = true;
    }

    void Update()
    {
        if (!isOpening)
            return;
        openTimer += Time.deltaTime;
        transform.localScale = Vector3.one * Mathf.Clamp01(openTimer / OpenTime);
        if (openTimer >= OpenTime)
            isOpening = false;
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
