using UnityEngine;

/// <summary>
/// Scene singleton for the state of a run: the start countdown, play and pause; other scripts reach
/// it through instance.
/// </summary>
public class GameManager : MonoBehaviour {
    public static GameManager instance;

    public bool gameActive;
    public bool gamePaused;
    public bool start;
    public bool pass;
    public bool passMiss;

    public void Awake() {
        instance = this;
    }

    /// <summary>
    /// Clears the run's counters and begins the start countdown; it throws while DataManager is not
    /// there yet, and GUIManager retries it.
    /// </summary>
    public void startGame(bool restart) {
        DataManager.instance.reset();
        start = true;
    }

    /// <summary>
    /// Runs GUIManager's countdown; when it is over, the run is active and the countdown and the
    /// cardboard prompt are hidden.
    /// </summary>
    public void Update() {
        if (start && !gamePaused) {
            GUIManager.instance.countdoun -= Time.deltaTime;
            if (GUIManager.instance.countdoun <= 0) {
                start = false;
                gameActive = true;
                GUIManager.instance.desactivCount();
                GUIManager.instance.desactivPutYC();
            }
        }
    }

    public void pauseGame(bool pause) {
        gamePaused = pause;
        if (pause) {
            GUIManager.instance.showGUI(GUIState.Pause);
        } else {
            GUIManager.instance.pausePanel.SetActive(false);
        }
    }

    public void restartGame(bool startAgain) {
        pauseGame(false);
        DataManager.instance.reset();
        if (startAgain) {
            startGame(true);
        }
    }
}
