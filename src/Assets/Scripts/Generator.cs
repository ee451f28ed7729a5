/*
 * Keeps a rolling strip of road chunks under this object. It instantiates a start chunk, then each
 * frame either adds one chunk end to end until keepLoaded exist, or destroys chunks that Road has
 * flagged isInvisible. A new chunk either repeats the previous prefab during a duplicate run, or
 * is chosen by biome. StartRoadSelection decides whether to stay in the current biome or jump to
 * one of its allowedBiomes, GetCandidates filters prefabs by biome type and matching lane layout,
 * and SelectRoad picks one weighted by spawnChance and biased by an obstacle roll. The far end of
 * the newest chunk is kept in the static chunkEndZ, which getEndOfChunk exposes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Generator : MonoBehaviour {

    [SerializeField]
    private List<Road> startPrefabs;

    private Road startPrefab;

    [SerializeField] private List<Road> roadPrefabs;

    [SerializeField] private int keepLoaded;
    [HideInInspector] public int currentBiomeSize;

    public Biome currentBiome;
    private Road previousSpawned;
    private List<Road> roads;

    private float previousPosition;
    private float previousLength;

    private int duplicateCounter;

    private static float chunkEndZ = 0;

    public static bool isDisabled;

    private CitizenController citizenController;

    private float obstacleSpawnChance;

    private bool spawnObstacle;

    private void Start() {
        for (int i = 0; i < roadPrefabs.Count; i++) {
            // Ids equal list indices, so roadPrefabs[id] later returns the same prefab, both for
            // duplicate runs and for a restart after a reset.
            roadPrefabs[i].id = i;
        }

        if (!ResetContainer.hasReset) {
            startPrefab = startPrefabs[Random.Range(0, startPrefabs.Count)];
        } else {
            // After a reset, the strip restarts from the prefab whose index was stored in
            // ResetContainer.roadID.
            startPrefab = roadPrefabs[ResetContainer.roadID];
        }
        previousSpawned = Instantiate(startPrefab.gameObject).GetComponent<Road>();
        previousSpawned.transform.parent = transform;

        // These two fields give the next chunk's local z: previousPosition + previousLength.
        previousPosition = previousSpawned.transform.localPosition.z;
        previousLength = previousSpawned.length;

        roads = new List<Road>();

        roads.Add(previousSpawned);
        currentBiome = previousSpawned.biome;

        citizenController = GetComponent<CitizenController>();

        CalculateObstacleSpawnChance(ScoreSystem.distance);
    }

    private void CalculateObstacleSpawnChance(float distance) {
        // Worked example: a distance of 30000 becomes 30, then 15, so there is a 15% roll per
        // chunk; the clamp reaches 50 at a distance of 100000.
        distance /= 1000;
        obstacleSpawnChance = Mathf.Clamp(distance / 2, 0, 50);
    }

    #region Getters

    public static float getEndOfChunk() {
        return chunkEndZ;
    }

    #endregion

    #region Updates

    private void Update() {
        // Only one chunk is generated per frame, and cleanup of passed chunks waits until the
        // strip is full.
        if (roads.Count < keepLoaded) {
            Generate();
            return;
        }
        for (int i = 0; i < roads.Count; i++) {
            if (roads[i].isInvisible) {
                Destroy(roads[i].gameObject);
                roads.RemoveAt(i);
            }
        }
    }

    #endregion

    #region Generator

    private void Generate() {
        Road select = null;
        // Duplicate rule for prefabs with minDuplicateAmount > 0: repeats are forced while the
        // counter is below min, then there is a coin flip until it reaches max. With min 2 and max
        // 4, counts 0 and 1 repeat, counts 2 and 3 flip, and count 4 selects a new road.
        if (previousSpawned.minDuplicateAmount > 0 &&
            duplicateCounter < previousSpawned.maxDuplicateAmount &&
            (duplicateCounter >= previousSpawned.minDuplicateAmount && Random.value <= 0.5f ||
             duplicateCounter < previousSpawned.minDuplicateAmount)) {
            duplicateCounter++;
            select = roadPrefabs[previousSpawned.id];
        } else {
            select = StartRoadSelection();
            // A fresh selection starts the run counter again.
            duplicateCounter = 0;
        }

        // The new chunk sits flush against the previous chunk's far end, in the generator's local
        // space.
        var spawnPos = new Vector3(0, 0, previousPosition + previousLength);
        var spawned = Instantiate(select.gameObject).GetComponent<Road>();
        spawned.transform.parent = transform;
        spawned.transform.localPosition = spawnPos;

        roads.Add(spawned);
        currentBiome = spawned.biome;
        previousSpawned = spawned;
        previousPosition = previousSpawned.transform.localPosition.z;
        previousLength = previousSpawned.length;
        // Adding the generator's own z turns the local end into a world z.
        chunkEndZ = previousPosition + previousLength + transform.position.z;
        citizenController.FindWaypoints();

        CalculateObstacleSpawnChance(ScoreSystem.distance);
        // This roll is read by SelectRoad for the following chunk, not the one just spawned.
        spawnObstacle = Random.value * 100 <= obstacleSpawnChance;
    }

    private Road StartRoadSelection() {
        // currentBiomeSize counts selections made in the current biome. Reaching max ends the
        // biome; with max 0 this happens on the first selection after entering it.
        if (currentBiomeSize == currentBiome.maxBiomeSize) {
            currentBiomeSize = 0;
            var index = Random.Range(0, previousSpawned.biome.allowedBiomes.Length);
            return GetCandidates(previousSpawned.biome.allowedBiomes[index]);
        }
        // Up to and including minBiomeSize, the current biome is always kept.
        if (currentBiomeSize <= currentBiome.minBiomeSize) {
            currentBiomeSize++;
            return GetCandidates(currentBiome.ToString());
        }
        // Past the minimum there is a 60% chance per chunk to stay; the max check above caps the
        // run.
        if (currentBiomeSize > currentBiome.minBiomeSize) {
            if (Random.value <= 0.6f) {
                currentBiomeSize++;
                return GetCandidates(currentBiome.ToString());
            }
            currentBiomeSize = 0;
            var index2 = Random.Range(0, previousSpawned.biome.allowedBiomes.Length);
            return GetCandidates(previousSpawned.biome.allowedBiomes[index2]);
        }
        return null;
    }

    private Road GetCandidates(string biome) {
        List<Road> candidates = new List<Road>();
        for (int i = 0; i < roadPrefabs.Count; i++) {
            // The biome name, uppercased, must equal the BiomeType enum name (e.g. "City2Sea"
            // becomes "CITY2SEA"). Excluding the previous id stops the same prefab from appearing
            // twice in a row outside duplicate runs.
            if (roadPrefabs[i].type.ToString() == biome.ToUpper() &&
                IsConnectable(previousSpawned, roadPrefabs[i]) && roadPrefabs[i].id != previousSpawned.id)
                candidates.Add(roadPrefabs[i]);
        }
        if (candidates.Count > 0) {
            return SelectRoad(candidates);
        }
        Debug.LogWarning("No suitable candidates found for spawning for " + previousSpawned.name + ". Be sure to have multiple roads with the same amount of lanes.");
        // With no candidates, the previous chunk itself is returned, so Generate clones the
        // existing instance.
        return previousSpawned;
    }

    private bool IsConnectable(Road oldRoad, Road newRoad) {
        // All three end properties of the old road must equal the start properties of the new one.
        if (oldRoad.endLeftLanes == newRoad.startLeftLanes &&
            oldRoad.endHasVerge == newRoad.startHasVerge &&
            oldRoad.endRightLanes == newRoad.startRightLanes) {
            return true;
        }
        return false;
    }

    private Road SelectRoad(List<Road> candidates) {
        // Weighting: each candidate appears spawnChance times, so weights of 50 and 25 give 2:1
        // odds.
        var pop = Populate(candidates);
        if (spawnObstacle) {
            // When the obstacle roll succeeded, the first obstacle chunk in list order is
            // returned, with no random pick.
            foreach (Road candidate in pop) {
                if (candidate.hasObstacles) {
                    return candidate;
                }
            }
        }
        var index = Random.Range(0, pop.Count);

        // Otherwise the pick is rerolled until it lands on a chunk without obstacles.
        while (pop[index].hasObstacles) {
            index = Random.Range(0, pop.Count);
        }
        return pop[index];
    }

    private List<Road> Populate(List<Road> source) {
        List<Road> returnList = new List<Road>();
        for (int i = 0; i < source.Count; i++) {
            // A spawnChance of zero or less adds no entries, so that prefab is never picked here.
            for (int j = 0; j < source[i].spawnChance; j++) {
                returnList.Add(source[i]);
            }
        }
        return returnList;
    }

    #endregion
}
