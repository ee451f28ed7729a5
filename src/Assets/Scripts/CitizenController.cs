using UnityEngine;
using System.Collections.Generic;

public class CitizenController : MonoBehaviour {

    public List<Transform> waypoints = new List<Transform>();

    // Collects the waypoints of the roads now loaded.
    public void FindWaypoints() {
        waypoints.Clear();
        foreach (GameObject waypoint in GameObject.FindGameObjectsWithTag("Waypoint")) {
            waypoints.Add(waypoint.transform);
        }
    }
}
