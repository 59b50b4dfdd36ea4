/*
 * Maps the Steam client's current game language to a SupportedLanguage value once at startup and
 * stores it in a static field for other code to read. When Steam is not initialized, or the
 * language has no matching case, the field keeps its previous value, which is 0 at first.
 */
using Steamworks;
using BigOS;
using UnityEngine;

public class SwitchLanguageBasedOnSteamAtFirstRun : MonoBehaviour {
    /// <summary>
    /// Being static, the value outlives this component and is shared by every instance.
    /// </summary>
    public static int steamBaseLanguage = 0;

    void Start() {
        if (!SteamManager.Initialized) {
            Debug.Log("Steam was not initialized to affect language change");
            return;
        }

        // Steam returns its API language names, so Korean arrives as "koreana".
        string steamLanguage = SteamApps.GetCurrentGameLanguage();
        Debug.Log("Detected steam language as: " + steamLanguage);
        switch (steamLanguage) {
            case "english":
                Debug.Log("set language to english");
                steamBaseLanguage = (int)SupportedLanguage.English;
                break;
            case "polish":
                Debug.Log("set language to polish");
                steamBaseLanguage = (int)SupportedLanguage.Polsih;
                break;
            // Simplified and traditional Chinese both map to the single Chinese value.
            case "schinese":
            case "tchinese":
                Debug.Log("set language to chinese");
                steamBaseLanguage = (int)SupportedLanguage.Chinese;
                break;
            case "japanese":
                Debug.Log("set language to japanese");
                steamBaseLanguage = (int)SupportedLanguage.Japanese;
                break;
            case "koreana":
                Debug.Log("set language to korean");
                steamBaseLanguage = (int)SupportedLanguage.Korean;
                break;
            case "thai":
                Debug.Log("set language to thai");
                steamBaseLanguage = (int)SupportedLanguage.Thai;
                break;
            case "russian":
                Debug.Log("set language to russian");
                steamBaseLanguage = (int)SupportedLanguage.Russian;
                break;
            case "german":
                Debug.Log("set language to german");
                steamBaseLanguage = (int)SupportedLanguage.German;
                break;
            case "french":
                Debug.Log("set language to french");
                steamBaseLanguage = (int)SupportedLanguage.French;
                break;
            case "spanish":
                Debug.Log("set language to spanish");
                steamBaseLanguage = (int)SupportedLanguage.Spanish;
                break;
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
