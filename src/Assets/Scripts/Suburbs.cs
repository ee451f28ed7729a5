/// <summary>
/// Citizens allowed. Leads into City or the sea transition.
/// </summary>
public class Suburbs : Biome {
    public Suburbs() {
        allowedBiomes = new[] { "City", "City2Sea" };
        canSpawnCitizens = true;
        minBiomeSize = 2;
        maxBiomeSize = 5;
    }
}
