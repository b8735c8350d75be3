using UnityEngine;

/// <summary>
/// On the player car: its speed, the distance it has covered and the collisions it may take; other
/// scripts reach it through instance.
/// </summary>
public class PlayerController : MonoBehaviour {
    public static PlayerController instance;

    public int maxCollisions;
    public float speed;
    public float totalMoveDistance;

    public void Awake() {
        instance = this;
    }

    public float totalSpeed() {
        return speed;
    }

    /// <summary>
    /// The same car stands in the menu, which has no GameManager; it moves only while a run is
    /// active and not paused.
    /// </summary>
    public void Update() {
        GameManager gameManager = GameManager.instance;
        if (gameManager != null && gameManager.gameActive && !gameManager.gamePaused) {
            totalMoveDistance += totalSpeed() * Time.deltaTime;
        }
    }

    public float getDistanceTraveled() {
        return totalMoveDistance;
    }
}
