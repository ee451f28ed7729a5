/// <summary>
/// The longest biome besides City: min 10, max 15.
/// </summary>
public class War : Biome {
    public War() {
        allowedBiomes = new string[] { "War2Desert" };
        canSpawnCitizens = false;
        minBiomeSize = 10;
        maxBiomeSize = 15;
    }
}
