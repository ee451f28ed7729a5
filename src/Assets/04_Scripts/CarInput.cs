/*
 * On each frame, copies the Horizontal axis into the same object's CarMovement.inputX.
 */
using UnityEngine;

public class CarInput : MonoBehaviour
{
	private void Update()
	{
		GetComponent<CarMovement>().inputX = Input.GetAxis("Horizontal");
	}
}
