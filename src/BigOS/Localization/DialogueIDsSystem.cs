// Dialogue text and stage directions by dialogue id and language; table 0 is the source language (English).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BigOS.Localization.DialogueSystem
{
    [Serializable]
    public class DialogueEntry
    {
        public string content;
        public string directions;
    }

    /// <summary>A dialogue line as stored in a language table: its id plus the entry.</summary>
    [Serializable]
    public class DialLocEntry : DialogueEntry
    {
        public uint id;
    }

    [Serializable]
    public class DialogueLanguageTable
    {
        public List<DialLocEntry> entries = new List<DialLocEntry>();
    }

    public class DialogueIDsSystem : ScriptableObject
    {
        /// <summary>One table per language index (EnumUtility order).</summary>
        public List<DialogueLanguageTable> languages = new List<DialogueLanguageTable>();

        public string GetContentByIdAndLanguage(uint id, int languageIndex)
        {
            return GetEntireDialogueEntry(id, languageIndex).content;
        }

        /// <summary>The line in that language; a line missing there (or with empty content) falls back to the source line.</summary>
        public DialogueEntry GetEntireDialogueEntry(uint id, int languageIndex)
        {
            if (languageIndex > 0 && languageIndex < languages.Count)
            {
                var entry = languages[languageIndex].entries.Find(e => e.id == id);
                if (entry != null && !string.IsNullOrEmpty(entry.content))
                {
                    return entry;
                }
            }
            return GetEntireSourceDialogueEntry(id);
        }

        /// <summary>The source-language line; an unknown id gives a line showing its signature.</summary>
        public DialLocEntry GetEntireSourceDialogueEntry(uint id)
        {
            var entry = languages[0].entries.Find(e => e.id == id);
            if (entry == null)
            {
                Debug.LogWarning("Dialogue id " + id.ToSignature() + " has no source entry");
                entry = new DialLocEntry { id = id, content = id.ToSignature(), directions = "" };
            }
            return entry;
        }
    }
}
