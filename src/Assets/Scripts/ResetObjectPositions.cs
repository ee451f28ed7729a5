using UnityEngine;

// Holds the spawned objects, and knows the player's car.
public class ResetObjectPositions : MonoBehaviour {

    public static ResetObjectPositions instance;
    public static Transform car;

    private void Awake() {
        instance = this;
    }
}
