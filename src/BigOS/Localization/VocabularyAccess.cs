/*
 * Registers itself as the scene-wide VocabularyAccess and turns localization requests into index
 * lookups. Enum values become language, category and entry indices for a VocabularyCore, while
 * dialogue ids plus a language go to a DialogueIDsSystem. Methods without a language argument read
 * the language selected in the LocalizationCore on every call, so changing the selection there
 * changes their results with no extra step.
 */
using System.Collections.Generic;
using BigOS.Localization.DialogueSystem;
using Medicine;
using UnityEngine;
using UnityEngine.Serialization;

namespace BigOS.Localization
{
    /// <summary>
    /// Order -1 makes Unity call this component's OnEnable before those of scripts at the default
    /// order 0, so its singleton registration happens before theirs.
    /// </summary>
    [Register.Single]
    [DefaultExecutionOrder(-1)]
    public class VocabularyAccess : MonoBehaviour
    {
        void OnEnable()
        {
            RuntimeHelpers.Singleton<VocabularyAccess>.RegisterInstance(this);
        }
        void OnDisable()
        {
            RuntimeHelpers.Singleton<VocabularyAccess>.UnregisterInstance(this);
        }
        [FormerlySerializedAs("localizationManagerDefinition")] [SerializeField] private VocabularyCore vocabularyCore;
        [SerializeField] private LocalizationCore _localizationCore;
        [SerializeField] private DialogueIDsSystem dialogueIDsSystem;


        /// <summary>
        /// Converts the currently selected language to the enum and delegates to the two-argument
        /// overload.
        /// </summary>
        public string GetString<T>(T anyLocEnum)
        {
            return GetString(anyLocEnum, _localizationCore.SelectedLanguage.ConvertTo_LocalizationLanguagesEnum());
        }
        public string GetString<T>(T anyLocEnum, LocalizationLanguagesEnum language)
        {
            System.Type type = anyLocEnum.GetType();


            // A non-enum value is only logged; the method does not return here, so the lookup
            // below still runs with it.
            if (!type.IsEnum)
            {
                Debug.LogError($"{type}" + " was not passed to localization because it's a " + type + ". Enum was expected");
            }

            // Both the category and the entry index are derived from the enum value itself; with
            // the language index they select one string from the vocabulary.
            var locCategoriesEnum = anyLocEnum.LocalizationEnumBelongsToCategory();
            return vocabularyCore.GetGlobalEntry(language.GetIndex(), locCategoriesEnum.GetIndex(),
                anyLocEnum.ReturnIndexOfUnknownLocEnum());
        }

        /// <summary>
        /// Legacy method that shouldn't be used but is kept for old code that uses this method. You should send language enum and category enum that are generated as static code via reworked xml system
        /// </summary>
        /// <param name="category"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetStringLegacy(LocalizationCategoriesEnum category,int index)
        {
            // Unlike the enum-based overloads, the selected language is passed as stored, without
            // conversion, and the caller supplies a raw entry index.
            return vocabularyCore.GetGlobalEntry(_localizationCore.SelectedLanguage, category.GetIndex(), index);
        }

        public string GetStringAdvanced(LocalizationLanguagesEnum language, LocalizationCategoriesEnum category, int entryIndex)
        {
            return vocabularyCore.GetGlobalEntry(language.GetIndex(), category.GetIndex(), entryIndex);
        }
        


        public string GetDialogueString(uint id, bool trimmed = false)
        {
            var localizedBasedOnLanguage = dialogueIDsSystem.GetContentByIdAndLanguage(id, _localizationCore.SelectedLanguage);

            if (trimmed == false)
            {
                return localizedBasedOnLanguage;
            }
            else
            {
                // Trim strips any mix of ASCII and ideographic full stops, spaces and carriage
                // returns from both ends only, e.g. " Hello.\r" becomes "Hello" while "a. b."
                // becomes "a. b".
                return localizedBasedOnLanguage.Trim('.', '.', ' ', '。', '。', '\r');
            }
        }

        public string GetDirectionsString(uint id)
        {
            return dialogueIDsSystem.GetEntireDialogueEntry(id, _localizationCore.SelectedLanguage).directions;
        }

        public string GetDialogueString(uint id, LocalizationLanguagesEnum language)
        {
            return dialogueIDsSystem.GetContentByIdAndLanguage(id, language.GetIndex());
        }
        /// <summary>
        /// Use if you want all entrie's directions or localized content
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DialogueEntry GetEntireDialogueEntry(uint id, LocalizationLanguagesEnum language)
        {
            return dialogueIDsSystem.GetEntireDialogueEntry(id, language.GetIndex());
        }
        public DialLocEntry GetSourceDialogueEntry(uint id)
        {
            return dialogueIDsSystem.GetEntireSourceDialogueEntry(id);
        }


        /// <summary>
        /// Always reads language index 0, whatever language is selected.
        /// </summary>
        public string GetDialogueStringEnglish(uint id)
        {
            return dialogueIDsSystem.GetContentByIdAndLanguage(id, 0);
        }

        /// <summary>
        /// Walks the source branch's category at the enum's index and returns each entry's name in
        /// stored order; an index outside categories throws.
        /// </summary>
        public List<string> GetNamesOfEntriesInCategory(LocalizationCategoriesEnum categoryEnum)
        {
            var sourceBranch = vocabularyCore.GetSourceBranch();
            List<string> entries = new List<string>();
            foreach (var entry in sourceBranch.categories[categoryEnum.GetIndex()].currentEntries)
            {
                entries.Add(entry.name);
            }

            return entries;

        }
    }
}
