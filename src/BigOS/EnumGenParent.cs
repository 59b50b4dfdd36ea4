// BigOS small shared types: inspector list entries named for the enum generator, languages, button states.
using System;

namespace BigOS
{
    /// <summary>An inspector list entry; its name is the member the enum generator makes for it.</summary>
    [Serializable]
    public class EnumGenParent
    {
        public string name;
    }

    /// <summary>Languages Steam can report, each valued at its LocalizationLanguagesEnum index
    /// (EnumUtility.GetIndex); Thai has no localization and lies past the end.</summary>
    public enum SupportedLanguage
    {
        English = 0,
        Polsih = 1,
        German = 2,
        Chinese = 3,
        Japanese = 5,
        French = 7,
        Korean = 8,
        Russian = 10,
        Spanish = 11,
        Thai = 12
    }

    public class ReflexiveButton
    {
        public enum ReflexiveButtonState
        {
            Unavailable,
            PerkOwned,
            AffordableUpgrade
        }
    }
}
