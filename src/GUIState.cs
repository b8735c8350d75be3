/// <summary>
/// What GUIManager.showGUI is asked to show.
/// </summary>
public enum GUIState {
    InGame,
    EndGame,
    Pause,
    Win,
    Combo,
    VoieOppo,
    maxVit
}
