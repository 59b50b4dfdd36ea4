// The selected language (an index in EnumUtility order, 0 = English), kept in PlayerPrefs; a change raises onLanguageChanged.
using UnityEngine;
using UnityEngine.Events;

namespace BigOS.Localization
{
    public class LocalizationCore : MonoBehaviour
    {
        const string PrefsKey = "SelectedLanguage";

        /// <summary>Raised after SelectedLanguage changes; the scene wires DialogueUI.PerformLanguageRefresh here.</summary>
        public UnityEvent onLanguageChanged = new UnityEvent();

        private int selected = -1;
        private bool firstRunChecked;

        public int SelectedLanguage
        {
            get
            {
                if (selected < 0)
                {
                    selected = PlayerPrefs.HasKey(PrefsKey) ? PlayerPrefs.GetInt(PrefsKey) : SwitchLanguageBasedOnSteamAtFirstRun.steamBaseLanguage;
                }
                return selected;
            }
            set
            {
                bool changed = value != SelectedLanguage;
                selected = value;
                PlayerPrefs.SetInt(PrefsKey, value);
                PlayerPrefs.Save();
                if (changed)
                {
                    Debug.Log("Language set to " + EnumUtility.ConvertTo_LocalizationLanguagesEnum(value));
                    onLanguageChanged.Invoke();
                }
            }
        }

        /// <summary>
        /// SwitchLanguageBasedOnSteamAtFirstRun sets steamBaseLanguage in its Start, so the first run's
        /// language is settled (and saved) in the first Update, after every Start of the scene.
        /// </summary>
        void Update()
        {
            if (firstRunChecked)
            {
                return;
            }
            firstRunChecked = true;
            if (!PlayerPrefs.HasKey(PrefsKey))
            {
                SelectedLanguage = SwitchLanguageBasedOnSteamAtFirstRun.steamBaseLanguage;
            }
        }
    }
}
