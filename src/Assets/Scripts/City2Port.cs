/// <summary>
/// Transition biome with no citizens; zero sizes make the next selection move to Port.
/// </summary>
public class City2Port : Biome {
    public City2Port() {
        allowedBiomes = new[] { "Port" };
        canSpawnCitizens = false;
        minBiomeSize = 0;
        maxBiomeSize = 0;
    }
}
