using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

    [SerializeField] private float time = 10;

    private void Start() {
        Destroy(gameObject, time);
    }
}
