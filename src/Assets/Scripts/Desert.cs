/// <summary>
/// Biome data: no citizens, 1 to 2 chunks, then Desert2War or Desert2Grass.
/// </summary>
public class Desert : Biome {
    public Desert() {
        allowedBiomes = new string[] { "Desert2War", "Desert2Grass" };
        canSpawnCitizens = false;
        minBiomeSize = 1;
        maxBiomeSize = 2;
    }
}
