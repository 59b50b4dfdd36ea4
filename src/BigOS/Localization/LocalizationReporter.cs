// Renders a localized format string (a vocabulary entry in the selected language) with formattingData into its Text.
using Medicine;
using UnityEngine;
using UnityEngine.UI;

namespace BigOS.Localization
{
    [RequireComponent(typeof(Text))]
    public class LocalizationReporter : MonoBehaviour
    {
        [Inject.Single] VocabularyAccess vocabularyAccess => RuntimeHelpers.Singleton<VocabularyAccess>.GetInstance();

        [SerializeField] private LocalizationCategoriesEnum category = LocalizationCategoriesEnum.UIGeneral;
        /// <summary>Entry index within the category; its text is a format such as "Level {0}".</summary>
        [SerializeField] private int entryIndex;
        /// <summary>Values for the format's slots {0}, {1}, ...</summary>
        public string[] formattingData = new string[1];

        public void FormatText()
        {
            GetComponent<Text>().text = string.Format(vocabularyAccess.GetStringLegacy(category, entryIndex), formattingData);
        }
    }
}
