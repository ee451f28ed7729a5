/*
 * Adds the forward travel of ResetObjectPositions.car into a static distance that outlives the
 * level. Awake clears it unless ResetContainer.hasReset marks a continue.
 */
using UnityEngine;

public class ScoreSystem : MonoBehaviour {

    public static float distance;

    private Transform lastCar;
    private float lastZ;

    private void Awake() {
        if (!ResetContainer.hasReset) {
            distance = 0;
        }
    }

    public static void AddDistanceScore(int amount) {
        distance += amount;
    }

    public static int GetDistanceScore() {
        return (int)distance;
    }

    // Counts how far the player's car drives forward.
    private void Update() {
        var car = ResetObjectPositions.car;
        if (car == null) {
            return;
        }
        // Counts only when the same car was seen last frame. For example, z 10 then 12.5 adds 2.5,
        // while backward moves or a car switch add nothing.
        if (car == lastCar && car.position.z > lastZ) {
            distance += car.position.z - lastZ;
        }
        lastCar = car;
        lastZ = car.position.z;
    }
}
