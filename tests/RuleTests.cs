using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The rules and branches that the gameplay rests on.
public class RuleTests
{
	private static Road RoadPrefab(string name, int leftLanes, int rightLanes)
	{
		var chunk = new GameObject(name);
		var box = chunk.AddComponent<BoxCollider>();
		box.size = new Vector3(16f, 1f, 40f);
		var road = chunk.AddComponent<Road>();
		// Start and end lane counts match, so joining depends only on these two numbers.
		road.startLeftLanes = road.endLeftLanes = leftLanes;
		road.startRightLanes = road.endRightLanes = rightLanes;
		return road;
	}

	/// <summary>
	/// Collects each chunk the first time it appears under the generator, in order of appearance,
	/// while the camera moves forward.
	/// </summary>
	private static List<Road> Chunks(Generator generator, int frames, float cameraStep)
	{
		var chunks = new List<Road>();
		for (int i = 0; i < frames; i++)
		{
			Camera.main.transform.position += Vector3.forward * cameraStep;
			Engine.Frame();
			foreach (Transform chunk in generator.transform)
			{
				if (!chunks.Contains(chunk.GetComponent<Road>()))
				{
					chunks.Add(chunk.GetComponent<Road>());
				}
			}
		}
		return chunks;
	}

	[Fact]
	public void GeneratorLeadsEachBiomeToAnAllowedOneWithinItsSize()
	{
		Play.Load(1);
		Camera.main.GetComponent<CameraFollower>().enabled = false;
		var chunks = Chunks(Object.FindObjectOfType<Generator>(), 400, 20f);
		var run = 1;
		var biomes = new HashSet<string>();
		// Only runs that end in a change are checked; the last run may be cut short by the frame
		// count.
		for (int i = 1; i < chunks.Count; i++)
		{
			var previous = chunks[i - 1].biome;
			biomes.Add(previous.ToString());
			// Runs are counted by biome type, not instance, so two instances of one biome type
			// extend the same run.
			if (previous.GetType() == chunks[i].biome.GetType())
			{
				run++;
				continue;
			}
			Assert.Contains(chunks[i].biome.ToString(), previous.allowedBiomes);
			// The accepted run length is minBiomeSize + 2 up to maxBiomeSize + 1, or exactly 1
			// when maxBiomeSize is 0. For example, min 3 and max 5 accept a run of 5 or 6.
			Assert.InRange(run, previous.maxBiomeSize == 0 ? 1 : previous.minBiomeSize + 2, previous.maxBiomeSize + 1);
			run = 1;
		}
		Assert.True(biomes.Count > 5);
	}

	[Fact]
	public void GeneratorJoinsOnlyMatchingLanesAndRepeatsDuplicates()
	{
		Play.Load(0);
		Engine.makingAssets = true;
		var roads = new List<Road> { RoadPrefab("A", 2, 2), RoadPrefab("B", 2, 2), RoadPrefab("Wide", 3, 2), RoadPrefab("Narrow", 2, 1) };
		Engine.makingAssets = false;
		roads[1].minDuplicateAmount = roads[1].maxDuplicateAmount = 2;
		var generator = new GameObject("Generator", typeof(Generator), typeof(CitizenController)).GetComponent<Generator>();
		Engine.Set(generator, "startPrefabs", new List<Road> { roads[0] });
		Engine.Set(generator, "roadPrefabs", roads);
		Engine.Set(generator, "keepLoaded", 40);
		// A zero camera step keeps the camera still, so every chunk comes from the generator's own
		// loading.
		var names = string.Concat(Chunks(generator, 50, 0f).ConvertAll(r => r.name[0]));
		// keepLoaded caps the chunks, so 50 frames yield exactly 40.
		Assert.Equal(40, names.Length);
		// "Wide" and "Narrow" never appear because their lane counts differ. B always comes as one
		// plus two duplicates. Only the trailing B run may be cut short by keepLoaded.
		Assert.Matches("^A(BBB|A)+B*$", names);
	}

