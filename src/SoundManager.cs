/*
 * Plays clips through one AudioSource exposed by a static instance set at Start; a new Play
 * replaces whatever clip was playing, and nothing plays while the music switch is off.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {
	private AudioSource audioS;

	public static SoundManager instance;
	// Use this for initialization
	void Start () {
		instance = this;
		audioS = GetComponent<AudioSource> ();
	}
	
	public void Play(AudioClip clip) {
		if (PlayerData.CurPlayerData.MusicSwitch) {
			audioS.clip = clip;
			audioS.Play ();
		}
	}

	public void Stop(AudioClip clip) {
		if (audioS.isPlaying) {
			// Stops only when the playing clip has the same name as the given clip.
			if(audioS.clip.name == clip.name) {
				audioS.Stop();
			}
		}
	}
}
