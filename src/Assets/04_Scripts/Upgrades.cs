/*
 * Keeps gears and the jump distance upgrade level in PlayerPrefs, loading both on Awake and
 * writing both in SaveUpgrades. GetUpgradeValue maps the level to a value through
 * jumpdistanceLevels.
 */
using UnityEngine;

public enum UpgradeType
{
	Jumpdistance
}

public class Upgrades : MonoBehaviour
{
	public static Upgrades instance;

	[HideInInspector]
	public int gears;

	// The value of each level of the jump distance upgrade.
	[SerializeField]
	private float[] jumpdistanceLevels = { 15f, 18f, 21f };

	private int jumpdistanceLevel;

	private void Awake()
	{
		instance = this;
		LoadUpgradesFromFile();
	}

	public float GetUpgradeValue(UpgradeType type)
	{
		// A stored level of 1 gives 18, and a stored level outside 0 to 2 makes the index throw.
		return jumpdistanceLevels[jumpdistanceLevel];
	}

	public void LoadUpgradesFromFile()
	{
		gears = PlayerPrefs.GetInt("Gears", 0);
		jumpdistanceLevel = PlayerPrefs.GetInt(UpgradeType.Jumpdistance.ToString(), 0);
	}

	public void SaveUpgrades()
	{
		PlayerPrefs.SetInt("Gears", gears);
		PlayerPrefs.SetInt(UpgradeType.Jumpdistance.ToString(), jumpdistanceLevel);
	}
}
