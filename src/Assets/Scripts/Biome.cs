public enum BiomeType {
    COUNTRY, CITY, SUBURBS, DESERT, GRASSLAND, GRASS2DESERT, DESERT2GRASS, SEA, SEA2CITY, CITY2SEA, PORT, CITY2PORT, PORT2SEA, DESERT2WAR, WAR, WAR2DESERT
}

// ToString() gives the class name, which the Generator matches to the road's BiomeType.
public class Biome {
    public string[] allowedBiomes;
    public bool canSpawnCitizens;
    public int minBiomeSize;
    public int maxBiomeSize;
}
