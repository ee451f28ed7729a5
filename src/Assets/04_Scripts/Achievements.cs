/*
 * Resetting stores 0 under "Achievement" plus the enum name, for example AchievementLucky.
 */
using UnityEngine;

public enum AchievementType
{
	Lucky,
	PIMP,
	GearsOfCar
}

public class Achievements : MonoBehaviour
{
	public static Achievements instance;

	private void Awake()
	{
		instance = this;
	}

	public void ResetAchievement(AchievementType type)
	{
		PlayerPrefs.SetInt("Achievement" + type, 0);
	}
}
