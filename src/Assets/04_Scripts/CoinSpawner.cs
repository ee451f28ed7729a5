/*
 * While spawn is on, creates a coin here every interval seconds and parents it under
 * ResetObjectPositions.instance. The timer restarts at zero, so any overshoot past interval is
 * dropped.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject coin;

	[SerializeField]
	private float interval = 1f;

	private bool spawn = true;
	private float timer;

	public void SetSpawn(bool value)
	{
		spawn = value;
	}

	private void Update()
	{
		if (!spawn)
		{
			return;
		}

		timer += Time.deltaTime;
		if (timer >= interval)
		{
			timer = 0f;
			var spawned = Instantiate(coin, transform.position, Quaternion.identity);
			spawned.transform.parent = ResetObjectPositions.instance.transform;
		}
	}
}
