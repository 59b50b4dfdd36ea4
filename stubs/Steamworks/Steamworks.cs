// Stands in for Steamworks.NET's SteamUserStats, SteamUtils, SteamApps and SteamFriends over SteamClientStandIn's memory.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        /// <summary>
        /// Accepts any name, unlike Steam, which returns false for an API name that is not a
        /// defined achievement.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            SteamClientStandIn.Unlocked.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            return SteamClientStandIn.Unlocked.Remove(pchName);
        }

        public static bool GetStat(string pchName, out int pData)
        {
            return SteamClientStandIn.Stats.TryGetValue(pchName, out pData);
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamManager.Initialized) return false;
            SteamClientStandIn.Stats[pchName] = nData;
            return true;
        }

        // Commits the unlocked achievements and the stats.
        public static bool StoreStats()
        {
            if (!SteamManager.Initialized) return false;
            SteamClientStandIn.Stored.Clear();
            SteamClientStandIn.Stored.UnionWith(SteamClientStandIn.Unlocked);
            SteamClientStandIn.StoredStats.Clear();
            foreach (var stat in SteamClientStandIn.Stats) SteamClientStandIn.StoredStats[stat.Key] = stat.Value;
            return true;
        }

        public static int GetAchievementIcon(string pchName)
        {
            SteamClientStandIn.Achievement a;
            return SteamClientStandIn.Achievements.TryGetValue(pchName, out a) ? a.Icon : 0;
        }

        /// <summary>
        /// Knows only "name" and "desc", so "hidden" gives an empty string, unlike Steam, which
        /// answers it with "0" or "1".
        /// </summary>
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            SteamClientStandIn.Achievement a;
            if (!SteamClientStandIn.Achievements.TryGetValue(pchName, out a)) return "";
            if (pchKey == "name") return a.Name;
            if (pchKey == "desc") return a.Description;
            return "";
        }
    }

    public static class SteamUtils
    {
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = pnHeight = 0;
            KeyValuePair<uint, byte[]> image;
            if (!SteamClientStandIn.Images.TryGetValue(iImage, out image)) return false;
            pnWidth = image.Key;
            pnHeight = (uint)(image.Value.Length / 4 / image.Key);
            return true;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            KeyValuePair<uint, byte[]> image;
            if (!SteamClientStandIn.Images.TryGetValue(iImage, out image) || nDestBufferSize < image.Value.Length) return false;
            Array.Copy(image.Value, pubDest, image.Value.Length);
            return true;
        }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage()
        {
            return SteamClientStandIn.GameLanguage;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamClientStandIn.PersonaName;
        }
    }
}
