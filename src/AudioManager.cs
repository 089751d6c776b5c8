/*
 * Creates on first use one background-music player that survives scene loads and loops a clip
 * loaded from Resources by name, but only while play is allowed.
 */
using UnityEngine;

/// <summary>
/// Background music, allowed as the "BgVoice" pref says (1 on).
/// </summary>
public class AudioManager : MonoBehaviour {

	private static AudioManager instance;
	private AudioSource audioSource;
	private bool allowPlay;

	public static AudioManager getInstance () {
		if (instance == null) {
			GameObject obj = new GameObject ("AudioManager");
			DontDestroyOnLoad (obj);
			instance = obj.AddComponent<AudioManager> ();
		}
		return instance;
	}

	void Awake () {
		audioSource = gameObject.AddComponent<AudioSource> ();
		audioSource.loop = true;
		// A missing pref reads as 0, so music stays off until the pref holds 1.
		allowPlay = PlayerPrefs.GetInt ("BgVoice") == 1;
	}

	/// <summary>
	/// Changing the flag neither stops nor starts the current clip; it only gates the next Play.
	/// </summary>
	public void setAllowPlay (bool allowPlay) {
		this.allowPlay = allowPlay;
	}

	public void Play (string name) {
		if (allowPlay) {
			audioSource.clip = Resources.Load<AudioClip> (name);
			audioSource.Play ();
		}
	}

	public void Stop () {
		audioSource.Stop ();
	}
}
