/*
 * Per-character data; unlockDistance sets the starting distance score and speed.
 */
using UnityEngine;

public class CharacterInfo : MonoBehaviour
{

	public string displayName;
	public int unlockDistance;

}
