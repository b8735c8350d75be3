// Stand-in for the NGUI interface library: only the widget members that the game scripts and the
// example host use.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }

public class UIButton : MonoBehaviour {
    public string normalSprite;
    public string disabledSprite;
}

public class UISprite : MonoBehaviour { public string spriteName; }

public class UIPopupList : MonoBehaviour { public string value; }

public class UIToggle : MonoBehaviour {
    /// <summary>The toggle whose change is being handled.</summary>
    public static UIToggle current;
    public bool value;
}
