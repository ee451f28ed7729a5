/// <summary>
/// Transition biome with no citizens; zero sizes make the next selection move to Sea.
/// </summary>
public class City2Sea : Biome {
    public City2Sea() {
        allowedBiomes = new string[] { "Sea" };
        canSpawnCitizens = false;
        minBiomeSize = 0;
        maxBiomeSize = 0;
    }
}
