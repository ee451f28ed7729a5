using UnityEngine;

public class NewPauseManager : MonoBehaviour
{
	public static NewPauseManager instance;

	public bool pause;
	private bool canPause;

	private void Awake()
	{
		instance = this;
	}

	// The game's time goes on when the level is left.
	private void OnDestroy()
	{
		Time.timeScale = 1f;
	}

	public void EnablePause()
	{
		canPause = true;
	}

	public void DisablePause()
	{
		canPause = false;
	}

	// The pause button.
	public void TogglePause()
	{
		if (!canPause)
		{
			return;
		}
		pause = !pause;
		Time.timeScale = pause ? 0f : 1f;
	}
}
