/*
 * Plays this object's AudioSource on Start when PlayOnAwake is set, or on demand, optionally
 * swapping in a clip first. Every path does so only while the player's MusicSwitch is on;
 * otherwise calls do nothing.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    public bool PlayOnAwake;

    private void Start()
    {
        if (PlayerData.CurPlayerData.MusicSwitch && PlayOnAwake)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    public void Play()
    {
        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    public void Play(AudioClip clip)
    {
        if (PlayerData.CurPlayerData.MusicSwitch)
        {
            var _audioSource = GetComponent<AudioSource>();
            _audioSource.clip = clip;
            _audioSource.Play();
        }
    }
}
