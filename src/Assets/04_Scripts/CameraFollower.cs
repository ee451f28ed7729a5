using UnityEngine;

// Keeps the camera at its offset from the target.
public class CameraFollower : MonoBehaviour
{
	[SerializeField]
	private Transform target;

	[SerializeField]
	private Vector3 offset = new Vector3(0f, 6f, -10f);

	public void SwitchTarget(Transform newTarget)
	{
		target = newTarget;
	}

	private void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position + offset;
		}
	}
}
