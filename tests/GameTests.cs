/*
 * Plays the game scene through the example host and checks what the scripts do to panels, labels,
 * counters and prefs. The constructor clears PlayerPrefs and loads Game_SceneParis, so each test
 * starts from a new scene. Tests then drive it with Host.Wait frames, Host.Click on buttons, or
 * direct showGUI calls. All of this state is static, singleton instances included, so the tests
 * depend on xUnit running the tests of one class one after another. Time.time is not reset between
 * tests; only timeSinceLevelLoad is, by each load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameTests {
    /// <summary>
    /// GUIManager.instance is read anew on each use, so after a reload gui is the new scene's
    /// manager. Tests keep an older reference to notice that a reload happened.
    /// </summary>
    private static GUIManager gui => GUIManager.instance;

    public GameTests() {
        PlayerPrefs.DeleteAll();
        Host.Load("Game_SceneParis");
    }

    /// <summary>Runs frames while the scene stays, at most the given seconds; returns each new text of the label.</summary>
    private static List<string> Watch(System.Func<UILabel> label, float seconds) {
        // A text is recorded only when it differs from the last one recorded, so a countdown shown
        // for many frames gives one entry per value.
        List<string> shown = new List<string>();
        GUIManager running = gui;
        // Watch runs at most seconds / frameTime frames, truncated, so 6 seconds is 300. It stops
        // early once the level reloads (gui changes) or the run becomes active.
        for (int i = (int)(seconds / Host.frameTime); i > 0 && gui == running && !GameManager.instance.gameActive; i--) {
            Host.Wait(Host.frameTime);
            if (shown.Count == 0 || shown[shown.Count - 1] != label().text) shown.Add(label().text);
        }
        return shown;
    }

    [Fact]
    public void RunStartsAfterTheCountdown() {
        UILabel countdown = gui.countdownL;
        // The first step runs before the player car is there; nothing may throw.
        PlayerController player = PlayerController.instance;
        PlayerController.instance = null;
        // Host.Call prints a callback's exception instead of throwing it, so the console output is
        // captured. An empty capture shows that nothing threw during the frame.
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter thrown = new System.IO.StringWriter();
        System.Console.SetOut(thrown);
        Host.Wait(Host.frameTime);
        System.Console.SetOut(console);
        PlayerController.instance = player;
        Assert.Equal("", thrown.ToString());
        Assert.Equal("5", countdown.text);
        Assert.True(gui.countGaMO.activeSelf && gui.putYourCardboard.activeSelf);
        // The countdown goes from 4 to 0 with each value once. Watch stops as soon as the run
        // turns active.
        Assert.Equal(new[] { "4", "3", "2", "1", "0" }, Watch(() => countdown, 6));
        Assert.True(GameManager.instance.gameActive);
        Assert.False(gui.countGaMO.activeSelf || gui.putYourCardboard.activeSelf);
    }

    [Fact]
    public void StartIsRetriedWhileItThrowsAndTheButtonStartsItToo() {
        DataManager data = DataManager.instance;
        // A missing DataManager makes startGame throw, so start stays false. Once the instance is
        // back, the retry on the next frame sets start.
        DataManager.instance = null;
        Host.Wait(Host.frameTime);
        Assert.False(GameManager.instance.start);
        DataManager.instance = data;
        Host.Wait(Host.frameTime);
        Assert.True(GameManager.instance.start);

        // A fresh load shows that the StartGame button also sets start.
        Host.Load("Game_SceneParis");
        Assert.True(Host.Click("StartGame"));
        Assert.True(GameManager.instance.start);
    }

    [Fact]
    public void HudShowsSpeedAndDistanceAndStandsStillWhilePaused() {
        PlayerController player = PlayerController.instance;
        // Six seconds is 300 frames, and most of them pass in the countdown, so the distance at
        // speed 25 lands between 20 and 30.
        Host.Wait(6);
        Assert.Equal("25", gui.inGameVitesse.text);
        player.speed = 0;
        Host.Wait(Host.frameTime);
        Assert.InRange(player.totalMoveDistance, 20, 30);
        Assert.Equal((int)player.totalMoveDistance + " m", gui.inGameDistance.text);
        Host.Click("Pause");
        // The speed is raised while paused, so the speed label staying "0" shows the HUD is not
        // refreshed during the pause.
        player.speed = 40;
        Host.Wait(1);
        Assert.Equal("0", gui.inGameVitesse.text);
        Assert.Equal((int)player.totalMoveDistance + " m", gui.inGameDistance.text);
    }

    [Fact]
    public void PauseAndResume() {
        Host.Click("Pause");
        Assert.True(GameManager.instance.gamePaused);
        Assert.True(gui.pausePanel.activeSelf);
        // Resume is clickable because Pause activated its panel.
        Assert.True(Host.Click("Resume"));
        Assert.False(GameManager.instance.gamePaused);
        Assert.False(gui.pausePanel.activeSelf);
    }

    [Fact]
    public void SwitchCamSwapsTheCameraBehaviours() {
        GameObject camera = GameObject.FindWithTag("MainCamera");
        Host.Click("SwitchCam");
        Assert.False(camera.GetComponent<CameraFollow>().enabled);
        Assert.True(camera.GetComponent<CameraFollowCockpit>().enabled);
        Host.Click("SwitchCam");
        Assert.True(camera.GetComponent<CameraFollow>().enabled);
        Assert.False(camera.GetComponent<CameraFollowCockpit>().enabled);
    }

    [Fact]
    public void RestartReloadsTheLevel() {
        GameManager before = GameManager.instance;
        PlayerPrefs.SetInt("popUp", 1);
        Host.Click("Pause");
        // Restart is reached through the pause panel. It resets popUp to 0, and a different
        // GameManager afterwards proves the level was built again.
        Host.Click("Restart");
        Assert.Equal(0, PlayerPrefs.GetInt("popUp"));
        Assert.Equal("Game_SceneParis", Application.loadedLevelName);
        Assert.NotSame(before, GameManager.instance);
    }

    [Fact]
    public void EndOfRunCountsDownThenReloads() {
        // 5.5 seconds gets past the start countdown, so the run is active when it ends.
        Host.Wait(5.5f);
        Host.Click("EndGame");
        Assert.True(gui.endGamePanel.activeSelf);
        Assert.False(gui.inGamePanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelPlayer"));
        GUIManager ending = gui;
        // gameActive is cleared, otherwise Watch would stop on its first check.
        GameManager.instance.gameActive = false;
        Assert.Equal(new[] { "4", "3", "2", "1", "0" }, Watch(() => ending.countdownFin, 5.1f));
        Assert.NotSame(ending, gui);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(7, 7)]
    public void EndOfRunWritesLevelPlayerOnceAndNeverBelowOne(int saved, int written) {
        PlayerPrefs.SetInt("LevelPlayer", saved);
        gui.showGUI(GUIState.EndGame);
        Assert.Equal(written, PlayerPrefs.GetInt("LevelPlayer"));
        PlayerPrefs.SetInt("LevelPlayer", -5);
        gui.showGUI(GUIState.EndGame);
        Assert.Equal(-5, PlayerPrefs.GetInt("LevelPlayer"));
    }

    [Fact]
    public void WinRaisesTheLevelOnceAndReloads() {
        PlayerPrefs.SetInt("LevelPlayer", 5);
        Host.Wait(5.5f);
        gui.showGUI(GUIState.Win);
        float endTime = DataManager.instance.temps;
        Assert.True(gui.winPanel.activeSelf);
        Assert.False(gui.inGamePanel.activeSelf);
        // LevelPlayer rises by one, from 5 to 6. The unchanged temps and level after the second
        // Win show that the win is handled only once.
        Assert.Equal(6, PlayerPrefs.GetInt("LevelPlayer"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedMission"));
        Assert.Contains(PlayerPrefs.GetString("CarteSelect"), new[] { "Paris", "PeriphSud", "PeriphNord", "A3" });
        Host.Wait(1);
        gui.showGUI(GUIState.Win);
        Assert.Equal(endTime, DataManager.instance.temps);
        Assert.Equal(6, PlayerPrefs.GetInt("LevelPlayer"));
        GUIManager winning = gui;
        GameManager.instance.gameActive = false;
        // After 4.9 more seconds the scene is still the same; 0.2 seconds later it has been
        // replaced.
        Host.Wait(4.9f);
        Assert.Same(winning, gui);
        Host.Wait(0.2f);
        Assert.NotSame(winning, gui);
        Assert.Equal("Game_SceneParis", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(18, "Game_SceneA3")]
    [InlineData(19, "Game_SceneParis")]
    public void WinReloadsTheLevelBelowTwentyElseTheParisScene(int level, string loaded) {
        PlayerPrefs.SetInt("LevelPlayer", level);
        Application.loadedLevelName = "Game_SceneA3";
        Host.Wait(5.5f);
        gui.showGUI(GUIState.Win);
        GameManager.instance.gameActive = false;
        Host.Wait(5.1f);
        Assert.Equal(loaded, Application.loadedLevelName);
        // LoadLevel sets timeSinceLevelLoad to 0, so a value under 1 shows the load happened
        // during the last frames.
        Assert.True(Time.timeSinceLevelLoad < 1);
    }

    [Theory]
    [InlineData(5, 1)]
    [InlineData(6, 2)]
    [InlineData(11, 2)]
    [InlineData(12, 3)]
    public void MissionTierComesFromTheLevelBeforeTheWin(int level, int tier) {
        PlayerPrefs.SetInt("LevelPlayer", level);
        gui.showGUI(GUIState.Win);
        Assert.Equal(tier, PlayerPrefs.GetInt("SelectedMission"));
    }

    [Fact]
    public void NextMissionGoesBackToTheMenuWhenAsked() {
        MissionManager missions = MissionManager.instance;
        // With the flag set, the nextMission click loads Menu and clears the flag.
        missions.nextToMapMenu = true;
        gui.showGUI(GUIState.Win);
        Assert.True(Host.Click("nextMission"));
        Assert.False(missions.nextToMapMenu);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void BonusPanelsShowAndHide() {
        gui.showGUI(GUIState.Combo);
        gui.showGUI(GUIState.maxVit);
        Assert.True(gui.Combo.activeSelf && gui.bonusMaxViteGameObj.activeSelf);
        // BonusVoieOppos is shown by hand, since no GUIState shows it here. Each desactiv call
        // should then hide one object.
        gui.bonusVoieOpposGameObj.SetActive(true);
        Host.Wait(Host.frameTime);
        gui.desactivCombo();
        gui.desactivMaxVit();
        gui.desactivVoieOppo();
        gui.desactivObjectifMiss();
        gui.desactivCount();
        gui.desactivPutYC();
        gui.desactivIngame();
        Assert.All(new[] { gui.Combo, gui.bonusMaxViteGameObj, gui.bonusVoieOpposGameObj, gui.objectMOn, gui.countGaMO, gui.putYourCardboard, gui.inGamePanel },
            panel => Assert.False(panel.activeSelf, panel.name));
        gui.activIngame();
        Assert.True(gui.inGamePanel.activeSelf);
    }

    [Fact]
    public void MissionObjectiveShowsOnceItIsPassed() {
        // MissionOnRoad alone leaves the objective hidden. It shows once passMiss is set, and it
        // carries currentJob as its Localize term.
        PlayerPrefs.SetInt("MissionOnRoad", 1);
        Host.Wait(Host.frameTime);
        Assert.False(gui.objectMOn.activeSelf);
        MissionManager.instance.currentJob = "Objectif_Vitesse";
        GameManager.instance.passMiss = true;
        Host.Wait(Host.frameTime);
        Assert.True(gui.objectMOn.activeSelf);
        Assert.Equal("Objectif_Vitesse", gui.objectMOn.GetComponent<I2.Loc.Localize>().Term);
    }

    [Fact]
    public void DataManagerKeepsTheRunsCounters() {
        // The keys are cleared before a reload, so the test sees DataManager install five keys
        // while loading.
        EncryptedPlayerPrefs.keys = null;
        Host.Load("Game_SceneParis");
        DataManager data = DataManager.instance;
        Assert.Equal(5, EncryptedPlayerPrefs.keys.Length);
        Assert.Equal(0, data.getScore());
        Host.Wait(6);
        Assert.True(data.getScore() > 0);
        Assert.Equal((int)PlayerController.instance.getDistanceTraveled(), data.getScore());
        // collisionsConta starts at 3, the car's maxCollisions. obstaclColliGui lowers it, while
        // obstacleCollision counts separately in getCollisionCount.
        Assert.Equal(3, data.collisionsConta);
        data.obstaclColliGui();
        Assert.Equal(2, data.collisionsConta);
        data.obstacleCollision();
        data.obstacleCollision();
        Assert.Equal(2, data.getCollisionCount());
        data.reset();
        Assert.Equal(0, data.getCollisionCount());
        Assert.Equal(Time.timeSinceLevelLoad, data.getTemps());
        Assert.Same(StaticData.instance.characterPrefab[1], data.getCharacterPrefab(1));
    }

    [Fact]
    public void PausedCoroutineKeepsTheTimeLeft() {
        // Time.time is set directly because Wait only adds to it. Started at 10 and now at 12, two
        // of the five seconds are gone, so 3 are left.
        Time.time = 12;
        CoroutineData coroutine = new CoroutineData { startTime = 10, duration = 5 };
        coroutine.calcuateNewDuration();
        Assert.Equal(3, coroutine.duration);
    }
}
