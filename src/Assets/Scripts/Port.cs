public class Port : Biome {
    public Port() {
        allowedBiomes = new[] { "Port2Sea" };
        canSpawnCitizens = false;
        minBiomeSize = 2;
        maxBiomeSize = 5;
    }
}
