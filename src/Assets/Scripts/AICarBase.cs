using UnityEngine;
using System.Collections.Generic;

// Keeps an AI car in its lane, and drops it once far behind the camera.
public class AICarBase : MonoBehaviour {

    [HideInInspector] public bool cull = true;

    private List<float> lanes;
    private int currentLane;
    private float cullDistance = 50;

    public void SetLanes(List<float> lanes, int currentLane) {
        this.lanes = lanes;
        this.currentLane = currentLane;
    }

    protected virtual float TargetX() {
        return lanes[currentLane];
    }

    private void Update() {
        // Steering input turns the car to its own right, so a car facing back steers the other way.
        var facing = transform.forward.z < 0 ? -1f : 1f;
        GetComponent<CarMovement>().inputX = Mathf.Clamp((TargetX() - transform.position.x) * 0.5f, -1f, 1f) * facing;

        if (cull && transform.position.z < Camera.main.transform.position.z - cullDistance) {
            Destroy(gameObject);
        }
    }
}
