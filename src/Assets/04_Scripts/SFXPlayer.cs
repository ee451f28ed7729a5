using UnityEngine;

public static class SFXPlayer
{
	// Plays one of the clips, picked at random.
	public static void Play(AudioClip[] clips, float volume)
	{
		var clip = clips[Random.Range(0, clips.Length)];
		AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);
	}
}
