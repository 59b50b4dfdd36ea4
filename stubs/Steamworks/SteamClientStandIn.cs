// Stands in for the Steam client's state: settings (persona name, game language) and the in-memory stores of achievements, stats and images.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamClientStandIn
    {
        public class Achievement
        {
            public string Name;
            public string Description;
            public int Icon;
        }

        public static string PersonaName = "Player";
        public static string GameLanguage = "english";
        public static readonly Dictionary<string, Achievement> Achievements = new Dictionary<string, Achievement>();
        public static readonly Dictionary<int, KeyValuePair<uint, byte[]>> Images = new Dictionary<int, KeyValuePair<uint, byte[]>>();
        public static readonly HashSet<string> Unlocked = new HashSet<string>();
        public static readonly HashSet<string> Stored = new HashSet<string>();
        public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        public static readonly Dictionary<string, int> StoredStats = new Dictionary<string, int>();

        // Defines an achievement; with a width and top-row-first RGBA32 bytes it also registers its icon (handle > 0).
        public static void DefineAchievement(string id, string name, string description, uint iconWidth = 0, byte[] iconRGBA = null)
        {
            int icon = 0;
            if (iconWidth > 0 && iconRGBA != null)
            {
                icon = Images.Count + 1;
                Images[icon] = new KeyValuePair<uint, byte[]>(iconWidth, iconRGBA);
            }
            Achievements[id] = new Achievement { Name = name, Description = description, Icon = icon };
        }

        public static void Reset()
        {
            PersonaName = "Player";
            GameLanguage = "english";
            Achievements.Clear();
            Images.Clear();
            Unlocked.Clear();
            Stored.Clear();
            Stats.Clear();
            StoredStats.Clear();
        }
    }
}
