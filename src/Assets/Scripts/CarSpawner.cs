using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawns AI cars from this point. A one-shot spawner, as at a crossroad, makes a single attempt
/// and then destroys itself. A continuous spawner tries again after a random delay of 0 to 2
/// seconds.
/// </summary>
public class CarSpawner : MonoBehaviour {

    private bool canSpawn = true;
    private bool recentlySpawned;
    private float spawnTimer;
    [SerializeField] private bool spawnContinuously;

    private float randomValue;
    [SerializeField] public List<float> lanes;
    [SerializeField] private int currentLane;
    [SerializeField] private GameObject[] carsToSpawn;
    private bool isVisible;

    [SerializeField] private bool isMainMenu;

    private GameObject lastSpawned;

    private static float carSpawnMultiplier = 1;

    private void Start() {
        // First delay for continuous mode, in [0, 2) seconds.
        randomValue = Random.value * 2;
        // With fewer than two lanes set, the spawner uses a single lane at its own x.
        if (lanes.Count < 2) {
            lanes = new List<float>();
            lanes.Add(transform.position.x);
        }
        if (!isMainMenu) {
            // Early in a run the timer starts at 5, already past the 0.8 threshold, so one-shot
            // spawners fire on their first Update.
            if (ScoreSystem.GetDistanceScore() < 5) {
                spawnTimer = 5;
            }
        }
    }

    private static float policeCarTime;
    /// <summary>
    /// Static, so one shared multiplier throttles every spawner at once.
    /// </summary>
    private static IEnumerator DecreaseMultiplier(float value) {
        yield return new WaitForSeconds(1); // decrease car multiplier alittle bit after 1 second so there is time for it to be activated.
        carSpawnMultiplier -= value;
    }
    #region Updates

    private void Update() {
        if(PrefabPool.cars == null) { //No use in starting a spawnTimer if this pool don't exists yet (no cars spawned!)
            return;
        }
        if (!spawnContinuously) {
            spawnTimer += Time.deltaTime;
            if (spawnTimer >= .8f && canSpawn) { // crossroads need some car generator luck to happen, but check if it really can spawn a car right there.
                // This gives a chance of 1 in carSpawnMultiplier, e.g. a multiplier of 1.2 gives
                // about 83%.
                canSpawn = Random.Range(0, carSpawnMultiplier) < 1; // decrease generator spawn chance for car
                if (canSpawn) { // oh yes, car was spawned! increase multiplier so it will be harder to spawn cars now in corssroad
                    // Each success adds 0.1 for one second, so crossroads firing close together
                    // rarely all spawn.
                    carSpawnMultiplier += 0.1f;
                    Coroutiner.StartCoroutine(DecreaseMultiplier(0.1f)); // decrease multiplier alittle bit after 1 second so there is time for it to be activated.
                }
                // SpawnCar still checks canSpawn, so a failed roll means no car. Either way the
                // spawner is destroyed after this one attempt.
                SpawnCar();
                Destroy(gameObject);
            }
        }
        else {
            spawnTimer += Time.deltaTime;
            // The delay is re-rolled after every attempt, whether or not a car appeared.
            if (spawnTimer > randomValue) {
                SpawnCar();

                spawnTimer = 0;
                randomValue = Random.value * 2;
            }
        }
    }

    /// <summary>
    /// Counts as visible when the point lies closer in z than the fog end distance ahead of the
    /// main camera.
    /// </summary>
    private bool CheckVisible(Vector3 pos) {
        return pos.z < Camera.main.transform.position.z + RenderSettings.fogEndDistance;
    }
    #endregion

    private void SpawnCar() {
        // Blocked while a car is inside the trigger, or until the last car has moved 2 units away.
        if (!canSpawn || recentlySpawned) return;

        if (!isMainMenu) {
            // Past the opening distance, or after a continue, cars are not spawned where the
            // player can already see them.
            if (ScoreSystem.GetDistanceScore() > 5 || ResetContainer.continueCount > 0) {
                if (CheckVisible(transform.position)) {
                    return;
                }
            }
        }
        // Get position for car to spawn
        Vector3 position = transform.position;
        // Jitter of ±1.6 in x. The int overload below gives z offsets of -2 to 1.
        position.x += Random.Range(-1.6f, 1.6f);
        position.z += Random.Range(-2, 2);

        GameObject o;

        // Get rotation for car to spawn
        Quaternion rotation = Quaternion.identity;
        // Spawners on the negative-x side face the other way (180° about y).
        if (transform.position.x < 0) rotation = Quaternion.Euler(0, 180, 0);

        // The threshold is shared by all spawners. After each police car it is re-rolled as an int
        // from 4 to 11.
        bool shouldSpawnPolice = PrefabPool.policeCarTimer > policeCarTime;
        if (shouldSpawnPolice && Application.loadedLevelName != "MainMenu") {
            o = Instantiate(PrefabPool.police[Random.Range(0, PrefabPool.police.Length)], position, rotation);
            PrefabPool.policeCarTimer = 0;
            policeCarTime = Random.Range(4, 12);
        } else {
            // A per-spawner list overrides the shared car pool.
            if (carsToSpawn != null && carsToSpawn.Length > 0) {
                o = Instantiate(carsToSpawn[Random.Range(0, carsToSpawn.Length)], position, rotation);
            } else {
                o = Instantiate(PrefabPool.cars[Random.Range(0, PrefabPool.cars.Length)], position, rotation);
            }
        }
        // Only one-shot cars are parented to ResetObjectPositions; continuous ones stay at the
        // root.
        if (!spawnContinuously) {
            o.transform.parent = ResetObjectPositions.instance.transform;
        }
        o.GetComponent<AICarBase>().SetLanes(lanes, currentLane);

        // A menu car drops no coins, is never culled, removes itself later, and stops this spawner
        // until a car leaves the trigger.
        if (isMainMenu) {
            Destroy(o.GetComponent<CoinSpawner>());
            o.AddComponent<DestroyAfterTime>();
            o.GetComponent<AICarBase>().cull = false;
            canSpawn = false;
        }
        lastSpawned = o;
        recentlySpawned = true;
        // Polled every second; see CheckIfCarIsGone.
        Invoke("CheckIfCarIsGone", 1);
    }

    private void SpawnPowerup() {
        GameObject powerupToSpawn = PrefabPool.powerups[Random.Range(0, PrefabPool.powerups.Length)];
        GameObject o = Instantiate(powerupToSpawn, transform.position, Quaternion.identity);
        o.transform.parent = ResetObjectPositions.instance.transform;
    }

    #region Trigger Functions
    /// <summary>
    /// The tag list must match OnTriggerExit, or canSpawn can stay false.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Car" || other.tag == "CarPolice" || other.tag == "CowCatcher") {
            canSpawn = false;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.tag == "Car" || other.tag == "CarPolice" || other.tag == "CowCatcher") {
            canSpawn = true;
        }
    }
    #endregion

    private void CheckIfCarIsGone() {
        if ((lastSpawned != null) && Vector3.Distance(lastSpawned.transform.position, transform.position) < 2) {
            Invoke("CheckIfCarIsGone", 1);
        }
        else {
            recentlySpawned = false;
        }
    }
}
