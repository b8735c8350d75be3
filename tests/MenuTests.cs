/*
 * Tests drive the menu through Host by clicking named buttons and setting popups and toggles. They
 * then check which panel is visible, what PlayerPrefs holds and which level is loaded. Some also
 * check that the player car object survives scene changes. Parallel runs are disabled because
 * every test shares global state: PlayerPrefs, NGUIManager.instance and the loaded level.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests {
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with empty prefs and a
    /// freshly loaded Menu. Prefs are cleared before the load so the scene starts up seeing none.
    /// </summary>
    public MenuTests() {
        PlayerPrefs.DeleteAll();
        Host.Load("Menu");
    }

    /// <summary>
    /// Single throws unless exactly one of the six panels is active, so every check also proves the
    /// panels don't overlap.
    /// </summary>
    private static string Shown() {
        NGUIManager menu = NGUIManager.instance;
        return new[] { menu.title, menu.select, menu.option, menu.shop, menu.carte, menu.credit }.Single(p => p.activeSelf).name;
    }

    /// <summary>
    /// Fails if no scene object has this name or more than one does.
    /// </summary>
    private static GameObject Named(string name) {
        return GameObject.sceneObjects.Single(o => o.name == name);
    }

    [Fact]
    public void NavigationButtonsShowTheirPanelOnly() {
        // Each pair is a button and the panel expected after it. Order matters because each click
        // starts where the last left off: "backcredit" returns to Panel_Option because credits
        // were opened from options.
        string[][] steps = {
            new[] { "Play", "Panel_Select" }, new[] { "Back", "Panel_Title" }, new[] { "Option", "Panel_Option" },
            new[] { "credit", "Panel_Credit" }, new[] { "backcredit", "Panel_Option" }, new[] { "backOption", "Panel_Title" },
            new[] { "Shop", "Panel_Shop" }, new[] { "MainMenu", "Panel_Title" }, new[] { "Shop", "Panel_Shop" },
            new[] { "backToCarte", "Panel_Carte" }, new[] { "backSelect", "Panel_Select" }
        };
        foreach (string[] step in steps) {
            // The button name is the failure message, so a click that found nothing says which
            // one.
            Assert.True(Host.Click(step[0]), step[0]);
            Assert.Equal(step[1], Shown());
        }
    }

    [Theory]
    [InlineData("easy", 1)]
    [InlineData("medium", 2)]
    [InlineData("hard", 3)]
    public void DifficultyIsStored(string button, int level) {
        Host.Click("Play");
        Host.Click(button);
        // Buttons map to levels 1 to 3, and choosing one also sets popUp without leaving the
        // select panel.
        Assert.Equal(level, PlayerPrefs.GetInt("DifficultyLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("popUp"));
        Assert.Equal("Panel_Select", Shown());
    }

    [Fact]
    public void EndlessMapMenuLocksTheMapsWithoutTheirFlag() {
        // Set beforehand so the test can show that opening the map menu resets it to 0.
        PlayerPrefs.SetInt("MissionOnRoad", 1);
        Host.Click("Play");
        Host.Click("Infini");
        Assert.Equal("Panel_Carte", Shown());
        Assert.Equal(0, PlayerPrefs.GetInt("MissionOnRoad"));
        // The constructor cleared every flag, so each of these maps must be unclickable and show
        // the lock sprite. A click on one reports false and loads nothing.
        foreach (string name in new[] { "bouton_A3", "bouton_A4", "bouton_PeriphNord", "bouton_PeriphSud", "bouton_A12-A13", "bouton_A14" }) {
            Assert.Equal(ClickType.None, Named(name).GetComponent<GUIClickEventReceiver>().clickType);
            Assert.Equal("bouton_lock", Named(name).GetComponent<UISprite>().spriteName);
            Assert.False(Host.Click(name), name);
        }
        Assert.Equal("Menu", Application.loadedLevelName);

        // A flag set since unlocks its map the next time the map menu opens.
        PlayerPrefs.SetInt("Carte4", 1);
        // Leaving and reopening the menu rereads the flags. Carte4 unlocks A3 only, so A12-A13
        // stays locked.
        Host.Click("backSelect");
        Host.Click("Infini");
        Assert.Equal("bouton", Named("bouton_A3").GetComponent<UISprite>().spriteName);
        Assert.False(Host.Click("bouton_A12-A13"));
        Assert.True(Host.Click("bouton_A3"));
        Assert.Equal("A3", PlayerPrefs.GetString("CarteSelect"));
    }

    [Theory]
    [InlineData("bouton_Paris", "", "Paris", "cubeMapParis")]
    [InlineData("bouton_PeriphSud", "Carte3", "PeriphSud", "cubeMapPeriphSud")]
    [InlineData("bouton_PeriphNord", "Carte5", "PeriphNord", "cubeMapPeriphNord")]
    [InlineData("bouton_A3", "Carte4", "A3", "cubeMapForet")]
    [InlineData("bouton_A4", "Carte2", "A4", "cubeMapTunnel")]
    [InlineData("sameWay", "", "A4", "cubeMapTunnel")]
    public void MapChoiceKeepsTheCarAndLoadsTheGame(string button, string flag, string map, string cubeMap) {
        PlayerPrefs.SetInt(flag, 1);
        // The car is taken in the Menu scene so the test can check it is the same and only Player
        // object after the game level loads.
        GameObject playerCar = GameObject.FindWithTag("Player");
        Host.Click("Play");
        Host.Click("Infini");
        Assert.True(Host.Click(button));
        Assert.Equal("Game_SceneParis", Application.loadedLevelName);
        Assert.Same(playerCar, GameObject.FindGameObjectsWithTag("Player").Single());
        // Reflection reads the Car field named by cubeMap and expects that exact texture on the
        // material's _Cube slot.
        Assert.Same(typeof(Car).GetField(cubeMap).GetValue(playerCar.GetComponent<Car>()), playerCar.GetComponent<Renderer>().material.GetTexture("_Cube"));
        Assert.Equal(map, PlayerPrefs.GetString("CarteSelect"));
        Assert.Equal(3, PlayerPrefs.GetInt("choixSens"));
    }

    [Fact]
    public void MissionRunLoadsTheGameOnARandomMap() {
        // Set to 1 so the test can show that starting a mission clears it.
        PlayerPrefs.SetInt("popUp", 1);
        Host.Click("Play");
        Host.Click("MissionsGui");
        Assert.Equal(0, PlayerPrefs.GetInt("popUp"));
        Assert.Equal(1, PlayerPrefs.GetInt("MissionOnRoad"));
        // The map is random, so only membership in these three is checked.
        Assert.Contains(PlayerPrefs.GetString("CarteSelect"), new[] { "PeriphSud", "PeriphNord", "A3" });
        Assert.Equal("Game_SceneParis", Application.loadedLevelName);
    }

    [Fact]
    public void GarageAndMenuKeepTheCar() {
        GameObject playerCar = GameObject.FindWithTag("Player");
        Host.Click("Garage");
        Assert.Equal("Garage", Application.loadedLevelName);
        // In the Garage the carried-over car is the only scene object.
        Assert.Same(playerCar, GameObject.sceneObjects.Single());

        // The game level is loaded directly so the return to the menu through Pause can be checked
        // with its own car.
        Host.Load("Game_SceneParis");
        playerCar = GameObject.FindWithTag("Player");
        Host.Click("Pause");
        Host.Click("Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Same(playerCar, GameObject.FindGameObjectsWithTag("Player").Single());
    }

    [Fact]
    public void SettingsAreSaved() {
        Host.Popup("French");
        Assert.Equal("French", PlayerPrefs.GetString("LangageSelect"));
        Assert.Equal("French", LocalizationManager.CurrentLanguage);
        // Toggles are saved as the strings "oui" and "non", not as numbers.
        Host.Toggle("bruitage", false);
        Host.Toggle("Musique", false);
        Host.Toggle("Vibreur", true);
        Assert.Equal("non", PlayerPrefs.GetString("bruitage"));
        Assert.Equal("non", PlayerPrefs.GetString("Musique"));
        Assert.Equal("oui", PlayerPrefs.GetString("Vibreur"));
    }

    [Fact]
    public void LanguagePopupSkipsNoneAndSavesAnUnknownLanguageOnly() {
        // English is set first so the test can show an unknown language is saved without changing
        // the current one.
        LocalizationManager.CurrentLanguage = "English";
        Host.Popup("None");
        Assert.Equal("", PlayerPrefs.GetString("LangageSelect"));
        Host.Popup("Klingon");
        Assert.Equal("Klingon", PlayerPrefs.GetString("LangageSelect"));
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void TutorialOpensAndCloses() {
        Assert.True(Host.Click("tutorial"));
        GameObject tuto = GameObject.FindWithTag("tuto");
        // The null-conditional turns a missing tagged object into a failed Equal instead of an
        // exception.
        Assert.Equal("Panel_Tuto", tuto?.name);
        Assert.True(Host.Click("backTuto"));
        // The reference taken before closing is checked, because FindWithTag doesn't find inactive
        // objects.
        Assert.False(tuto.activeSelf);
    }
}
