using UnityEngine;

// What a continue carries into the reloaded level.
public static class ResetContainer {
    public static bool hasReset;
    public static float power;
    public static int continueCount;
    public static GameObject currentRoad;
    public static int roadID;
    public static string car;
}
