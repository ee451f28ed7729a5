/// <summary>
/// Transition: one chunk, then Desert2Grass.
/// </summary>
public class War2Desert : Biome {
    public War2Desert() {
        allowedBiomes = new string[] { "Desert2Grass" };
        canSpawnCitizens = false;
        minBiomeSize = 0;
        maxBiomeSize = 0;
    }
}
