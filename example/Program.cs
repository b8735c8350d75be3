// Example host: does the engine's part for the game scripts. It builds each scene's objects as the
// scene file would hold them, calls Awake then Start, runs frames and passes the player's input on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Host drives the game scripts through the stub engine's static state: the GameObject.sceneObjects
/// list, Application.onLevelLoaded, Time and PlayerPrefs. Every command changes that state, and
/// Print reads it back.
/// </summary>
public static class Host {
    /// <summary>
    /// This is the length of one simulated frame in seconds. Wait turns seconds into whole frames,
    /// so 1 second is 50 frames and 5.5 seconds is 275. The tests pass it to Wait to run exactly
    /// one frame.
    /// </summary>
    public const float frameTime = 0.02f;

    /// <summary>
    /// Keys are the names of the toggle objects and values are the GUIClickEventReceiver method
    /// that Toggle calls. BuildMenu also makes one toggle per key, so a new entry adds both the
    /// object and its handler. Toggle on a name that is not a key throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, string> toggleHandlers = new Dictionary<string, string> {
        { "bruitage", "OnValueChangeSoundB" }, { "Musique", "OnValueChangeSoundM" }, { "Vibreur", "OnValueChangeVibror" }
    };

    /// <summary>
    /// The level comes from the first argument, or is Menu when there is none. Commands are then
    /// read one per line until input ends, and the scene is printed after each one.
    /// </summary>
    public static void Main(string[] args) {
        Load(args.Length > 0 ? args[0] : "Menu");
        Print();
        string line;
        while ((line = Console.ReadLine()) != null) {
            // The limit of three parts keeps any spaces inside the third word, so "set KEY some
            // text" stores "some text" as the value.
            string[] words = line.Trim().Split(' ', 3);
            switch (words[0]) {
                case "click":
                    if (!Click(words[1])) Console.WriteLine("nothing was clicked: " + words[1]);
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same on every machine locale.
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "popup":
                    Popup(words[1]);
                    break;
                case "toggle":
                    // Any word other than "on" turns the toggle off.
                    Toggle(words[1], words[2] == "on");
                    break;
                case "set":
                    // A value that parses as an int is stored as an int, so GetInt can read it.
                    // GetString on that key then gives "", because the stub returns a string only
                    // when a string was stored.
                    if (int.TryParse(words[2], out int number)) PlayerPrefs.SetInt(words[1], number);
                    else PlayerPrefs.SetString(words[1], words[2]);
                    break;
                default:
                    Console.WriteLine("commands: click NAME, wait SECONDS, popup VALUE, toggle NAME on|off, set KEY VALUE");
                    break;
            }
            Print();
        }
    }

    /// <summary>Loads a level on an empty scene, as at the game's start.</summary>
    public static void Load(string level) {
        // The handler must be set before LoadLevel, which calls it after dropping the old scene.
        // Build then makes the level's objects.
        Application.onLevelLoaded = Build;
        // Clearing first also drops objects kept with DontDestroyOnLoad, which LoadLevel alone
        // would leave. Each Load therefore starts like a fresh game, and BuildPlayerCar makes a
        // new car.
        GameObject.sceneObjects.Clear();
        Application.LoadLevel(level);
    }

    /// <summary>Runs frames for the given seconds: FixedUpdate, then Update, of each active component.</summary>
    public static void Wait(float seconds) {
        // The frame count is the seconds divided by frameTime, rounded. For example 4.9 seconds
        // gives 245 frames and 0.2 seconds gives 10.
        for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) {
            // Time advances before any component runs, so every callback in this frame sees
            // deltaTime 0.02 and the new time.
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            Time.timeSinceLevelLoad += frameTime;
            // The component list is taken once per frame. Objects made during the frame run only
            // from the next frame on.
            List<Component> running = GameObject.sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            // Every FixedUpdate of the frame runs before any Update.
            foreach (string method in new[] { "FixedUpdate", "Update" }) {
                foreach (Component component in running) {
                    // Each component is checked again at its turn, because an earlier call in the
                    // same frame may hide its object, disable it, or reload the level. A component
                    // of a dropped scene compares equal to null through the stub's operator, so it
                    // is skipped. Components that are not Behaviours, such as colliders, have no
                    // enabled check here.
                    if (component != null && component.gameObject.activeInHierarchy && (component as Behaviour)?.enabled != false) {
                        Call(component, method);
                    }
                }
            }
        }
    }

    /// <summary>Clicks the button named name when it is active and its collider is on.</summary>
    public static bool Click(string name) {
        // Only an active object counts, so a button on a hidden panel cannot be clicked even when
        // its name matches.
        GameObject button = GameObject.sceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        // A locked button has its BoxCollider turned off by ActiveOrLockBCarte.FonctionLock. Click
        // then returns false and calls nothing.
        if (button == null || button.GetComponent<BoxCollider>()?.enabled != true) return false;
        Call(button.GetComponent<GUIClickEventReceiver>(), "OnClick");
        return true;
    }

    /// <summary>
    /// The first UIPopupList in scene order is used, which in the menu is the one on Langage. Its
    /// value is set before the handler runs, so the handler reads the new language.
    /// </summary>
    public static void Popup(string value) {
        UIPopupList popup = GameObject.sceneObjects.Select(o => o.GetComponent<UIPopupList>()).First(c => c != null);
        popup.value = value;
        Call(popup.GetComponent<GUIClickEventReceiver>(), "OnValueChangeLangage");
    }

    /// <summary>
    /// Both value and UIToggle.current are set before the handler runs, so the handler can learn
    /// through UIToggle.current which toggle changed.
    /// </summary>
    public static void Toggle(string name, bool value) {
        UIToggle toggle = GameObject.sceneObjects.First(o => o.name == name).GetComponent<UIToggle>();
        toggle.value = value;
        UIToggle.current = toggle;
        Call(toggle.GetComponent<GUIClickEventReceiver>(), toggleHandlers[name]);
    }

    /// <summary>
    /// Prefs print in key order because PlayerPrefs.values is a SortedDictionary.
    /// </summary>
    public static void Print() {
        List<GameObject> active = GameObject.sceneObjects.Where(o => o.activeInHierarchy).ToList();
        Console.WriteLine("level: " + Application.loadedLevelName);
        Console.WriteLine("active: " + string.Join(", ", active.Select(o => o.name)));
        Console.WriteLine("labels: " + string.Join(", ", active.Where(o => o.GetComponent<UILabel>() != null).Select(o => o.name + " \"" + o.GetComponent<UILabel>().text + "\"")));
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
    }

    /// <summary>Calls a component's callback; an exception is printed and the caller goes on, as the engine does.</summary>
    private static void Call(Component component, string method) {
        try {
            component.GetType().GetMethod(method)?.Invoke(component, null);
        } catch (TargetInvocationException e) {
            Console.WriteLine(component.GetType().Name + "." + method + ": " + e.InnerException);
        }
    }

    /// <summary>
    /// The count taken before building means only the new objects get Awake and Start, not objects
    /// kept from the last level. All Awake calls run before any Start, in creation order, so every
    /// singleton's instance is set before a Start reads it. A level name other than these two
    /// builds nothing.
    /// </summary>
    private static void Build(string level) {
        int first = GameObject.sceneObjects.Count;
        if (level == "Menu") BuildMenu();
        if (level == "Game_SceneParis") BuildGame();
        List<Component> added = GameObject.sceneObjects.Skip(first).SelectMany(o => o.components).ToList();
        added.ForEach(c => Call(c, "Awake"));
        added.ForEach(c => Call(c, "Start"));
    }

    /// <summary>
    /// Title is the only panel that starts active. Each button name must be a ClickType name,
    /// because Panel parses it.
    /// </summary>
    private static void BuildMenu() {
        GameObject root = Make("UI Root");
        NGUIManager manager = Make("NGUIManager").AddComponent<NGUIManager>();
        manager.title = Panel(root, "Panel_Title", true, "Play", "Option", "Shop", "Garage", "tutorial");
        manager.select = Panel(root, "Panel_Select", false, "easy", "medium", "hard", "Infini", "MissionsGui", "Back");
        manager.option = Panel(root, "Panel_Option", false, "credit", "backOption");
        manager.shop = Panel(root, "Panel_Shop", false, "MainMenu", "backToCarte");
        manager.carte = Panel(root, "Panel_Carte", false, "backSelect", "sameWay");
        manager.credit = Panel(root, "Panel_Credit", false, "backcredit");
        // Panel_Tuto is not one of NGUIManager's six fields, so show never hides or shows it; the
        // tag "tuto" is how it can be found.
        Panel(root, "Panel_Tuto", false, "backTuto").tag = "tuto";
        // Each pair holds the button's object name and its ClickType name, since names such as
        // bouton_A12-A13 are not enum names.
        string[][] maps = {
            new[] { "bouton_Paris", "Paris" }, new[] { "bouton_PeriphSud", "PeriphS" }, new[] { "bouton_PeriphNord", "PeriphN" },
            new[] { "bouton_A3", "A3" }, new[] { "bouton_A4", "A4" }, new[] { "bouton_A12-A13", "A12" }, new[] { "bouton_A14", "A14" }
        };
        foreach (string[] map in maps) {
            // Each map button gets a UISprite that starts on its normal sprite, so it looks
            // unlocked until FonctionLock runs.
            GameObject button = Button(manager.carte, map[0], Enum.Parse<ClickType>(map[1]));
            button.tag = "choixInfini";
            ActiveOrLockBCarte locker = button.AddComponent<ActiveOrLockBCarte>();
            locker.uiTarget = button.AddComponent<UISprite>();
            locker.uiTarget.spriteName = button.GetComponent<UIButton>().normalSprite;
        }
        GameObject language = Make("Langage", manager.option);
        // ClickType.None marks a receiver that acts only through a named handler, not through
        // OnClick.
        language.AddComponent<GUIClickEventReceiver>().clickType = ClickType.None;
        language.AddComponent<UIPopupList>().value = "English";
        foreach (string name in toggleHandlers.Keys) {
            GameObject toggle = Make(name, manager.option);
            toggle.AddComponent<GUIClickEventReceiver>().clickType = ClickType.None;
            toggle.AddComponent<UIToggle>().value = true;
        }
        // Clearing first stops repeated menu loads from adding the same languages again.
        I2.Loc.LocalizationManager.languages.Clear();
        I2.Loc.LocalizationManager.languages.AddRange(new[] { "English", "French" });
        Make("MissionManager", tag: "MissionManage").AddComponent<MissionManager>();
        BuildPlayerCar();
    }

    /// <summary>
    /// The two car prefabs are made inactive, so FindWithTag does not find them and Wait never runs
    /// them.
    /// </summary>
    private static void BuildGame() {
        Make("GameManager").AddComponent<GameManager>();
        Make("DataManager").AddComponent<DataManager>().scoreMult = 1;
        Make("StaticData").AddComponent<StaticData>().characterPrefab = new[] { Make("Voiture_0", null, false), Make("Voiture_1", null, false) };
        Make("MissionManager", tag: "MissionManage").AddComponent<MissionManager>();
        GameObject camera = Make("Main Camera", tag: "MainCamera");
        camera.AddComponent<CameraFollow>();
        // The cockpit camera starts disabled, so Wait skips it until SwitchCam swaps the two.
        camera.AddComponent<CameraFollowCockpit>().enabled = false;

        GameObject root = Make("UI Root");
        GUIManager gui = Make("GUIManager").AddComponent<GUIManager>();
        gui.inGamePanel = Panel(root, "Panel_InGame", true, "StartGame", "Pause", "SwitchCam", "EndGame");
        gui.pausePanel = Panel(root, "Panel_Pause", false, "Resume", "Restart", "Menu");
        gui.winPanel = Panel(root, "Panel_Win", false, "nextMission");
        gui.endGamePanel = Panel(root, "Panel_EndGame", false);
        gui.inGameScore = Label(gui.inGamePanel, "Score", true);
        gui.inGameDistance = Label(gui.inGamePanel, "Distance", true);
        gui.inGameVitesse = Label(gui.inGamePanel, "Vitesse", true);
        gui.countdownFin = Label(gui.endGamePanel, "CountdownFin", true);
        gui.countdownFinW = Label(gui.winPanel, "CountdownFinW", true);
        // For the countdown, combo, objective and bonus labels, GUIManager gets both the label and
        // its GameObject, one to write the text and the other to show or hide it.
        gui.countdownL = Label(root, "Countdown", false);
        gui.countGaMO = gui.countdownL.gameObject;
        gui.multiplyCo = Label(root, "Combo", false);
        gui.Combo = gui.multiplyCo.gameObject;
        gui.objectifMis = Label(root, "Objectif", true);
        gui.objectMOn = gui.objectifMis.gameObject;
        gui.objectMOn.AddComponent<I2.Loc.Localize>();
        gui.bonusVoieOppos = Label(root, "BonusVoieOppos", false);
        gui.bonusVoieOpposGameObj = gui.bonusVoieOppos.gameObject;
        gui.bonusMaxVite = Label(root, "BonusMaxVite", false);
        gui.bonusMaxViteGameObj = gui.bonusMaxVite.gameObject;
        gui.compteurBonus = Label(root, "CompteurBonus", false);
        gui.comptGameObj = gui.compteurBonus.gameObject;
        gui.putYourCardboard = Make("PutYourCardboard", root, false);
        gui.afficheDebloqCar = Make("AfficheDebloqCar", root, false);
        gui.bestrecord = Make("BestRecord", root, false);
        BuildPlayerCar();
    }

    /// <summary>The player car, unless one was kept from the last level.</summary>
    private static void BuildPlayerCar() {
        // FindWithTag finds only active objects still in the scene. A car kept through
        // DontDestroyOnLoad therefore survives LoadLevel and no second car is made.
        if (GameObject.FindWithTag("Player") != null) return;
        GameObject playerCar = Make("PlayerCar", tag: "Player");
        // The Renderer provides the material that Car's changeCubeMap methods set textures on.
        playerCar.AddComponent<Renderer>();
        Car car = playerCar.AddComponent<Car>();
        car.cubeMapParis = new Cubemap();
        car.cubeMapPeriphSud = new Cubemap();
        car.cubeMapPeriphNord = new Cubemap();
        car.cubeMapForet = new Cubemap();
        car.cubeMapTunnel = new Cubemap();
        PlayerController player = playerCar.AddComponent<PlayerController>();
        // At speed 25 the distance grows by 25 × 0.02 = 0.5 per frame while the run is active.
        player.speed = 25;
        player.maxCollisions = 3;
    }

    /// <summary>
    /// The GameObject constructor adds the object to sceneObjects itself. A null parent leaves it
    /// at the root.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent?.transform;
        obj.SetActive(active);
        return obj;
    }

    /// <summary>A panel holding buttons named after their ClickType.</summary>
    private static GameObject Panel(GameObject root, string name, bool active, params string[] buttons) {
        GameObject panel = Make(name, root, active);
        foreach (string button in buttons) Button(panel, button, Enum.Parse<ClickType>(button));
        return panel;
    }

    /// <summary>
    /// The BoxCollider's enabled starts true, so Click accepts the button until something turns it
    /// off.
    /// </summary>
    private static GameObject Button(GameObject panel, string name, ClickType clickType) {
        GameObject button = Make(name, panel);
        button.AddComponent<GUIClickEventReceiver>().clickType = clickType;
        UIButton sprites = button.AddComponent<UIButton>();
        sprites.normalSprite = "bouton";
        sprites.disabledSprite = "bouton_lock";
        button.AddComponent<BoxCollider>();
        return button;
    }

    private static UILabel Label(GameObject parent, string name, bool active) {
        return Make(name, parent, active).AddComponent<UILabel>();
    }
}
