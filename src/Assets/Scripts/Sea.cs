/// <summary>
/// Sea runs until Sea2City.
/// </summary>
public class Sea : Biome {
    public Sea() {
        allowedBiomes = new[] { "Sea2City" };
        canSpawnCitizens = false;
        minBiomeSize = 2;
        maxBiomeSize = 5;
    }
}
