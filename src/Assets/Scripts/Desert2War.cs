/// <summary>
/// Transition biome with no citizens; zero sizes make the next selection move to War.
/// </summary>
public class Desert2War : Biome {
    public Desert2War() {
        allowedBiomes = new string[] { "War" };
        canSpawnCitizens = false;
        minBiomeSize = 0;
        maxBiomeSize = 0;
    }
}
