using UnityEngine;

public class CarHealth : MonoBehaviour
{
	public float startCarHealth = 100f;

	[HideInInspector]
	public float carHealth;

	[HideInInspector]
	public bool isPolice;

	[HideInInspector]
	public bool isPlayerHealth;

	private void Awake()
	{
		carHealth = startCarHealth;
	}

	public void Repair()
	{
		carHealth = startCarHealth;
	}

	// Hits by other cars take the hit's strength off; at zero the car is wrecked.
	private void OnCollisionEnter(Collision collision)
	{
		var tag = collision.transform.tag;
		if (carHealth <= 0f || (tag != "Car" && tag != "CarPolice" && tag != "CowCatcher"))
		{
			return;
		}

		carHealth -= collision.relativeVelocity.magnitude;
		if (carHealth <= 0f)
		{
			GetComponent<CarMovement>().Kill();
		}
	}
}
