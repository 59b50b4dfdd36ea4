// UI strings by language (branch), category and entry; branch 0 is the source language (English).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BigOS.Localization
{
    [Serializable]
    public class VocabularyEntry
    {
        public string name;
        public string text;
    }

    [Serializable]
    public class VocabularyCategory
    {
        public List<VocabularyEntry> currentEntries = new List<VocabularyEntry>();
    }

    [Serializable]
    public class VocabularyBranch
    {
        public List<VocabularyCategory> categories = new List<VocabularyCategory>();
    }

    public class VocabularyCore : ScriptableObject
    {
        /// <summary>One branch per language index (EnumUtility order), each laid out like the source branch.</summary>
        public List<VocabularyBranch> branches = new List<VocabularyBranch>();

        public VocabularyBranch GetSourceBranch()
        {
            return branches[0];
        }

        /// <summary>The entry's text in that language; an absent or empty translation falls back to the source text.</summary>
        public string GetGlobalEntry(int languageIndex, int categoryIndex, int entryIndex)
        {
            if (languageIndex > 0 && languageIndex < branches.Count)
            {
                var entries = branches[languageIndex].categories.Count > categoryIndex ? branches[languageIndex].categories[categoryIndex].currentEntries : null;
                if (entries != null && entryIndex < entries.Count && !string.IsNullOrEmpty(entries[entryIndex].text))
                {
                    return entries[entryIndex].text;
                }
            }
            return GetSourceBranch().categories[categoryIndex].currentEntries[entryIndex].text;
        }
    }
}
