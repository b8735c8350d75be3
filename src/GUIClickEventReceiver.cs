/*
 * Routes NGUI button clicks to game, menu and scene actions according to the clickType set on each
 * button, and stores option choices from popup lists and toggles in PlayerPrefs. Start caches
 * NGUIManager.instance and the object tagged Player. Cases that load another scene first mark that
 * car with DontDestroyOnLoad so it survives the load. Map cases write CarteSelect and choixSens as
 * PlayerPrefs entries before loading Game_SceneParis. The Infini case rewrites the clickType of
 * every active button tagged choixInfini, so later clicks on them either launch a map or do
 * nothing.
 */
using UnityEngine;

public class GUIClickEventReceiver : MonoBehaviour
{
    /// <summary>
    /// Chosen per button; OnClick switches on it, and the Infini case can overwrite it at runtime
    /// on other buttons' receivers.
    /// </summary>
    public ClickType clickType;
    private NGUIManager nguiManager;
    /// <summary>
    /// Found by the Player tag once in Start; every scene-change and map case dereferences it, so
    /// it must exist by then.
    /// </summary>
    private GameObject playerCar;
    public string nameChoixCarte;
    public int choixSensCir;
    private bool launch;

    private int rand;
    private int rand2;

    public void Start()
    {
        nguiManager = NGUIManager.instance;
        // FindWithTag only returns an active object, so the car has to be active when this Start
        // runs.
        playerCar = GameObject.FindWithTag("Player");
    }

