/*
 * getInstance makes one SoundManager object on first use and keeps it across scene loads. Play
 * sends each clip through that object's single AudioSource, but only while allowPlay is set.
 */
using UnityEngine;

/// <summary>
/// Sound effects, allowed as the "SoundVoice" pref says (1 on).
/// </summary>
public class SoundManager : MonoBehaviour {

	private static SoundManager instance;
	private AudioSource audioSource;
	private bool allowPlay;

	public static SoundManager getInstance () {
		if (instance == null) {
			GameObject obj = new GameObject ("SoundManager");
			DontDestroyOnLoad (obj);
			instance = obj.AddComponent<SoundManager> ();
		}
		return instance;
	}

	void Awake () {
		audioSource = gameObject.AddComponent<AudioSource> ();
		// An unset pref reads as 0, so sounds start off until the pref or setAllowPlay turns them
		// on.
		allowPlay = PlayerPrefs.GetInt ("SoundVoice") == 1;
	}

	public void setAllowPlay (bool allowPlay) {
		this.allowPlay = allowPlay;
	}

	public void Play (string name) {
		if (allowPlay) {
			audioSource.PlayOneShot (Resources.Load<AudioClip> (name));
		}
	}

	public void Clean () {
		audioSource.Stop ();
	}
}
