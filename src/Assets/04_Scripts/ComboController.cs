/*
 * Jump adds one to combo, and ResetCombo sets it back to zero.
 */
using UnityEngine;

public class ComboController : MonoBehaviour
{
	public float slomoTime = 0.5f;

	[HideInInspector]
	public int combo;

	public void Jump(GameObject target)
	{
		combo++;
	}

	public void ResetCombo()
	{
		combo = 0;
	}
}
