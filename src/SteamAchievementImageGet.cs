using UnityEngine;
using Steamworks;

/// <summary>
/// Reads an achievement icon from Steam as RGBA pixels and passes a texture to the callback, or
/// (null, -1) when no handle is obtained.
/// </summary>
public class SteamAchievementImageGet
{
    public static void GetAchievementIcon(System.Action<Texture2D, int> callback, string achievementId, int index)
    {
        // Get achievement icon handle
        int iconHandle = 0;
        // Up to 100 immediate retries, because Steam returns 0 while the icon is not loaded yet.
        for (int attempts = 0; iconHandle <= 0 && attempts < 100; ++attempts)
        {
            iconHandle = SteamUserStats.GetAchievementIcon(achievementId);
        }

        // Check if the handle is valid
        if (iconHandle <= 0)
        {
            callback(null, -1);
            return;
        }

        // Get image size
        uint width;
        uint height;
        SteamUtils.GetImageSize(iconHandle, out width, out height);

        // Check if size is valid
        if (width > 0 && height > 0)
        {
            // Declare image buffer and get its data
            byte[] image = new byte[(int)width * (int)height * 4];
            SteamUtils.GetImageRGBA(iconHandle, image, image.Length);

            // Set values to the texture
            Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
            texture.LoadRawTextureData(image);

            // Flip image and return the texture through the callback method
            callback.Invoke(SteamGetAvatarImage.FlipTexture(texture),index);
        }
    }
}