    /// <summary>
    /// NGUI sends OnClick to the object whose collider was clicked; disabling that BoxCollider, as
    /// the Infini case does for locked maps, stops these calls.
    /// </summary>
    public void OnClick()
    {
        switch(clickType)
        {
            case ClickType.StartGame:
                GameManager.instance.startGame(false);
                break;
            case ClickType.EndGame:
                GUIManager.instance.showGUI(GUIState.EndGame);
                break;
            case ClickType.Restart :
                // restartGame runs before the current scene is reloaded, and popUp is set to 0 so
                // the reloaded scene reads 0.
                GameManager.instance.restartGame(true);
                PlayerPrefs.SetInt("popUp",0);
                Application.LoadLevel(Application.loadedLevelName);
                break;
            case ClickType.MainMenu :
                nguiManager.returnToTitle();
                break;
            case ClickType.Menu :
                // Keeps the player car alive across the Menu scene load.
                DontDestroyOnLoad(playerCar);
                Application.LoadLevel("Menu");
                break;
            case ClickType.Pause :
                GameManager.instance.pauseGame(true);
                break;
            case ClickType.Resume :
                GameManager.instance.pauseGame(false);
                break;
            case ClickType.SwitchCam :
                // Flips the two camera scripts on the MainCamera object so exactly one is enabled
                // after each click; if CameraFollow was off it is turned on and the cockpit view
                // off, and the reverse otherwise.
                GameObject cameraF = GameObject.FindWithTag("MainCamera");
                if(!cameraF.GetComponent<CameraFollow>().enabled)
                {
                    cameraF.GetComponent<CameraFollow>().enabled = true;
                    cameraF.GetComponent<CameraFollowCockpit>().enabled = false;
                }
                else
                {
                    cameraF.GetComponent<CameraFollow>().enabled = false;
                    cameraF.GetComponent<CameraFollowCockpit>().enabled = true;
                }
                break;
            case ClickType.Play :
                nguiManager.activateSelectMode();
                break;
            // Each difficulty stores 1, 2 or 3 under DifficultyLevel, opens selection mode and
            // sets popUp to 1.
            case ClickType.easy:
                PlayerPrefs.SetInt("DifficultyLevel", 1);
                nguiManager.activateSelectMode();
                PlayerPrefs.SetInt("popUp",1);
                break;
            case ClickType.medium:
                PlayerPrefs.SetInt("DifficultyLevel", 2);
                nguiManager.activateSelectMode();
                PlayerPrefs.SetInt("popUp",1);
                break;
            case ClickType.hard:
                PlayerPrefs.SetInt("DifficultyLevel", 3);
                nguiManager.activateSelectMode();
                PlayerPrefs.SetInt("popUp",1);
                break;
            case ClickType.Garage :
                DontDestroyOnLoad(playerCar);
                Application.LoadLevel("Garage");
                break;
            case ClickType.Option :
                nguiManager.activateOption();
                break;
            case ClickType.Back :
                nguiManager.returnToTitle();
                break;
            case ClickType.Shop :
                nguiManager.activateShopMode();
                break;
            // A12, A14 and Missions take no action here.
            case ClickType.A12 :
                break;
            // Each map case follows the same order: keep the car across the load, activate it,
            // select the matching cube map on Car, write CarteSelect and choixSens = 3, then load
            // Game_SceneParis; only the cube-map call and CarteSelect string differ.
            case ClickType.Paris :
                DontDestroyOnLoad(playerCar);
                playerCar.SetActive (true);
                playerCar.GetComponent<Car>().changeCubeMapParis();
                PlayerPrefs.SetString("CarteSelect", "Paris");
                PlayerPrefs.SetInt("choixSens",3);
                Application.LoadLevel("Game_SceneParis");
                break;
            case ClickType.PeriphS :
                DontDestroyOnLoad(playerCar);
                playerCar.SetActive (true);
                playerCar.GetComponent<Car>().changeCubeMapPeriphSud();
                PlayerPrefs.SetString("CarteSelect","PeriphSud");
                PlayerPrefs.SetInt("choixSens",3);
                Application.LoadLevel("Game_SceneParis");
                break;
            case ClickType.PeriphN :
                DontDestroyOnLoad(playerCar);
                playerCar.SetActive (true);
                playerCar.GetComponent<Car>().changeCubeMapPeriphNord();
                PlayerPrefs.SetString("CarteSelect","PeriphNord");
                PlayerPrefs.SetInt("choixSens",3);
                Application.LoadLevel("Game_SceneParis");
                break;
            case ClickType.A14 :
                break;
            case ClickType.A3 :
                DontDestroyOnLoad(playerCar);
                playerCar.SetActive (true);
                playerCar.GetComponent<Car>().changeCubeMapForet();
                PlayerPrefs.SetString("CarteSelect","A3");
                PlayerPrefs.SetInt("choixSens",3);
                Application.LoadLevel("Game_SceneParis");
                break;
            case ClickType.A4 :
                DontDestroyOnLoad(playerCar);
                playerCar.SetActive (true);
                playerCar.GetComponent<Car>().changeCubeMapTunnel();
                PlayerPrefs.SetString("CarteSelect","A4");
                PlayerPrefs.SetInt("choixSens",3);
                Application.LoadLevel("Game_SceneParis");
                break;
            // Repeats the A4 case step for step, including the tunnel cube map and CarteSelect A4.
            case ClickType.sameWay:
                DontDestroyOnLoad(playerCar);
                playerCar.SetActive (true);
                playerCar.GetComponent<Car>().changeCubeMapTunnel();
                PlayerPrefs.SetString("CarteSelect","A4");
                PlayerPrefs.SetInt("choixSens",3);
                Application.LoadLevel("Game_SceneParis");
                break;
            case ClickType.Missions :
                break;
            case ClickType.Infini :
                nguiManager.activateCarte();
                // MissionOnRoad 0 turns off the mission objective handling that
                // GUIManager.FixedUpdate performs only when the value is 1.
                PlayerPrefs.SetInt("MissionOnRoad",0);

                // Only active objects carrying this tag are found, so buttons hidden at this
                // moment keep their previous clickType.
                GameObject[] buttonCarte = GameObject.FindGameObjectsWithTag("choixInfini");
                for(int i = 0;i<buttonCarte.Length;i++)
                {
                    // Every button first gets missEnable false and FonctionLock, before the name
                    // checks below decide whether it unlocks.
                    buttonCarte[i].GetComponent<ActiveOrLockBCarte>().missEnable = false;
                    buttonCarte[i].GetComponent<ActiveOrLockBCarte>().FonctionLock();
                    // A locked map gets ClickType.None, its UIButton disabled sprite and a
                    // disabled collider, so it looks locked and no longer receives clicks; the
                    // flags are Carte4 for A3, Carte2 for A4, Carte5 for PeriphNord and Carte3 for
                    // PeriphSud.
                    if(buttonCarte[i].name == "bouton_A3")
                    {
                        // GetInt returns 0 for a missing key, so a map stays locked until its flag
                        // is exactly 1.
                        if(PlayerPrefs.GetInt("Carte4") == 1)
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.A3;
                        }
                        else
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.None;
                            buttonCarte[i].GetComponent<ActiveOrLockBCarte>().uiTarget.spriteName = buttonCarte[i].GetComponent<UIButton>().disabledSprite;
                            buttonCarte[i].GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    if(buttonCarte[i].name == "bouton_A4")
                    {
                        if(PlayerPrefs.GetInt("Carte2") == 1)
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.A4;
                        }
                        else
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.None;
                            buttonCarte[i].GetComponent<ActiveOrLockBCarte>().uiTarget.spriteName = buttonCarte[i].GetComponent<UIButton>().disabledSprite;
                            buttonCarte[i].GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    // Paris has no unlock flag and is made clickable every time this panel opens.
                    if(buttonCarte[i].name == "bouton_Paris")
                    {
                        buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.Paris;
                    }
                    if(buttonCarte[i].name == "bouton_PeriphNord")
                    {
                        if(PlayerPrefs.GetInt("Carte5") == 1)
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.PeriphN;
                        }
                        else
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.None;
                            buttonCarte[i].GetComponent<ActiveOrLockBCarte>().uiTarget.spriteName = buttonCarte[i].GetComponent<UIButton>().disabledSprite;
                            buttonCarte[i].GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    if(buttonCarte[i].name == "bouton_PeriphSud")
                    {
                        if(PlayerPrefs.GetInt("Carte3") == 1)
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.PeriphS;
                        }
                        else
                        {
                            buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.None;
                            buttonCarte[i].GetComponent<ActiveOrLockBCarte>().uiTarget.spriteName = buttonCarte[i].GetComponent<UIButton>().disabledSprite;
                            buttonCarte[i].GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    // A12-A13 and A14 are locked unconditionally, whatever PlayerPrefs holds.
                    if(buttonCarte[i].name == "bouton_A12-A13")
                    {
                        buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.None;
                        buttonCarte[i].GetComponent<ActiveOrLockBCarte>().uiTarget.spriteName = buttonCarte[i].GetComponent<UIButton>().disabledSprite;
                        buttonCarte[i].GetComponent<BoxCollider>().enabled = false;
                    }
                    if(buttonCarte[i].name == "bouton_A14")
                    {
                        buttonCarte[i].GetComponent<GUIClickEventReceiver>().clickType = ClickType.None;
                        buttonCarte[i].GetComponent<ActiveOrLockBCarte>().uiTarget.spriteName = buttonCarte[i].GetComponent<UIButton>().disabledSprite;
                        buttonCarte[i].GetComponent<BoxCollider>().enabled = false;
                    }
                }
                break;

            // Both click types share this branch and clear popUp before deciding where to go.
            case ClickType.MissionsGui :
            case ClickType.nextMission :
                GameObject missManager = GameObject.FindWithTag("MissionManage");
                PlayerPrefs.SetInt("popUp",0);
                // When nextToMapMenu is false a mission run starts on a random map with
                // MissionOnRoad 1; otherwise the flag is cleared through MissionManager.instance
                // and the Menu scene loads.
                if(!missManager.GetComponent<MissionManager>().nextToMapMenu)
                {
                    PlayerPrefs.SetInt("MissionOnRoad",1);
                    // Integer Random.Range excludes the upper bound, so posRandoCarte is 1, 2 or
                    // 3, giving PeriphSud, PeriphNord or A3.
                    int posRandoCarte = Random.Range(1,4);
                    if(posRandoCarte == 0)
                    {
                        PlayerPrefs.SetString("CarteSelect", "Paris");
                    }
                    else if (posRandoCarte == 1)
                    {
                        PlayerPrefs.SetString("CarteSelect", "PeriphSud");
                    }
                    else if(posRandoCarte == 2)
                    {
                        PlayerPrefs.SetString("CarteSelect", "PeriphNord");
                    }
                    else if(posRandoCarte == 3)
                    {
                        PlayerPrefs.SetString("CarteSelect", "A3");
                    }
                    else if(posRandoCarte == 4)
                    {
                        PlayerPrefs.SetString("CarteSelect", "A4");
                    }
                    Application.LoadLevel("Game_SceneParis");
                }
                else
                {
                    MissionManager.instance.nextToMapMenu = false;
                    Application.LoadLevel("Menu");
                }
                break;
            case ClickType.backSelect :
                // backSelect and backToCarte both reactivate the map panel before making their own
                // return call.
                nguiManager.activateCarte();
                nguiManager.returnToSelectMode();
                break;
            case ClickType.backToCarte :
                nguiManager.activateCarte();
                nguiManager.returnCarte();
                break;
            case ClickType.backOption :
                nguiManager.returnToTitleMenuOption();
                break;

            case ClickType.None :
                break;

            case ClickType.credit:
            nguiManager.activateCredit();
            break;

            case ClickType.backcredit:
            nguiManager.backTOption();
            break;

            case ClickType.tutorial:
            // Reaches the panel by walking two parents up and finding a child named Panel_Tuto, so
            // it depends on the button sitting at that depth in the hierarchy.
            transform.parent.parent.Find ("Panel_Tuto").gameObject.SetActive(true);
            break;

            case ClickType.backTuto:
                // FindWithTag sees only active objects, so this hides the tutorial panel currently
                // shown.
                GameObject.FindWithTag("tuto").SetActive(false);
            break;

        }
    }

/// <summary>
/// Saves any selection other than None under LangageSelect, then switches the I2 Localization
/// language only if that language exists, so an unknown name is stored but not applied.
/// </summary>
public void OnValueChangeLangage() {
    if(GetComponent<UIPopupList>().value != "None")
    {
        PlayerPrefs.SetString("LangageSelect", GetComponent<UIPopupList>().value);
        if(I2.Loc.LocalizationManager.HasLanguage(GetComponent<UIPopupList>().value))
        {
            I2.Loc.LocalizationManager.CurrentLanguage = GetComponent<UIPopupList>().value;
        }
    }
}

/// <summary>
/// Each toggle handler reads UIToggle.current, the toggle that raised the change, and saves oui
/// when checked or non when cleared; bruitage, Musique and Vibreur each have their own handler.
/// </summary>
public void OnValueChangeSoundB() {
    if(UIToggle.current.value) {
        PlayerPrefs.SetString("bruitage", "oui" );
    } else {
        PlayerPrefs.SetString("bruitage", "non" );
    }
}

public void OnValueChangeSoundM() {
    if(UIToggle.current.value) {
        PlayerPrefs.SetString("Musique", "oui" );
    } else {
        PlayerPrefs.SetString("Musique", "non" );
    }
}

public void OnValueChangeVibror() {
    if(UIToggle.current.value) {
        PlayerPrefs.SetString("Vibreur", "oui" );
    } else {
        PlayerPrefs.SetString("Vibreur", "non" );
    }
}
}
