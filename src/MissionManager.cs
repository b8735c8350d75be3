using UnityEngine;

/// <summary>
/// Scene singleton on the object tagged MissionManage: the current objective's localization term,
/// and whether the next mission click goes back to the map menu.
/// </summary>
public class MissionManager : MonoBehaviour {
    public static MissionManager instance;

    public string currentJob;
    public bool nextToMapMenu;

    public void Awake() {
        instance = this;
    }
}
