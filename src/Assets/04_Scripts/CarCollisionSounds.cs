/*
 * On any collision, plays one random clip from collisionSounds at the set volume, but only when
 * isPlayer is set.
 */
using UnityEngine;

public class CarCollisionSounds : MonoBehaviour
{
	[HideInInspector]
	public bool isPlayer;

	[SerializeField]
	private AudioClip[] collisionSounds;

	[SerializeField]
	private float volume = 0.7f;

	private void OnCollisionEnter(Collision collision)
	{
		if (isPlayer)
		{
			SFXPlayer.Play(collisionSounds, volume);
		}
	}
}
