using UnityEngine;

/// <summary>
/// On each map button tagged choixInfini: shows the button locked or usable.
/// </summary>
public class ActiveOrLockBCarte : MonoBehaviour {
    public bool missEnable;
    public UISprite uiTarget;

    /// <summary>
    /// Set, missEnable locks the button: disabled sprite, collider off; clear, the button is usable.
    /// </summary>
    public void FonctionLock() {
        UIButton button = GetComponent<UIButton>();
        uiTarget.spriteName = missEnable ? button.disabledSprite : button.normalSprite;
        GetComponent<BoxCollider>().enabled = !missEnable;
    }
}
