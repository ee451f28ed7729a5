/*
 * Each frame copies the saved "MasterVolume" preference (default 1) into the global listener
 * volume.
 */
using UnityEngine;

public class MasterVolume : MonoBehaviour {
	private void Update() {
		AudioListener.volume = PlayerPrefs.GetFloat("MasterVolume", 1) ;
	}
}
