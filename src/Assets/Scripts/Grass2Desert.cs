public class Grass2Desert : Biome {
    public Grass2Desert() {
        allowedBiomes = new string[]{"Desert"};
        canSpawnCitizens = false;
        minBiomeSize = 1;
        maxBiomeSize = 2;
    }
}
