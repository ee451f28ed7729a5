/// <summary>
/// Biome data: no citizens, 1 to 2 chunks, then Grassland.
/// </summary>
public class Desert2Grass : Biome {
    public Desert2Grass() {
        allowedBiomes = new string[] { "Grassland" };
        canSpawnCitizens = false;
        minBiomeSize = 1;
        maxBiomeSize = 2;
    }
}
