/*
 * Switches the menu between its six panels. Every public method passes one of them to show, which
 * activates that panel and deactivates the other five. Awake stores the component in instance so
 * that other scripts can call these methods.
 */
using UnityEngine;

/// <summary>
/// Menu singleton holding one panel a menu screen; each method shows one panel and hides the others.
/// </summary>
public class NGUIManager : MonoBehaviour {
    public static NGUIManager instance;

    public GameObject title;
    public GameObject select;
    public GameObject option;
    public GameObject shop;
    public GameObject carte;
    public GameObject credit;

    public void Awake() {
        instance = this;
    }

    private void show(GameObject panel) {
        // Each of the six fields must be set, as BuildMenu does, or SetActive fails on null.
        // Panels not in this array keep their state.
        foreach (GameObject p in new GameObject[] { title, select, option, shop, carte, credit }) {
            p.SetActive(p == panel);
        }
    }

    public void returnToTitle() { show(title); }
    public void returnToTitleMenuOption() { show(title); }
    public void activateSelectMode() { show(select); }
    public void returnToSelectMode() { show(select); }
    public void activateOption() { show(option); }
    public void backTOption() { show(option); }
    public void activateShopMode() { show(shop); }
    public void activateCarte() { show(carte); }
    public void returnCarte() { show(carte); }
    public void activateCredit() { show(credit); }
}
