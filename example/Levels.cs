/*
 * Builds the shared prefabs once and the two level layouts on request. Register must run first, as
 * Program.Main does. It makes the cars, meshes, characters, roads and lives dialog into static
 * fields while Engine.makingAssets is set. It then registers BuildMenu as level 0, BuildGame as
 * level 1, and a loaded callback for level 1. The builders wire those statics into new scene
 * objects, and sliders is the one field that other code reads, for Program's slider command.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// What the scenes and the project's assets would hold: the two levels built in code from the game's own
// components, with blank placeholder art, and the Game level's start button.
public static class Levels
{
	/// <summary>
	/// Names of the playable character objects; each name's index sets its unlock distance.
	/// </summary>
	private static readonly string[] characters = { "Hippie_Brown", "Granny_Gold" };
	/// <summary>
	/// BuildMenu fills this under music, master and steering, overwriting the entries each time the
	/// menu is built and never removing them.
	/// </summary>
	public static readonly Dictionary<string, SetVolumeSlider> sliders = new Dictionary<string, SetVolumeSlider>();
	private static PhysicMaterial bouncy;
	private static AudioClip[] clips;
	private static GameObject[] cars, police, meshes;
	private static GameObject defaultMesh, ragdoll, livesDialog;
	private static List<Road> roads, startRoads;

	public static void Register()
	{
		// While this is set, the GameObject constructor skips Engine.Add, so everything made here
		// stays out of the scene as a prefab. It is cleared before the level builders run.
		Engine.makingAssets = true;
		bouncy = new PhysicMaterial("Bouncy") { bounciness = 1f };
		clips = new[] { new AudioClip { name = "Blank" } };
		ragdoll = new GameObject("Ragdoll");
		cars = new[] { Car("Taxi", "Car", typeof(AICarBase)), Car("Van", "Car", typeof(AICarBase)) };
		police = new[] { Car("Police", "CarPolice", typeof(AICarPolice)) };
		meshes = new[] { Mesh("Taxi"), Mesh("Van"), Mesh("Police") };
		defaultMesh = Mesh("Hippie_Van");
		for (int i = 0; i < characters.Length; i++)
		{
			var character = new GameObject(characters[i], typeof(Animator), typeof(CharacterInfo));
			character.GetComponent<CharacterInfo>().displayName = characters[i];
			// The index times 3000 gives Hippie_Brown 0 and Granny_Gold 3000.
			character.GetComponent<CharacterInfo>().unlockDistance = i * 3000;
			Engine.AddResource("PlayableCharacters/" + characters[i], character);
		}
		roads = new List<Road>();
		// Two variants for each of the 16 BiomeType values make 32 roads; the two COUNTRY ones
		// also become the start roads.
		foreach (BiomeType type in Enum.GetValues(typeof(BiomeType)))
		{
			roads.Add(Road(type, 0));
			roads.Add(Road(type, 1));
		}
		startRoads = roads.FindAll(r => r.type == BiomeType.COUNTRY);
		livesDialog = LivesDialog();
		Engine.makingAssets = false;

		Engine.AddLevel(0, "MainMenu", BuildMenu);
		Engine.AddLevel(1, "Game", BuildGame);
		// Only level 1 reacts. It finds the LoadSelectedCar that BuildGame put under PlayerCar and
		// loads the car, then initializes Character.instance, in that order.
		Engine.loaded = level =>
		{
			if (level == 1)
			{
				UnityEngine.Object.FindObjectOfType<LoadSelectedCar>().LoadCar();
				Character.instance.Initialize();
			}
		};
	}

	private static GameObject Make(string name, Transform parent, Vector3 position, params Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	private static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	private static GameObject Mesh(string name)
	{
		var mesh = new GameObject(name);
		Make("NOS", mesh.transform, Vector3.zero);
		return mesh;
	}

	private static void CarParts(GameObject car)
	{
		// The box is 2 wide, 1.5 high and 4 long, centred 0.75 up, so it runs from y 0 to 1.5
		// above the car's origin.
		Box(car, new Vector3(2f, 1.5f, 4f), new Vector3(0f, 0.75f, 0f));
		Engine.Set(car.GetComponent<CarMovement>(), "bouncyMaterial", bouncy);
		Engine.Set(car.GetComponent<CarCollisionSounds>(), "collisionSounds", clips);
		// CarHealth takes each qualifying hit's relative speed off carHealth, which Awake and
		// Repair reset to this value, so one hit at 15 or more wrecks the car.
		car.GetComponent<CarHealth>().startCarHealth = 15f;
	}

	private static GameObject Car(string name, string tag, Type ai)
	{
		// Used for the AI and police prefabs; ai is the steering behaviour, AICarBase or
		// AICarPolice.
		var car = new GameObject(name, typeof(Rigidbody), typeof(Animator), typeof(CarMovement), typeof(CarHealth), typeof(CarCollisionSounds), typeof(PrefabContainer), ai);
		// CarHealth counts hits only from Car, CarPolice or CowCatcher tags, and Program.Status
		// counts police cars by CarPolice.
		car.tag = tag;
		CarParts(car);
		var movement = car.GetComponent<CarMovement>();
		movement.power = ai == typeof(AICarPolice) ? 0.5f : 0.3f;
		movement.carMesh = Make("Mesh", car.transform, Vector3.zero).transform;
		car.GetComponent<PrefabContainer>().prefabs = new[] { ragdoll };
		return car;
	}

	private static CarSpawner Spawner(Transform parent, Vector3 position, bool continuously, bool mainMenu)
	{
		var spawner = Make("CarSpawner", parent, position);
		Box(spawner, new Vector3(4f, 2f, 6f), new Vector3(0f, 1f, 0f), true);
		var carSpawner = spawner.AddComponent<CarSpawner>();
		carSpawner.lanes = new List<float>();
		Engine.Set(carSpawner, "spawnContinuously", continuously);
		Engine.Set(carSpawner, "isMainMenu", mainMenu);
		return carSpawner;
	}

	// A 40 long chunk with two lanes each way, crossroad spawners and edge barriers.
	private static Road Road(BiomeType type, int variant)
	{
		var chunk = new GameObject(type + " " + variant);
		chunk.tag = "Road";
		// The deck is 16 wide and spans z 0 to 40; centred at y -0.6 with height 1, its top lies
		// at y -0.1.
		Box(chunk, new Vector3(16f, 1f, 40f), new Vector3(0f, -0.6f, 20f));
		var road = chunk.AddComponent<Road>();
		road.type = type;
		road.startLeftLanes = road.endLeftLanes = road.startRightLanes = road.endRightLanes = 2;
		foreach (var side in new[] { -1f, 1f })
		{
			// The barriers sit at x -7.5 and 7.5; each is 1 wide, 2 high and as long as the chunk,
			// and uses the bouncy material.
			Box(Make("Barrier", chunk.transform, new Vector3(7.5f * side, 0f, 0f)), new Vector3(1f, 2f, 40f), new Vector3(0f, 1f, 20f)).sharedMaterial = bouncy;
			// Side -1 puts its spawner at (-3, 0, 35) and side 1 puts its spawner at (3, 0, 20);
			// neither spawns continuously.
			Spawner(chunk.transform, new Vector3(3f * side, 0f, 27.5f - 7.5f * side), false, false);
		}
		return road;
	}

	private static Text Label(string name, Transform parent)
	{
		return Make(name, parent, Vector3.zero, typeof(Text)).GetComponent<Text>();
	}

	/// <summary>
	/// Each button name becomes a child with a Button that callers later find by name; the active
	/// flag is applied only after the buttons exist.
	/// </summary>
	private static GameObject Panel(string name, Transform parent, bool active, params string[] buttons)
	{
		var panel = Make(name, parent, Vector3.zero, typeof(RectTransform));
		foreach (var button in buttons)
		{
			Make(button, panel.transform, Vector3.zero, typeof(Button));
		}
		panel.SetActive(active);
		return panel;
	}

	// The lives dialog: four panels, their texts, the watch buttons' texts and the timer bar.
	private static GameObject LivesDialog()
	{
		var dialog = new GameObject("LivesDialog", typeof(RectTransform), typeof(LivesOnDeath));
		// Only HasLife starts shown. UseGears sits on the two HasLife panels and Watch on the two
		// WithCommercial panels, and Program's continue and ad commands look for exactly these
		// names.
		var hasLife = Panel("HasLife", dialog.transform, true, "UseGears");
		var noLife = Panel("NoLife", dialog.transform, false);
		var noLifeWithCommercial = Panel("NoLifeWithCommercial", dialog.transform, false, "Watch");
		var hasLifeWithCommercial = Panel("HasLifeWithCommercial", dialog.transform, false, "UseGears", "Watch");
		var timer = Make("Timer", dialog.transform, Vector3.zero, typeof(RectTransform)).GetComponent<RectTransform>();
		timer.sizeDelta = new Vector2(300f, 20f);
		var lives = dialog.GetComponent<LivesOnDeath>();
		Engine.Set(lives, "hasLife", hasLife);
		Engine.Set(lives, "noLife", noLife);
		Engine.Set(lives, "noLifeWithCommercial", noLifeWithCommercial);
		Engine.Set(lives, "hasLifeWithCommercial", hasLifeWithCommercial);
		Engine.Set(lives, "livesTimer", timer);
		// Each label is a child named Text, which Program.Status reads. The list runs HasLife,
		// NoLifeWithCommercial, NoLife, HasLifeWithCommercial, which is not the order the panels
		// were made in.
		Engine.Set(lives, "popupText", new List<Text> { Label("Text", hasLife.transform), Label("Text", noLifeWithCommercial.transform), Label("Text", noLife.transform), Label("Text", hasLifeWithCommercial.transform) });
		// FindChild finds the Watch buttons because Panel has already created them; Program.Status
		// reads these labels as the button text.
		Engine.Set(lives, "commercialButtonTexts", new List<Text> { Label("Text", noLifeWithCommercial.transform.FindChild("Watch")), Label("Text", hasLifeWithCommercial.transform.FindChild("Watch")) });
		return dialog;
	}

	private static GameObject Managers()
	{
		var camera = Make("Main Camera", null, new Vector3(3f, 6f, 0f), typeof(Camera), typeof(CameraFollower), typeof(CameraShake));
		camera.tag = "MainCamera";
		var managers = Make("Managers", null, Vector3.zero, typeof(CarBucket), typeof(PrefabPool), typeof(MasterVolume));
		// PrefabPool.Awake copies these into its static fields, so they reach them only if set
		// before Awake runs. The empty powerup array leaves PrefabPool.powerups empty rather than
		// null.
		Engine.Set(managers.GetComponent<PrefabPool>(), "carPrefabs", cars);
		Engine.Set(managers.GetComponent<PrefabPool>(), "policePrefabs", police);
		Engine.Set(managers.GetComponent<PrefabPool>(), "powerupPrefabs", new GameObject[0]);
		return camera;
	}

	private static void BuildMenu()
	{
		Managers();
		Make("Music", null, Vector3.zero, typeof(AudioSource), typeof(MusicPlayer));
		foreach (var slider in new[] { "music", "master", "steering" })
		{
			var volumeSlider = Make(slider + " slider", null, Vector3.zero, typeof(Slider), typeof(SetVolumeSlider)).GetComponent<SetVolumeSlider>();
			Engine.Set(volumeSlider, "isMusic", slider == "music");
			Engine.Set(volumeSlider, "isSteeringPower", slider == "steering");
			sliders[slider] = volumeSlider;
		}
		// Two continuous menu spawners, one at x 3 by the origin and one at x -3, 60 further along
		// z.
		Spawner(null, new Vector3(3f, 0f, 0f), true, true);
		Spawner(null, new Vector3(-3f, 0f, 60f), true, true);
	}

	private static void BuildGame()
	{
		var camera = Managers();
		RenderSettings.fogEndDistance = 120f;
		Make("Game Managers", null, Vector3.zero, typeof(Upgrades), typeof(Achievements), typeof(NewPauseManager), typeof(ScoreSystem));
		Make("Spawned Objects", null, Vector3.zero, typeof(ResetObjectPositions));

		var generator = Make("Generator", null, Vector3.zero, typeof(Generator), typeof(CitizenController)).GetComponent<Generator>();
		// The generator starts from the two COUNTRY chunks and draws from all 32.
		Engine.Set(generator, "startPrefabs", startRoads);
		Engine.Set(generator, "roadPrefabs", roads);
		Engine.Set(generator, "keepLoaded", 8);

		var canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
		var gameCanvas = Make("GameCanvas", canvas.transform, Vector3.zero, typeof(RectTransform));
		Make("JumpButton", gameCanvas.transform, Vector3.zero, typeof(Button), typeof(AutoJumpButton));
		Make("PauseButton", gameCanvas.transform, Vector3.zero, typeof(Button));
		var scoreMenu = Make("ScoreMenu", canvas.transform, Vector3.zero, typeof(RectTransform));
		scoreMenu.SetActive(false);

		// The player car gets the same collider and health as the AI cars through CarParts, but no
		// AI and no PrefabContainer. Its x of 3 matches the right-hand road spawners.
		var car = Make("PlayerCar", null, new Vector3(3f, 0f, 10f), typeof(Rigidbody), typeof(Animator), typeof(CarMovement), typeof(CarHealth), typeof(CarCollisionSounds));
		car.tag = "Car";
		CarParts(car);
		car.GetComponent<CarMovement>().usedByPlayer = true;
		car.GetComponent<CarMovement>().isStartCar = true;
		// The loader gets the three car meshes, with Hippie_Van as the default; the Engine.loaded
		// callback calls its LoadCar later.
		var loader = Make("CarLoader", car.transform, Vector3.zero, typeof(LoadSelectedCar)).GetComponent<LoadSelectedCar>();
		Engine.Set(loader, "cars", meshes);
		loader.defaultCar = defaultMesh;
		Engine.Set(camera.GetComponent<CameraFollower>(), "target", car.transform);

		// The player rides 1.6 above the car's origin. Its unit trigger box, centred 0.5 up, spans
		// y 1.6 to 2.6, just above the car collider's top at 1.5.
		var player = Make("Player", car.transform, new Vector3(0f, 1.6f, 0f), typeof(Character), typeof(ComboController), typeof(LoadSelectedCharacter));
		Box(player, Vector3.one, new Vector3(0f, 0.5f, 0f), true);
		var character = player.GetComponent<Character>();
		Engine.Set(character, "canvas", canvas.GetComponent<Canvas>());
		Engine.Set(character, "gameCanvas", gameCanvas);
		Engine.Set(character, "livesDialog", livesDialog);
		Engine.Set(character, "calculateScoreMenu", scoreMenu);
		Engine.Set(character, "jumpTimerSpeed", 2f);
		character.impactDead = character.impactRoof = character.jumpingSound = clips;
	}
}
