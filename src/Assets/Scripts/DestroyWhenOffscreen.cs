/*
 * Destroys this object once it trails the main camera by over 50 units along z.
 */
using UnityEngine;

public class DestroyWhenOffscreen : MonoBehaviour {
    void Update() {
        // Runs every frame and needs a camera tagged MainCamera, since Camera.main is otherwise
        // null.
        if (transform.position.z < Camera.main.transform.position.z - 50)
            Destroy(gameObject);
    }
}
