using UnityEngine;
using Steamworks;

/// <summary>
/// Steam image and achievement text helpers: Steam hands images over top row first, so they are
/// flipped before use as a texture.
/// </summary>
public static class SteamGetAvatarImage
{
    public static void GetAchievementNameAndDesc(string apiName, out string name, out string desc)
    {
        name = SteamUserStats.GetAchievementDisplayAttribute(apiName, "name");
        desc = SteamUserStats.GetAchievementDisplayAttribute(apiName, "desc");
    }

    public static Texture2D FlipTexture(Texture2D original)
    {
        int width = original.width, height = original.height;
        Color[] source = original.GetPixels();
        Color[] rows = new Color[source.Length];
        for (int y = 0; y < height; y++)
        {
            System.Array.Copy(source, y * width, rows, (height - 1 - y) * width, width);
        }
        Texture2D flipped = new Texture2D(width, height);
        flipped.SetPixels(rows);
        flipped.Apply();
        return flipped;
    }
}
