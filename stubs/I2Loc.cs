// Stand-in for I2 Localization: the Localize component's term and the language manager that the
// game scripts ask.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc {
    public class Localize : MonoBehaviour { public string Term; }

    public static class LocalizationManager {
        /// <summary>The languages of the game's language source, filled as the scene loads it.</summary>
        public static readonly List<string> languages = new List<string>();
        public static string CurrentLanguage;

        public static bool HasLanguage(string language) { return languages.Contains(language); }
    }
}
