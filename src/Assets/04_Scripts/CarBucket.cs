/*
 * Keeps a static list of live cars; Awake resets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarBucket : MonoBehaviour
{
	public static CarBucket instance;

	public List<CarMovement> allCars;

	private void Awake()
	{
		instance = this;
		allCars = new List<CarMovement>();
	}
}
