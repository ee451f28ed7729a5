/*
 * Awake copies the serialized prefab arrays into static fields that other code reads. Each frame
 * adds game time to the static policeCarTimer, which Awake never resets.
 */
using UnityEngine;

public class PrefabPool : MonoBehaviour {

    public static GameObject[] cars;
    public static GameObject[] police;
    public static GameObject[] powerups;
    public static float policeCarTimer;

    [SerializeField] private GameObject[] carPrefabs;
    [SerializeField] private GameObject[] policePrefabs;
    [SerializeField] private GameObject[] powerupPrefabs;

    private void Awake() {
        cars = carPrefabs;
        police = policePrefabs;
        powerups = powerupPrefabs;
    }

    private void Update() {
        policeCarTimer += Time.deltaTime;
    }
}
