/// <summary>
/// Biome data: citizens allowed, 5 to 15 chunks, then City2Sea, Suburbs or City2Port.
/// </summary>
public class City : Biome {
    public City() {
        allowedBiomes = new string[] { "City2Sea", "Suburbs", "City2Port" };
        canSpawnCitizens = true;
        minBiomeSize = 5;
        maxBiomeSize = 15;
    }
}
