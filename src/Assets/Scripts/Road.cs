/*
 * A single road chunk. In Awake it creates a Biome object matching its BiomeType and takes its
 * length from the BoxCollider's z size; Generator uses both to chain and choose chunks. Every
 * frame it flags itself isInvisible once it is far enough behind the camera, and Generator then
 * destroys it. The start and end lane and verge fields must match between consecutive chunks for
 * Generator to connect them.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Road : MonoBehaviour {


    [HideInInspector]
    public int id;
    /// <summary>
    /// Weight used by Generator.Populate; 50 means fifty entries in the pick list.
    /// </summary>
    public int spawnChance = 50;
    [HideInInspector]
    public bool isInvisible;
    public bool hasObstacles;

    /// <summary>
    /// Bounds for Generator's forced and optional repeats of this prefab; min 0 disables repeats.
    /// </summary>
    public int minDuplicateAmount, maxDuplicateAmount;

    public Biome biome;

    public BiomeType type = BiomeType.COUNTRY;

    private float despawnMargin = 100;

    public int startLeftLanes;
    public int endLeftLanes;
    public bool startHasVerge;
    public bool endHasVerge;
    public int startRightLanes;
    public int endRightLanes;

    [HideInInspector]
    public float length;

    private void Awake() {
        // Each chunk gets its own new Biome instance, so changes made in OnBecameVisible touch
        // only this chunk. A type with no case leaves biome null.
        switch (type) {
            case BiomeType.CITY:
                biome = new City();
                break;
            case BiomeType.COUNTRY:
                biome = new Country();
                break;
            case BiomeType.SUBURBS:
                biome = new Suburbs();
                break;
            case BiomeType.DESERT:
                biome = new Desert();
                break;
            case BiomeType.GRASSLAND:
                biome = new Grassland();
                break;
            case BiomeType.GRASS2DESERT:
                biome = new Grass2Desert();
                break;
            case BiomeType.DESERT2GRASS:
                biome = new Desert2Grass();
                break;
            case BiomeType.SEA:
                biome = new Sea();
                break;
            case BiomeType.SEA2CITY:
                biome = new Sea2City();
                break;
            case BiomeType.CITY2SEA:
                biome = new City2Sea();
                break;
            case BiomeType.PORT:
                biome = new Port();
                break;
            case BiomeType.CITY2PORT:
                biome = new City2Port();
                break;
            case BiomeType.PORT2SEA:
                biome = new Port2Sea();
                break;
            case BiomeType.DESERT2WAR:
                biome = new Desert2War();
                break;
            case BiomeType.WAR:
                biome = new War();
                break;
            case BiomeType.WAR2DESERT:
                biome = new War2Desert();
                break;
        }
        // Bounds are in world space, so the object's scale changes the measured length.
        length = GetComponent<BoxCollider>().bounds.size.z;
    }

    private void Update() {
        // Example: with length 40, margin 100 and the chunk at z 0, the flag is set once the
        // camera's z passes 140.
        if (Camera.main.transform.position.z - length > transform.position.z + despawnMargin) {
            isInvisible = true;
        }
    }

    private void OnBecameVisible() {
        // Once the chunk is rendered by any camera, citizen spawning is switched off for its
        // biome.
        biome.canSpawnCitizens = false;
    }
}
