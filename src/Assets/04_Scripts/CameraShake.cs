/*
 * Each late update adds random x and y jitter of up to amount to the camera until timeLeft seconds
 * run out. A new Parkinsons call replaces any running shake.
 */
using UnityEngine;

// Sits on the main camera, after its CameraFollower.
public class CameraShake : MonoBehaviour
{
	private static float amount;
	private static float timeLeft;

	public static void Parkinsons(float shakeAmount, float seconds)
	{
		amount = shakeAmount;
		timeLeft = seconds;
	}

	private void LateUpdate()
	{
		if (timeLeft > 0f)
		{
			timeLeft -= Time.deltaTime;
			transform.position += new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);
		}
	}
}
