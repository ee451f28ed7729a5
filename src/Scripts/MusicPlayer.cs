/*
 * The volume property reads and writes the AudioSource's volume; Awake loads it from MusicVolume,
 * with 0.5 when that is unset.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {
	public static MusicPlayer instance;

	public float volume {
		get { return GetComponent<AudioSource>().volume; }
		set { GetComponent<AudioSource>().volume = value; }
	}

	private void Awake() {
		instance = this;
		volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
	}
}
