/// <summary>
/// Transition: one chunk, then one of four land biomes.
/// </summary>
public class Sea2City : Biome {
    public Sea2City() {
        allowedBiomes = new[] { "City", "Suburbs", "Grassland", "Country" };
        canSpawnCitizens = false;
        minBiomeSize = 0;
        maxBiomeSize = 0;
    }
}
