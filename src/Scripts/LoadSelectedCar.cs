/*
 * Spawns the player's car model as a sibling of this object: the prefab whose name matches
 * ResetContainer.car after a reset, otherwise defaultCar. The model is placed at local zero,
 * mirrored on z by a scale of -1, and handed to the parent's CarMovement together with its "NOS"
 * child.
 */
using UnityEngine;

public class LoadSelectedCar : MonoBehaviour {

	[SerializeField]
	private GameObject[] cars;

	[SerializeField]
	public GameObject defaultCar;

	[HideInInspector]
	public Transform carMesh;

	public void LoadCar () {
		GameObject newCar = null;
		foreach (GameObject car in cars) {
			if (car.name == ResetContainer.car && ResetContainer.hasReset) {
				newCar = Instantiate(car);
				newCar.transform.parent = transform.parent;
				newCar.transform.localPosition = Vector3.zero;
				newCar.transform.localScale = new Vector3(1,1,-1);
				carMesh = newCar.transform;
			}
		}
		if(!newCar) {
			newCar = Instantiate (defaultCar);
			newCar.transform.parent = transform.parent;
			newCar.transform.localPosition = Vector3.zero;
			newCar.transform.localScale = new Vector3(1,1,-1);
			carMesh = newCar.transform;
		}
		transform.parent.GetComponent<CarMovement>().carMesh = carMesh;
		transform.parent.GetComponent<CarMovement>().nos = carMesh.FindChild("NOS").gameObject;
	}
}
