using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game does, through the example's levels as the player runs them.
public class GameplayTests
{
	[Fact]
	public void EndlessRoadKeepsChunksEndToEndThroughBiomes()
	{
		Play.Load(1);
		Engine.Frame();
		Character.instance.currentCarHealth.carHealth = Mathf.Infinity;
		var generator = Object.FindObjectOfType<Generator>();
		var first = Object.FindObjectOfType<Road>();
		Assert.Equal(BiomeType.COUNTRY, first.type);
		var biomes = new HashSet<string>();
		for (int i = 0; i < 1500; i++)
		{
			Engine.Frame();
			biomes.Add(generator.currentBiome.ToString());
		}
		var roads = new List<Road>();
		foreach (Transform road in generator.transform)
		{
			roads.Add(road.GetComponent<Road>());
		}
		Assert.Equal(8, roads.Count);
		for (int i = 1; i < roads.Count; i++)
		{
			Assert.Equal(roads[i - 1].transform.position.z + 40f, roads[i].transform.position.z, 3);
		}
		Assert.True(first == null, "the start chunk is dropped behind the camera");
		Assert.True(biomes.Count > 1);
	}

	[Fact]
	public void TrafficSpawnsCarsPoliceAndOncomingCars()
	{
		Play.Load(1);
		Engine.Frames(50);
		Assert.NotNull(Play.Other("CarPolice"));
		Assert.True(AICarPolice.chasing);
		Engine.Frames(550);
		Assert.All(CarBucket.instance.allCars.FindAll(c => c.aICar), c => Assert.True(c.transform.position.z > Camera.main.transform.position.z - 51f));
		var oncoming = CarBucket.instance.allCars.FindAll(c => c.transform.position.x < 0f && c.GetComponent<AICarBase>() != null);
		Assert.NotEmpty(oncoming);
		Assert.All(oncoming, c => Assert.Equal(180f, c.transform.eulerAngles.y, 1));
		Assert.True(CarBucket.instance.allCars.Count > 4);
	}

	[Fact]
	public void DrivingSteersAndBouncesOffTheBarrier()
	{
		Play.Load(1);
		var start = Play.Car.transform.position;
		Engine.SetAxis("Horizontal", 1f);
		Engine.Frames(100);
		Assert.True(Play.Car.transform.position.x > start.x + 1f);
		Assert.True(Play.Car.transform.position.z > start.z + 3f);
		var bouncedBack = false;
		for (int i = 0; i < 300; i++)
		{
			var x = Play.Car.transform.position.x;
			Engine.Frame();
			bouncedBack |= Play.Car.transform.position.x < x - 0.01f;
			Assert.True(Play.Car.transform.position.x < 6.5f);
		}
		Assert.True(bouncedBack);
		Engine.SetAxis("Horizontal", -1f);
		var right = Play.Car.transform.position.x;
		Engine.Frames(50);
		Assert.True(Play.Car.transform.position.x < right - 2f);
	}

	[Fact]
	public void NitroSpeedsUpWidensTheViewAndProtects()
	{
		Play.Load(1);
		Engine.Frames(100);
		Play.Car.ActivateNitro();
		Engine.Frames(60);
		Assert.Equal(80f, Camera.main.fieldOfView, 0);
		Assert.True(float.IsInfinity(Character.instance.currentCarHealth.carHealth));
		Engine.Frames(100);
		Assert.True(Play.Car.velocity > 60f);
		Engine.Frames(120);
		Assert.Equal(60f, Camera.main.fieldOfView, 0);
		Assert.Equal(15f, Character.instance.currentCarHealth.carHealth);
		var left = Play.Car;
		left.ActivateNitro();
		Engine.Frames(5);
		Play.PutAhead();
		Character.instance.AutoJump();
		Assert.Equal(15f, left.GetComponent<CarHealth>().carHealth);
	}

	[Fact]
	public void StartLoadsTheSavedCharacterAndCar()
	{
		Play.Load(1);
		Assert.Equal("Hippie_Brown(Clone)", Character.instance.GetComponentInChildren<CharacterInfo>().name);
		Assert.Equal("Hippie_Van(Clone)", Play.Car.carMesh.name);
		Assert.NotNull(Play.Car.nos);
		Assert.Equal(0, ScoreSystem.GetDistanceScore());
		Assert.False(Character.isGold);

		PlayerPrefs.SetString("Character", "Granny_Gold");
		Application.LoadLevel(1);
		Engine.Frame();
		Assert.Equal(3000, ScoreSystem.GetDistanceScore());
		Assert.True(Character.isGold);
	}

