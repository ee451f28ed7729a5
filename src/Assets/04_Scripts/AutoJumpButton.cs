/*
 * On Awake, it puts its own object's Button into the static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoJumpButton : MonoBehaviour
{
	public static Button button;
	public static bool blinking;
	public static bool onCooldown;

	private void Awake()
	{
		button = GetComponent<Button>();
	}
}
