/*
 * Singleton holding per-run counters for score, collisions and bonuses, registered in Awake so
 * other scripts reach it through instance. Start resets the counters and caches StaticData. Update
 * polls until PlayerController.instance exists, then seeds collisionsConta from its maxCollisions
 * once. getScore reports the player's distance traveled as an int, or 0 before a player has been
 * found, rather than the accumulated score field.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {
    public static DataManager instance;

    public float scoreMult;
    private float score;

    public int totalBonus { get; set; }

    public int collisions;
    public int collisionsConta;
    private int levelCoins { get; set; }
    public int comboInc { get; set; }
    public int nbBonusGet { get; set; }
    public bool onCombo { get; set; }
    public float comboMulti { get; set; }
    public float bonusVoieOpo { get; set; }
    public float bonusMaxSpeed { get; set; }
    public float tmpBonusvoieOpo { get; set; }
    public int bonusContreSens { get; set; }
    public bool Ia_1_done;
    public bool Ia_2_done;
    public bool Ia_3_done;

    public float multMoneyEarned = 1;

    private StaticData staticData;
    private PlayerController playerController;
    private float distance;
    public float temps;
    private float tmp;

    public int moneyEarned;
    public int playerMoney;
    public int totalMoney;
    public string idLeaderboard;

    public void Awake() {
        instance = this;
    }

    public void Start() {
        EncryptedPlayerPrefs.keys = new string[5]{"PLACEHOLDER_KEY_1", "PLACEHOLDER_KEY_2", "PLACEHOLDER_KEY_3", "PLACEHOLDER_KEY_4", "PLACEHOLDER_KEY_5"};

        staticData = StaticData.instance;
        bonusMaxSpeed = 0;
        comboInc = 0;
        score = 0;
        levelCoins = 0;
        collisions = 0;
        totalBonus = 0;
        bonusVoieOpo = 0;
    }

    public void Update() {
        // Runs only until a controller is cached; after that collisionsConta is not reseeded, so
        // obstaclColliGui decrements keep counting down from that first value.
        if (playerController == null) {
            playerController = PlayerController.instance;
            if (playerController != null)
                collisionsConta = playerController.maxCollisions;
        }
    }

    public void addToScore(float amount) {
        score += amount * scoreMult;
    }

    public int getScore(bool withMultiplier = false)
    {
        if(playerController == null)
            return 0;
        // The cast truncates toward zero, so 123.9 meters traveled yields 123.
        return (int) playerController.getDistanceTraveled();
    }

    public void obstaclColliGui()
    {
        collisionsConta--;
    }

    public void obstacleCollision()
    {
        collisions++;
    }

    public int getCollisionCount()
    {
        return collisions;
    }

    /// <summary>
    /// Clears score, coins and collisions but leaves bonus totals, combo state and collisionsConta
    /// unchanged.
    /// </summary>
    public void reset() {
        score = 0;
        levelCoins = 0;
        collisions = 0;
    }

    public GameObject getCharacterPrefab(int carSelect) {
        return staticData.getCharacterPrefab(carSelect);
    }

    public float getTemps()
    {
        // Seconds since the current scene loaded, also kept in the public temps field for later
        // reads.
        temps = Time.timeSinceLevelLoad;
        return temps;
    }
}
