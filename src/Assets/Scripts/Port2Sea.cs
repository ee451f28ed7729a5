public class Port2Sea : Biome {
    public Port2Sea() {
        allowedBiomes = new string[] { "Sea" };
        canSpawnCitizens = false;
        minBiomeSize = 0;
        maxBiomeSize = 0;
    }
}
