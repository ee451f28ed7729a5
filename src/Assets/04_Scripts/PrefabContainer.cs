/*
 * Holds a prefab list; Levels gives each AI car the ragdoll.
 */
using UnityEngine;

public class PrefabContainer : MonoBehaviour
{
	public GameObject[] prefabs;
}
