using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's levels from a known start, as a new player would.
public static class Play
{
	private static bool registered;

	public static void Load(int level, int seed = 1)
	{
		if (!registered)
		{
			Levels.Register();
			registered = true;
		}
		Random.InitState(seed);
		PlayerPrefs.DeleteAll();
		ResetContainer.hasReset = false;
		ResetContainer.roadID = 0;
		ResetContainer.car = null;
		ResetContainer.currentRoad = null;
		PrefabPool.policeCarTimer = 0f;
		typeof(CarSpawner).GetField("carSpawnMultiplier", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1f);
		typeof(CarSpawner).GetField("policeCarTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		Time.timeScale = 1f;
		Engine.adResult = null;
		Engine.SetAxis("Horizontal", 0f);
		Application.LoadLevel(level);
		Engine.Frame();
	}

	public static CarMovement Car
	{
		get { return Character.instance.currentCarMovement; }
	}

	// The lives dialog, a moment after the player dies.
	public static LivesOnDeath Die()
	{
		Car.Kill();
		Engine.Frames(102);
		return Object.FindObjectOfType<LivesOnDeath>();
	}

	// Puts an AI car this far ahead of the player, in the player's lane.
	public static CarMovement PutAhead(float distance = 8f)
	{
		var car = Other();
		car.transform.position = Car.transform.position + Vector3.forward * distance;
		return car;
	}

	public static CarMovement Other(string tag = "Car")
	{
		return CarBucket.instance.allCars.Find(c => c != Car && c.tag == tag && !c.isDead);
	}
}