	private static CarSpawner Spawner(Vector3 position)
	{
		var spawner = new GameObject("Spawner", typeof(BoxCollider), typeof(CarSpawner));
		spawner.transform.position = position;
		spawner.GetComponent<BoxCollider>().size = new Vector3(4f, 2f, 6f);
		spawner.GetComponent<BoxCollider>().isTrigger = true;
		spawner.GetComponent<CarSpawner>().lanes = new List<float>();
		Engine.Set(spawner.GetComponent<CarSpawner>(), "spawnContinuously", true);
		return spawner.GetComponent<CarSpawner>();
	}

	[Fact]
	public void SpawnerWaitsWhileOccupiedThenSendsPoliceWhenTheTimerIsUp()
	{
		Play.Load(1);
		Engine.Frames(20);
		Spawner(new Vector3(3f, 0f, 500f));
		var blocker = new GameObject("Blocker", typeof(Rigidbody), typeof(BoxCollider));
		// The Car tag inside the spawner's trigger is what keeps the spawner waiting.
		blocker.tag = "Car";
		blocker.transform.position = new Vector3(3f, 0f, 500f);
		PrefabPool.policeCarTimer = 100f;
		var spawned = new List<CarMovement>();
		Engine.Frames(150);
		Assert.Empty(CarBucket.instance.allCars.FindAll(c => c.transform.position.z > 450f));
		// Twenty units clears the 4-unit-wide trigger and frees the spawner.
		blocker.transform.position += Vector3.right * 20f;
		for (int i = 0; i < 400; i++)
		{
			Engine.Frame();
			spawned.AddRange(CarBucket.instance.allCars.FindAll(c => c.transform.position.z > 450f && !spawned.Contains(c)));
		}
		// The timer ran out while the spawner was blocked, so the first car is police and the next
		// is ordinary.
		Assert.Equal("Police(Clone)", spawned[0].name);
		Assert.Equal("Car", spawned[1].tag);
	}

	[Fact]
	public void MainMenuCarsAreTimedNotCulledAndNeverPolice()
	{
		Play.Load(0);
		PrefabPool.policeCarTimer = 100f;
		var spawned = new List<CarMovement>();
		for (int i = 0; i < 600; i++)
		{
			Engine.Frame();
			spawned.AddRange(CarBucket.instance.allCars.FindAll(c => !spawned.Contains(c)));
		}
		Assert.True(spawned.Count > 3);
		Assert.All(spawned, c => Assert.Equal("Car", c.tag));
		Assert.All(CarBucket.instance.allCars, c => Assert.False(c.GetComponent<AICarBase>().cull));
		Assert.All(CarBucket.instance.allCars, c => Assert.NotNull(c.GetComponent<DestroyAfterTime>()));
		Engine.Frames(600);
		// DestroyAfterTime removes main menu cars even though cull is off.
		Assert.DoesNotContain(spawned[0], CarBucket.instance.allCars);
	}

	[Fact]
	public void CarSpeedIsClampedAndAHitPushesTheCarHit()
	{
		Play.Load(1);
		Engine.Frames(20);
		var hit = Play.PutAhead(5f);
		Play.Car.velocity = 200f;
		Engine.Frame();
		// A speed of 200 is clamped to 120 within one frame.
		Assert.Equal(120f, Play.Car.velocity);
		Engine.Frame();
		Assert.True(hit.GetComponent<Rigidbody>().velocity.z > hit.velocity + 50f);
	}

	[Fact]
	public void NitroExtendsWhileActiveAndWaitsWhileRotating()
	{
		Play.Load(1);
		Play.Car.rotating = true;
		Play.Car.ActivateNitro();
		Engine.Frames(10);
		Play.Car.rotating = false;
		// Nitro waits while rotating, so health is still 15 here.
		Assert.Equal(15f, Play.Car.GetComponent<CarHealth>().carHealth);
		Engine.Frames(50);
		Assert.True(float.IsInfinity(Play.Car.GetComponent<CarHealth>().carHealth));
		Engine.Frames(100);
		Play.Car.ActivateNitro();
		Engine.Frames(150);
		Assert.True(float.IsInfinity(Play.Car.GetComponent<CarHealth>().carHealth));
	}

