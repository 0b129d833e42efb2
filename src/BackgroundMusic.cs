/*
 * Keeps one AudioSource playing the clip for the player's current scene type, loaded from the
 * Music resources folder. It checks for a scene change every frame, and when background music is
 * closed it mutes the source rather than stopping it.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    private AudioSource _Source = null;
    private SceneType _SceneType = SceneType.None;
    private void Start()
    {
        _Source = GetComponent<AudioSource>();
        ChangeType();
    }

    // Update is called once per frame
    void Update()
    {
        if (_SceneType != PlayerData.CurPlayerData._SceneType)
        {
            ChangeType();
        }

        _Source.volume = PlayerData.CurPlayerData.BackgroundMusicClosed ? 0 : 1;
    }

    private void ChangeType()
    {
        _SceneType = PlayerData.CurPlayerData._SceneType;
        _Source.clip = Resources.Load<AudioClip>("Music/" + string.Format("{0}", _SceneType.ToString()));
        _Source.Play();
    }
}
