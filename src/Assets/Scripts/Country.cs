/// <summary>
/// Biome data: no citizens, 1 to 4 chunks, then Grassland, Suburbs or Grass2Desert.
/// </summary>
class Country : Biome {
    public Country() {
        allowedBiomes = new string[] { "Grassland", "Suburbs", "Grass2Desert" };
        canSpawnCitizens = false;
        minBiomeSize = 1;
        maxBiomeSize = 4;
    }
}