	[Fact]
	public void JumpLandsOnTheCarAheadAndGetsIn()
	{
		Play.Load(1);
		Engine.Frames(20);
		var target = Play.PutAhead();
		Character.instance.AutoJump();
		Engine.Frames(30);
		Assert.Equal(target, Play.Car);
		Assert.Null(target.GetComponent<CarInput>());
		Assert.Equal(1, Character.instance.GetComponent<ComboController>().combo);
		Engine.Frames(30);
		Assert.NotNull(target.GetComponent<CarInput>());
		Assert.Null(target.GetComponent<AICarBase>());
		Assert.Single(ResetObjectPositions.instance.transform.Cast<Transform>(), t => t.name == "Ragdoll(Clone)");
		Assert.False(Character.instance.isDead);
	}

	[Fact]
	public void MissedJumpKills()
	{
		Play.Load(1);
		Engine.Frames(20);
		var target = Play.PutAhead();
		Character.instance.AutoJump();
		Object.Destroy(target.gameObject);
		Engine.Frames(2);
		Assert.True(Character.instance.isDead);
	}

	[Fact]
	public void CrashWrecksTheCarAndShowsTheLivesDialog()
	{
		Play.Load(1);
		Engine.Frames(20);
		Character.instance.currentCarHealth.carHealth = 0.5f;
		Play.PutAhead(1f);
		Engine.Frames(2);
		Assert.True(Character.instance.isDead);
		Engine.Frames(80);
		Assert.Null(Object.FindObjectOfType<LivesOnDeath>());
		Engine.Frames(22);
		Assert.Equal("Canvas", Object.FindObjectOfType<LivesOnDeath>().transform.parent.name);
	}

	[Fact]
	public void ContinuePaysAndReloadsWithTheSameCarRoadAndPower()
	{
		Play.Load(1);
		PlayerPrefs.SetInt("Gears", 100);
		Upgrades.instance.LoadUpgradesFromFile();
		Engine.Frames(20);
		Play.PutAhead();
		Character.instance.AutoJump();
		Engine.Frames(60);
		var car = Play.Car.name.Split('(')[0] + "(Clone)";
		var road = ResetContainer.currentRoad.GetComponent<Road>().id;
		Play.Die().UseLife();
		Engine.Frames(2);
		Assert.Equal(60, PlayerPrefs.GetInt("Gears"));
		Assert.Equal(1, ResetContainer.continueCount);
		Assert.Equal(car, Play.Car.carMesh.name);
		Assert.Equal(road, Object.FindObjectOfType<Road>().id);
		Assert.Equal(ResetContainer.power, Play.Car.power, 3);
		Assert.False(Character.instance.isDead);
	}

	[Fact]
	public void SettingsReachTheListenerMusicAndTheNextCar()
	{
		Play.Load(0);
		Levels.sliders["master"].SetMasterVolume(0.3f);
		Levels.sliders["music"].SetMusicVolume(0.2f);
		Levels.sliders["steering"].SetSteeringPower(20f);
		Engine.Frame();
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.Equal(0.2f, MusicPlayer.instance.volume);
		Application.LoadLevel(1);
		Engine.Frame();
		Assert.Equal(20f, Play.Car.steeringPower);
		Engine.Frames(20);
		// From high up, so the jump comes down onto the roof and the downward ray finds the car.
		Character.instance.transform.localPosition = new Vector3(0f, 10f, 0f);
		var next = Play.PutAhead(6f);
		Character.instance.AutoJump();
		Engine.Frames(30);
		Assert.Equal(next, Play.Car);
		Assert.Equal(20f, next.steeringPower);
	}

	[Fact]
	public void PauseStopsEveryCarButNotWhileJumping()
	{
		Play.Load(1);
		Engine.Frames(20);
		NewPauseManager.instance.TogglePause();
		var z = CarBucket.instance.allCars.ConvertAll(c => c.transform.position.z);
		Engine.Frames(20);
		Assert.Equal(z, CarBucket.instance.allCars.ConvertAll(c => c.transform.position.z));
		NewPauseManager.instance.TogglePause();
		var playerZ = Play.Car.transform.position.z;
		Engine.Frames(2);
		Assert.True(Play.Car.transform.position.z > playerZ);
		Play.PutAhead();
		Character.instance.AutoJump();
		Engine.Frame();
		NewPauseManager.instance.TogglePause();
		Assert.False(NewPauseManager.instance.pause);
	}
}
