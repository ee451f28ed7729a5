public class Grassland : Biome {
    public Grassland() {
        allowedBiomes = new[] { "Country", "Grass2Desert", "Suburbs" };
        canSpawnCitizens = false;
        minBiomeSize = 1;
        maxBiomeSize = 2;
    }
}
