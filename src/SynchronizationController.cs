/*
 * Ties the app lifecycle to cloud save: on resume it downloads if the social layer is initialized,
 * and on pause and quit it uploads. SynchronizationManager decides whether either call actually
 * runs.
 */
using UnityEngine;

public class SynchronizationController : MonoBehaviour
{



    public void OnApplicationPause(bool pause)
    {

        if (!pause)
        {
            if (SocialManager.IsInitialized())
                SynchronizationManager.Download();
        }
        else
        {
            Debug.Log("暂停时提交。");
            SynchronizationManager.Upload();
        }
    }

    public void OnApplicationQuit()
    {
        Debug.Log("退出时提交。");

        SynchronizationManager.Upload();
    }

    

}
