/*
 * Runs scene changes, a sorted queue of popup requests shown one at a time, and currency-gain tips
 * on an overlay canvas that outlives scene loads. Requests go into popUpDatas ordered by SortTag.
 * Update shows the head only when no scene load is pending and the Popups list, filled through
 * ShowPop and HidePop, is empty. TryPopupUI then builds the popup under the scene's "Canvas".
 * JoinScene resets the list and cached canvas and sets isLoading, which DelayLoading clears once
 * the new scene is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MySceneManager : MonoBehaviour
{
    /// <summary>
    /// Lazily created single instance; Get puts it on a GameObject kept across scene loads, so its
    /// queue and coroutines survive scene changes.
    /// </summary>
    private static MySceneManager _SceneManager;

    /// <summary>
    /// True from JoinScene until DelayLoading finds the new scene ready; while true, Update opens
    /// nothing.
    /// </summary>
    private bool isLoading = false;
    private AsyncOperation loadOperation;
    /// <summary>
    /// Scene canvas found by the name "Canvas"; nulled on scene change so the next scene's canvas
    /// is looked up again.
    /// </summary>
    private Canvas _Canvas;
    private Canvas _GlobalCanvas;

    /// <summary>
    /// Kept in ascending SortTag order, with equal tags in arrival order; index 0 is shown next.
    /// </summary>
    private List<PopupData> popUpDatas = new List<PopupData>();
    private List<Popup> Popups = new List<Popup>();

    public static MySceneManager Get()
    {
        if (_SceneManager == null)
        {
            GameObject newGO = new GameObject("SceneManager");
            DontDestroyOnLoad(newGO);

            _SceneManager = newGO.AddComponent<MySceneManager>();
        }
        return _SceneManager;
    }

    public void JoinScene(string name,  bool loading)
    {
        // Entries from the scene being left are dropped so they cannot keep HavePop true and stall
        // the queue in the new scene.
        Popups.Clear();
        _Canvas = null;

        // With loading, the target name goes to ResourceManager and the "Loading" scene opens
        // instead; DelayLoading keeps waiting while that scene is active.
        if (loading)
        {
            ResourceManager.Instance.TargetSceneName = name;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            loadOperation = SceneManager.LoadSceneAsync(name);
        }

        isLoading = true;
        // The pause (half a second, and on until the new scene has loaded) keeps the queue from
        // opening popups onto the scene being left, before the new scene's canvas exists.
        Invoke("DelayLoading", 0.5f);
    }

    /// <summary>
    /// 当前场景重新加载
    /// </summary>
    public void JoinSceneSelf(bool loading)
    {
        // Reloads the active scene unless it is "Init" or "Loading".
        if (SceneManager.GetActiveScene().name != "Init")
        {
            if (SceneManager.GetActiveScene().name != "Loading")
            {
                JoinScene(SceneManager.GetActiveScene().name, loading);
            }
        }
    }

    /// <summary>
    /// 获取全局画布
    /// </summary>
    public Canvas GetGlobalCanvas()
    {
        // Built once and kept across loads; sortingOrder 100 draws it above canvases with lower
        // order. The scaler fits a 720x1280 reference by height. A failure is swallowed, which can
        // leave the result null.
        if (_GlobalCanvas == null)
        {
            try
            {
                GameObject canvasGO = new GameObject("Global Canvas");
                DontDestroyOnLoad(canvasGO);

                _GlobalCanvas = canvasGO.AddComponent<Canvas>();
                _GlobalCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                _GlobalCanvas.sortingOrder = 100;

                CanvasScaler _Scaler = canvasGO.AddComponent<CanvasScaler>();
                _Scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                _Scaler.referenceResolution = new Vector2(720f, 1280f);
                _Scaler.matchWidthOrHeight = 1f;
                _Scaler.referencePixelsPerUnit = 100;
            }
            catch (Exception) { }
        }
        return _GlobalCanvas;
    }

    /// <summary>
    /// 显示货币增长
    /// </summary>
    public void ShowBuySuccess(ShopItemType type, int amount, Vector3 positon, bool isLocal)
    {
        // The tip is parented with worldPositionStays false, so it keeps the prefab's local
        // layout. SetAsLastSibling draws it above the canvas's other children. isLocal picks a
        // position relative to the canvas or in world space.
        GameObject getGO = Instantiate((GameObject)Resources.Load("ShopBuySuccessTip"));
        ShopBuySuccessTip _Tip = getGO.GetComponent<ShopBuySuccessTip>();
        _Tip.Type = type;
        _Tip.Count = amount;

        _Tip.transform.SetParent(GetGlobalCanvas().transform, false);
        _Tip.transform.SetAsLastSibling();
        if (isLocal)
        {
            _Tip.transform.localPosition = positon;
        }
        else
        {
            _Tip.transform.position = positon;
        }
    }

    /// <summary>
    /// 显示货币增长
    /// </summary>
    public void ShowBuySuccess(ShopItemType type, int amount)
    {
        ShowBuySuccess(type, amount, Vector3.zero, true);
    }

    /// <summary>
    /// 延迟显示货币增长
    /// </summary>
    public void ShowBuySuccess(float delay, ShopItemType type, int amount)
    {
        // The coroutine runs on this persistent object, so a delayed tip still appears after a
        // scene change.
        StartCoroutine(DelayDo(delay, delegate ()
        {
            ShowBuySuccess(type, amount, Vector3.zero, true);
        }));
    }

    public void TryPopUILast(string name, string sceneName = null, object parameter = null)
    {
        // int.MaxValue queues behind every request; int.MinValue (TryPopUIFirst) goes ahead of all
        // but earlier int.MinValue ones.
        TryPopUI(int.MaxValue, name, sceneName, parameter);
    }

    public void TryPopUIFirst(string name, string sceneName = null, object parameter = null)
    {
        TryPopUI(int.MinValue, name, sceneName, parameter);
    }

    public void TryPopUI(string name, string sceneName = null, object parameter = null)
    {
        TryPopUI(0, name, sceneName, parameter);
    }

    public void TryPopUI(int sort, string name, string sceneName = null, object parameter = null)
    {
        // Skips only if a request with this name is still queued; an already open popup of that
        // name does not block a new one.
        PopupData existData = popUpDatas.Find(e => e.Name == name);
        if (existData == null)
        {
            PopUI(sort, name, sceneName, parameter);
        }
    }

    public void PopUILast(string name, string sceneName = null, object parameter = null)
    {
        PopUI(int.MaxValue, name, sceneName, parameter);
    }

    public void PopUIFirst(string name, string sceneName = null, object parameter = null)
    {
        PopUI(int.MinValue, name, sceneName, parameter);
    }

    public void PopUI(string name, string sceneName = null, object parameter = null)
    {
        PopUI(0, name, sceneName, parameter);
    }

    public void PopUI(int sort, string name, string sceneName = null, object parameter = null)
    {
        PopUI(new PopupData
        {
            Name = name,
            Parameter = parameter,
            SceneName = sceneName,
            SortTag = sort
        });
    }

    private void DelayLoading()
    {
        // Rechecks every half second while the Loading scene is active or the async load is
        // unfinished.
        if (SceneManager.GetActiveScene().name == "Loading" || (loadOperation != null && !loadOperation.isDone))
        {
            Invoke("DelayLoading", 0.5f);
            return;
        }
        isLoading = false;
    }

    private void PopUI(PopupData data)
    {
        int index = 0;
        // Inserts before the first entry with a greater tag. Example: tags [0, 0, MaxValue] and a
        // new 0 gives index 2, after both zeros.
        for (; index < popUpDatas.Count; index++)
        {
            if (popUpDatas[index].SortTag > data.SortTag)
            {
                break;
            }
        }

        if (index > popUpDatas.Count)
        {
            index = popUpDatas.Count;
        }
        if (index < 0)
        {
            index = 0;
        }

        popUpDatas.Insert(index, data);
    }

    public void ShowPop(Popup up)
    {
        Popups.Add(up);
    }

    public void HidePop(Popup up)
    {
        if (Popups.Contains(up))
        {
            Popups.Remove(up);
        }
    }

    public int GetPopCount()
    {
        return Popups.Count;
    }

    public bool HavePop()
    {
        return GetPopCount() > 0;
    }

    /// <summary>
    /// Busy while any popup is open or any request is still queued.
    /// </summary>
    public bool IsBusy()
    {
        if (HavePop())
        {
            return true;
        }
        if (popUpDatas.Count > 0)
        {
            return true;
        }
        return false;
    }

    private bool TryPopupUI(PopupData popupData)
    {
        if (_Canvas == null)
        {
            try
            {
                _Canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            }
            catch (Exception) { }
        }
        // No canvas yet means false, so the request stays queued and Update retries it next frame.
        if (_Canvas == null) { return false; }

        if (!string.IsNullOrEmpty(popupData.SceneName))
        {
            // A request bound to another scene stays at the head and holds back every request
            // behind it, since Update only tries index 0.
            if (popupData.SceneName != SceneManager.GetActiveScene().name)
            {
                return false;
            }
        }

        GameObject loadGO = (GameObject)Resources.Load(popupData.Name);
        GameObject popUp = Instantiate(loadGO);
        popUp.SetActive(true);
        popUp.transform.localScale = Vector3.zero;
        popUp.transform.SetParent(_Canvas.transform, false);

        popUp.GetComponent<Popup>().Open(_Canvas);

        // The parameter is sent shortly after opening by SendMessage to any component with a
        // ReceiverParameter method; having no receiver is not an error.
        StartCoroutine(DelayDo(0.01f, delegate ()
        {
            if (popupData.Parameter != null)
            {
                popUp.SendMessage("ReceiverParameter", popupData.Parameter,
                    SendMessageOptions.DontRequireReceiver);
            }
        }));
        return true;
    }

    private IEnumerator DelayDo(float delay, Action CallBack)
    {
        yield return new WaitForSeconds(delay);

        if (CallBack != null)
        {
            CallBack();
        }
    }

    private void Start() { }

    /// <summary>
    /// Opens at most one popup per frame and only when none is open, so popups appear strictly one
    /// after another.
    /// </summary>
    void Update()
    {
        if (isLoading) { return; }
        if (HavePop()) { return; }
        if (popUpDatas.Count == 0) return;

        PopupData first = popUpDatas[0];
        if (TryPopupUI(first))
        {
            // Dequeued only on success; a failed attempt is retried next frame.
            popUpDatas.RemoveAt(0);
        }
    }
}
