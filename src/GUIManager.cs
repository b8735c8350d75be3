/*
 * Drives the in-game NGUI overlay as a singleton set in Awake. Each FixedUpdate refreshes speed
 * and distance labels from PlayerController, shows or hides the mission objective and countdown
 * according to GameManager flags, and after a run stops counts down about five seconds before
 * loading a scene. showGUI is the entry point other scripts call to switch panels; its EndGame and
 * Win cases set the fail and win flags that this countdown reads, and write LevelPlayer,
 * SelectedMission and CarteSelect to PlayerPrefs. Labels are rewritten only when their text would
 * change.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {
    public static GUIManager instance;

    public GameObject endGamePanel;
    public GameObject pausePanel;
    public GameObject winPanel;
    public GameObject Combo;
    public UILabel multiplyCo;
    
    public UILabel inGameScore;
    public UILabel inGameDistance;
    public UILabel inGameVitesse;
    public GameObject inGamePanel;
    public UILabel countdownL;
    /// <summary>
    /// Displayed truncated to an int in countdownL; this class only reads it.
    /// </summary>
    public float countdoun = 5.0f;
    public float countdounW = 5.0f;
    public GameObject countGaMO;
    public UILabel countdownFin;
    public UILabel countdownFinW;
    public float countDownAffichageMission = 6.0f;
    public GameObject putYourCardboard;
    public UILabel objectifMis;
    public GameObject objectMOn;
    public GameObject afficheDebloqCar;

    private GameManager gameManager;
    private DataManager dataManager;
    private PlayerController getPlayC;
    private bool pass;
    private bool foundP;
    private bool isTimeSet;
    private int timeEndGame;

    public UILabel bonusVoieOppos;
    public GameObject bonusVoieOpposGameObj;
    public UILabel bonusMaxVite;
    public GameObject bonusMaxViteGameObj;

    private string TmpValTotal;
    private bool dejapass3;
    
    public UILabel compteurBonus;
    public GameObject comptGameObj;
    public GameObject bestrecord;
    private MissionManager getMission;
    private float tempInc;
    private float countdowncompt;
    private bool passa;
    private bool win;
    private bool fail;

    public void Awake() {
        instance = this;
    }

    public void Start() {
        countdowncompt = 5.0f;
        tempInc = 0.0f;
        passa = false;
        dejapass3 = false;
        foundP = false;
        pass = true;
        gameManager = GameManager.instance;
        dataManager = DataManager.instance;
        getMission = MissionManager.instance;

        // Keeps the device screen from dimming or sleeping during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        win = false;
        fail = false;
    }

    private void activateObject(GameObject obj, bool activate) {
        // Show and hide calls in this class go through this recursive helper, except inGamePanel
        // and activateWidget, which use SetActive directly.
        InfiniteRunnerStarterPackUtility.ActiveRecursively(obj.transform, activate);
    }

    public void FixedUpdate() {
        if(gameManager != null && getPlayC != null) {
            // Compares before assigning so the label is only touched when the truncated speed
            // changes; 87.6 and 87.2 both show 87.
            if(!gameManager.gamePaused && inGameVitesse.text != "" + (int)getPlayC.totalSpeed()) {
                inGameVitesse.text = "" + (int)getPlayC.totalSpeed();
            }
        }

        // Any exception from startGame is swallowed and the call retried on the next FixedUpdate,
        // until one call returns normally and pass goes false.
        if(pass) {
            try {
                gameManager.startGame(false);
                pass = false;
            }catch {

            }
        }

        // Polls every step until PlayerController.instance exists, then stops; the speed and
        // distance labels stay unchanged before that.
        if (!foundP) {
            getPlayC = PlayerController.instance;

            if(getPlayC != null) {
                foundP = true;
            }
        }
        //UPDATE LABEL
        if(!gameManager.gamePaused && getPlayC != null && inGameDistance.text != "" + (int)getPlayC.totalMoveDistance + " m")
            inGameDistance.text = "" + (int)getPlayC.totalMoveDistance + " m";

        // During a mission run with the countdown pass off, a visible objective has its term
        // refreshed to currentJob and still ends the step hidden by the second check.
        if (!gameManager.gamePaused && !gameManager.pass && getMission != null && PlayerPrefs.GetInt("MissionOnRoad") == 1)
        {
            if(objectMOn.activeSelf)
            {
                activateObject(objectMOn,false);
                objectMOn.GetComponent<I2.Loc.Localize>().Term = getMission.currentJob;
                activateObject(objectMOn,true);
                objectMOn.GetComponent<I2.Loc.Localize>().Term = getMission.currentJob;
            }

            if(objectMOn.activeSelf)
            {
                activateObject(objectMOn,false);
            }
        }

        // While passMiss is set, the objective is reloaded whenever objectifMis text differs from
        // currentJob, and shown if it was hidden.
        if (gameManager.passMiss && getMission != null && PlayerPrefs.GetInt("MissionOnRoad") == 1) 
        {
            if(objectifMis.text != getMission.currentJob)
            {
                activateObject(objectMOn,false);
                objectMOn.GetComponent<I2.Loc.Localize>().Term = getMission.currentJob;
                activateObject(objectMOn,true);
                objectMOn.GetComponent<I2.Loc.Localize>().Term = getMission.currentJob;
            }

            if(!objectMOn.activeSelf)
            {
                activateObject(objectMOn,true);
            }
        }


        //GET COUNTDOWN TIME
        if (gameManager.start)
        {
            // Both start and pass show the same countdown and headset prompt; countdoun of 4.7 is
            // shown as 4.
            if(countdownL.text != "" + (int)countdoun)
            {
                countdownL.text = "" + (int)countdoun;
                activateObject(countGaMO,true);
            }
            if(!putYourCardboard.activeSelf)
            {
                activateObject(putYourCardboard,true);
            }
        }
        if(gameManager.pass)
        {
            if(countdownL.text != "" + (int)countdoun)
            {
                countdownL.text = "" + (int)countdoun;
                activateObject(countGaMO,true);
            }
            if(!putYourCardboard.activeSelf)
            {
                activateObject(putYourCardboard,true);
            }
        }

        // Once the run stops, fail or win drives a countdown from countdowncompt = 5: tempInc and
        // countdowncompt move by deltaTime each step, the label shows 4, 3, 2 as the value
        // truncates, and a scene load is requested once tempInc reaches 5.
        if(!gameManager.gameActive)
        {
            if(fail)
            {
                if(tempInc >= 5.0f)
                {
                    Application.LoadLevel(Application.loadedLevelName);
                }
                tempInc += Time.deltaTime;
                countdowncompt -= Time.deltaTime;
                if(countdownFin.text != "" + (int) countdowncompt)
                {
                    countdownFin.text = "" + (int) countdowncompt;
                    activateObject(countdownFin.gameObject,true);
                }
            }

            if(win)
            {
                if(tempInc >= 5.0f)
                {
                    int level_play = PlayerPrefs.GetInt("LevelPlayer");
                    // LevelPlayer has already been raised by showGUI(Win); below 20 the current
                    // scene reloads, otherwise Game_SceneParis loads.
                    if(level_play < 20)
                    {
                       Application.LoadLevel(Application.loadedLevelName);
                    }
                    else
                    {
                         Application.LoadLevel("Game_SceneParis");
                    }
                    
                }
                tempInc += Time.deltaTime;
                countdowncompt -= Time.deltaTime;
                if(countdownFinW.text != "" + (int) countdowncompt)
                {
                    countdownFinW.text = "" + (int) countdowncompt ;
                    activateObject(countdownFinW.gameObject,true);
                }
            }
        }
    }

    public void showGUI(GUIState state) {
        switch(state) {
            case GUIState.InGame:
                break;
            case GUIState.EndGame:
                // fail tells FixedUpdate to run the reload countdown once gameActive is false.
                fail = true;
                activateObject(endGamePanel, true);
                desactivIngame();
                // passa limits the LevelPlayer write to once per scene: a stored value of 0 or
                // less becomes 1, any other value is written back unchanged.
                if(!passa)
                {
                    int level_play = PlayerPrefs.GetInt("LevelPlayer");
                    if(level_play <= 0)
                    {
                        PlayerPrefs.SetInt("LevelPlayer",1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("LevelPlayer",level_play);
                    }
                    passa = true;
                }
                break;
            case GUIState.Pause:
                activateObject(pausePanel, true);
                break;
            case GUIState.Win:
                win = true;
                // Stores the whole seconds since level load only on the first Win call.
                if(!isTimeSet) {
                    timeEndGame = (int)dataManager.getTemps();
                    isTimeSet = true;
                }
                activateObject(winPanel, true);
                desactivIngame();

                // dejapass3 stops repeated Win calls from raising LevelPlayer again: the first
                // call reads 5 and writes 6, later calls read 6 minus 1 = 5, so level_p stays 5
                // for the mission choice below.
                int level_p = PlayerPrefs.GetInt("LevelPlayer") - (dejapass3 ? 1 : 0);

                if(!dejapass3)
                {
                    PlayerPrefs.SetInt("LevelPlayer",level_p + 1);
                    dejapass3 = true;
                }

                // level_p below 6 selects mission 1, 6 to 11 selects 2, and 12 or more selects 3;
                // with level_p = 5 mission 1 is stored.
                if(level_p < 6)
                {
                    PlayerPrefs.SetInt("SelectedMission", 1 );
                }
                else if (level_p >= 6 && level_p < 12 )
                {
                    PlayerPrefs.SetInt("SelectedMission", 2 );

                }
                else
                {
                    PlayerPrefs.SetInt("SelectedMission", 3 );
                }
                
                
                // Random.Range(0,4) returns 0 to 3, so the next map is Paris, PeriphSud,
                // PeriphNord or A3 with equal chance.
                int posRando = Random.Range(0,4);
                if(posRando == 0)
                {
                    PlayerPrefs.SetString("CarteSelect", "Paris");
                }
                else if (posRando == 1)
                {
                    PlayerPrefs.SetString("CarteSelect", "PeriphSud");
                }
                else if(posRando == 2)
                {
                    PlayerPrefs.SetString("CarteSelect", "PeriphNord");
                }
                else if(posRando == 3)
                {
                    PlayerPrefs.SetString("CarteSelect", "A3");
                }
                else if(posRando == 4)
                {
                    PlayerPrefs.SetString("CarteSelect", "A4");
                }
                break;
            case GUIState.Combo :
                activateObject(Combo, true);
                break;
            case GUIState.VoieOppo :
                break;
            case GUIState.maxVit :
                activateObject(bonusMaxViteGameObj, true);
                break;
        }
    }
    public void desactivCombo()
    {
        // Each desactiv method hides one overlay element through the recursive helper.
        activateObject(Combo,false);
    }

    public void desactivObjectifMiss()
    {
        activateObject(objectMOn,false);
    }

    public void desactivCount()
    {
        activateObject(countGaMO,false);
    }

    public void desactivPutYC()
    {
        activateObject(putYourCardboard,false);
    }

    public void desactivVoieOppo()
    {
        activateObject(bonusVoieOpposGameObj,false);
    }

    public void desactivMaxVit()
    {
        activateObject(bonusMaxViteGameObj,false);
    }

    public void desactivIngame() 
    {
        // Sets only inGamePanel itself inactive, unlike the recursive helper used by the other
        // hide methods.
        inGamePanel.SetActive(false);
    }

    public void activIngame() 
    {
        inGamePanel.SetActive(true);
    }

    /// <summary>
    /// Walks every descendant depth-first and sets each to layer; obj itself keeps its own layer.
    /// </summary>
    private void changeLayers(Transform obj, int layer) {
        foreach(Transform child in obj) {
            child.gameObject.layer = layer;

            changeLayers(child, layer);
        }
    }

    private void activateWidget(Behaviour widget, bool activate) {
        widget.gameObject.SetActive(activate);
    }
}
