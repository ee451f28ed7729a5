/*
 * Drives the game from text. Main registers the levels, loads the menu, advances one frame and
 * prints a status line, then reads commands until quit or end of input. Command acts on the live
 * game objects and returns a refusal or the usage text, or null, in which case Main prints Status
 * instead. Command and Status look their objects up again on every call, so both work in whichever
 * level is loaded.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;

// The Unity player's part: loads the main menu, then runs frames and passes on typed commands,
// printing after each one a status line read from the game's own objects.
public static class Program
{
	public static void Main()
	{
		// The invariant culture makes the status numbers print with the dot that Number expects.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register();
		Application.LoadLevel(0);
		Engine.Frame();
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "quit")
			{
				break;
			}
			// A refusal or the usage text is printed in place of the status.
			Console.WriteLine(Command(words) ?? Status());
		}
	}

	/// <summary>
	/// A missing or non-numeric argument throws here, and Main does not catch it.
	/// </summary>
	private static float Number(string[] words, int index)
	{
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}

	// Carries out a command; returns why it was refused, or null.
	public static string Command(string[] words)
	{
		var lives = UnityEngine.Object.FindObjectOfType<LivesOnDeath>();
		switch (words[0])
		{
			case "frames":
				// The count is truncated, so frames 2.9 runs 2 frames.
				Engine.Frames((int)Number(words, 1));
				return null;
			case "steer":
				// CarInput copies this axis into its car's CarMovement.inputX on each update.
				Engine.SetAxis("Horizontal", Number(words, 1));
				return null;
			case "jump":
				Character.instance.AutoJump();
				return null;
			case "nitro":
				Character.instance.currentCarMovement.ActivateNitro();
				return null;
			case "pause":
				// This does nothing until NewPauseManager.EnablePause has been called.
				NewPauseManager.instance.TogglePause();
				return null;
			case "continue":
				// Only HasLife and HasLifeWithCommercial hold UseGears.
				if (!Shows(lives, "UseGears"))
				{
					return "refused: no panel with the use-gears button shows";
				}
				lives.UseLife();
				Engine.Frame();
				return null;
			case "ad":
				// The result is parsed case-insensitively and stored before the check, so a
				// refused ad still changes Engine.adResult; an unknown name throws.
				Engine.adResult = (ShowResult)Enum.Parse(typeof(ShowResult), words[1], true);
				if (!Shows(lives, "Watch"))
				{
					return "refused: no panel with the watch button shows";
				}
				lives.WatchCommercial();
				Engine.Frame();
				return null;
			case "slider":
				// An unknown slider name leaves volumeSlider null and the command is refused.
				Levels.sliders.TryGetValue(words[1], out var volumeSlider);
				if (volumeSlider == null)
				{
					return "refused: the sliders are in the menu";
				}
				var value = Number(words, 2);
				volumeSlider.GetComponent<UnityEngine.UI.Slider>().value = value;
				// Only music and master are matched; the remaining key, steering, falls through to
				// SetSteeringPower.
				if (words[1] == "music")
				{
					volumeSlider.SetMusicVolume(value);
				}
				else if (words[1] == "master")
				{
					volumeSlider.SetMasterVolume(value);
				}
				else
				{
					volumeSlider.SetSteeringPower(value);
				}
				Engine.Frame();
				return null;
			case "gears":
				PlayerPrefs.SetInt("Gears", (int)Number(words, 1));
				// Upgrades exists only in the Game level, and there it rereads Gears at once.
				if (Upgrades.instance)
				{
					Upgrades.instance.LoadUpgradesFromFile();
				}
				return null;
			case "character":
				PlayerPrefs.SetString("Character", words[1]);
				return null;
			case "menu":
			case "play":
				Application.LoadLevel(words[0] == "menu" ? 0 : 1);
				Engine.Frame();
				return null;
		}
		// Any other first word gets this usage text.
		return "commands: frames N, steer X, jump, nitro, pause, continue, ad finished|skipped|failed, slider music|master|steering V, gears N, character NAME, menu, play, quit";
	}

	// Whether a shown panel of the lives dialog holds the named button.
	private static bool Shows(LivesOnDeath lives, string button)
	{
		if (lives == null)
		{
			return false;
		}
		// Checks each direct child's own active flag; the Timer child has no buttons, so it never
		// matches.
		foreach (Transform panel in lives.transform)
		{
			if (panel.gameObject.activeSelf && panel.FindChild(button) != null)
			{
				return true;
			}
		}
		return false;
	}

	public static string Status()
	{
		// With no live MusicPlayer.instance, the stored value is shown, with the same 0.5 default
		// that MusicPlayer.Awake uses.
		var music = MusicPlayer.instance ? MusicPlayer.instance.volume : PlayerPrefs.GetFloat("MusicVolume", 0.5f);
		var status = "level=" + Application.loadedLevelName + " cars=" + CarBucket.instance.allCars.Count
			+ " police=" + CarBucket.instance.allCars.FindAll(c => c.tag == "CarPolice").Count
			+ " master=" + AudioListener.volume.ToString("0.00") + " music=" + music.ToString("0.00")
			+ " steering=" + PlayerPrefs.GetFloat("SteeringPower", 10f) + " gears=" + PlayerPrefs.GetInt("Gears", 0);
		// The remaining fields exist only in the Game level.
		if (Application.loadedLevel != 1)
		{
			return status;
		}
		var player = Character.instance;
		var car = player.currentCarMovement;
		var generator = UnityEngine.Object.FindObjectOfType<Generator>();
		var roads = 0;
		// The generator's direct children are counted as loaded roads.
		foreach (Transform road in generator.transform)
		{
			roads++;
		}
		status += " distance=" + ScoreSystem.GetDistanceScore() + " biome=" + generator.currentBiome + " roads=" + roads;
		if (car)
		{
			status += " car=" + car.name + " mesh=" + car.carMesh.name + " speed=" + car.velocity.ToString("0.0") + " x=" + car.transform.position.x.ToString("0.0")
				+ " steeringPower=" + car.steeringPower + " inCar=" + (car.GetComponent<CarInput>() != null);
		}
		status += " dead=" + player.isDead + " fov=" + Camera.main.fieldOfView.ToString("0.0") + " pause=" + NewPauseManager.instance.pause;
		var lives = UnityEngine.Object.FindObjectOfType<LivesOnDeath>();
		if (lives != null)
		{
			foreach (Transform panel in lives.transform)
			{
				// Only active panels with a Text child are listed, which covers the four panels
				// and never the Timer.
				var text = panel.FindChild("Text");
				if (panel.gameObject.activeSelf && text != null)
				{
					status += " panel=" + panel.name + " \"" + text.GetComponent<UnityEngine.UI.Text>().text + "\"";
					var watch = panel.FindChild("Watch");
					if (watch != null)
					{
						status += " button=\"" + watch.GetComponentInChildren<UnityEngine.UI.Text>().text + "\"";
					}
				}
			}
		}
		var scoreMenu = UnityEngine.Object.FindObjectOfType<Canvas>().transform.FindChild("ScoreMenu");
		return status + " scoreMenu=" + scoreMenu.gameObject.activeSelf;
	}
}
