using UnityEngine;
using System.Collections;

// Runs coroutines on an object of its own, so they outlive the object that started them.
public class Coroutiner : MonoBehaviour {

    private static Coroutiner runner;

    public new static Coroutine StartCoroutine(IEnumerator routine) {
        if (runner == null) {
            runner = new GameObject("Coroutiner").AddComponent<Coroutiner>();
        }
        return ((MonoBehaviour)runner).StartCoroutine(routine);
    }
}
