using UnityEngine;

/// <summary>
/// Scene singleton holding the car prefabs, by car number.
/// </summary>
public class StaticData : MonoBehaviour {
    public static StaticData instance;

    public GameObject[] characterPrefab;

    public void Awake() {
        instance = this;
    }

    public GameObject getCharacterPrefab(int character) {
        return characterPrefab[character];
    }
}