	[Theory]
	[InlineData(-8f, false, -1)]
	[InlineData(8f, true, 1)]
	[InlineData(16f, false, -1)]
	[InlineData(8f, false, 0)]
	public void JumpTakesOnlyTheNearestLiveCarAheadInReach(float distance, bool dead, int landsOn)
	{
		Play.Load(1);
		Engine.Frames(20);
		var player = Play.Car;
		var cars = CarBucket.instance.allCars.FindAll(c => c != player && c.transform.forward.z > 0f);
		foreach (var car in cars)
		{
			// Moves every other forward-facing car out of reach, so only the placed cars can be
			// jumped onto.
			car.transform.position = player.transform.position + Vector3.right * 100f;
		}
		cars[0].transform.position = player.transform.position + Vector3.forward * distance;
		if (landsOn >= 0)
		{
			cars[1].transform.position = player.transform.position + Vector3.forward * 12f;
		}
		if (dead)
		{
			cars[0].Kill();
		}
		Character.instance.AutoJump();
		Engine.Frames(40);
		Assert.Equal(landsOn < 0 ? player : cars[landsOn], Play.Car);
		Assert.False(Character.instance.isDead);
	}

	[Theory]
	[InlineData(0, 0, "NoLifeWithCommercial", "You don't have enough gears. But you can watch a video to continue playing!", "Watch a video")]
	[InlineData(1, 100, "HasLifeWithCommercial", "To continue, use 80 gears or watch 2 videos!", "Watch 2 videos")]
	[InlineData(2, 200, "HasLife", "Use 120 gears to continue playing!", null)]
	[InlineData(2, 0, "NoLife", "You don't have enough gears to continue!", null)]
	public void LivesDialogShowsThePanelForTheContinueAndGears(int continues, int gears, string panel, string text, string button)
	{
		Play.Load(1);
		ResetContainer.continueCount = continues;
		Upgrades.instance.gears = gears;
		var lives = Play.Die();
		var shown = new List<string>();
		foreach (Transform child in lives.transform)
		{
			if (child.gameObject.activeSelf && child.name != "Timer")
			{
				shown.Add(child.name);
			}
		}
		Assert.Equal(new List<string> { panel }, shown);
		var shownPanel = lives.transform.FindChild(panel);
		Assert.Equal(text, shownPanel.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text);
		// Panels without a Watch child expect null.
		Assert.Equal(button, shownPanel.FindChild("Watch")?.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Theory]
	[InlineData(ShowResult.Finished, ShowResult.Finished, true)]
	[InlineData(ShowResult.Skipped, ShowResult.Skipped, false)]
	[InlineData(ShowResult.Failed, ShowResult.Failed, false)]
	[InlineData(null, null, false)]
	[InlineData(ShowResult.Finished, null, false)]
	public void AdsContinueForFreeOnlyWhenEachIsFinished(ShowResult? first, ShowResult? second, bool continues)
	{
		Play.Load(1);
		ResetContainer.continueCount = 1;
		var lives = Play.Die();
		Engine.adResult = first;
		lives.WatchCommercial();
		Engine.adResult = second;
		Engine.Frames(220);
		Assert.Equal(continues, ResetContainer.hasReset);
		// Two finished ads reset continueCount to 2 without spending gears.
		Assert.Equal(continues ? 2 : 0, ResetContainer.continueCount);
		Assert.Equal(0, PlayerPrefs.GetInt("Gears"));
		Assert.Equal(!continues, Object.FindObjectOfType<Canvas>().transform.FindChild("ScoreMenu").gameObject.activeSelf);
	}
}
