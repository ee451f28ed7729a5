/*
 * Awake loads the character prefab named by the SecurePlayerPrefs key "Character" (default
 * "Hippie_Brown") from Resources/PlayableCharacters. It parents the prefab here at the configured
 * local position and, if applyRotation is set, applies a world rotation.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class LoadSelectedCharacter : MonoBehaviour {

    [SerializeField]
    private Vector3 position;
    
    [SerializeField]
    private bool applyRotation;
    [SerializeField]
    private Vector3 rotation;
    
    [SerializeField]
    private AnimationClip clip;
    
    [SerializeField]
    private GameObject[] carsToCharacters;

    [SerializeField] private string defaultCharacter = "Hippie_Brown";

	// Use this for initialization
	void Awake () {

        var characterName = SecurePlayerPrefs.GetString("Character", defaultCharacter);

        Object characterToLoad = Resources.Load("PlayableCharacters/" + characterName);
        GameObject newCharacter = (GameObject)Instantiate(characterToLoad);

        newCharacter.transform.parent = transform;
        newCharacter.transform.localPosition = position;

        // Only direct children move to layer 9; the root and deeper descendants keep their layers.
        foreach (Transform characterTransform in newCharacter.transform) {
            characterTransform.gameObject.layer = 9;
        }

        if (applyRotation) {
            newCharacter.transform.rotation = Quaternion.Euler(rotation);
        }
    }
}
