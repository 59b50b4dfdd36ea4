// The scene's platform part: the achievements as the Steam backend holds them (names, descriptions, icons)
// and a 3D backdrop whose material textures a graphics bundle may replace by name.
using Steamworks;
using UnityEngine;

public static partial class GameScene
{
    static void CreatePlatform()
    {
        foreach (var a in new[] { ("ACH_LEVEL_3", "Regular", "Reach level 3."), ("ACH_EXPERIENCE_100", "Good listener", "Gain 100 experience."),
            ("ACH_WELCOME", "Welcome", "Confirm the age notice.") })
        {
            // A 1x2 icon, top row first as Steam hands it over: white above black.
            if (!SteamClientStandIn.Achievements.ContainsKey(a.Item1))
                SteamClientStandIn.DefineAchievement(a.Item1, a.Item2, a.Item3, 1, new byte[] { 255, 255, 255, 255, 0, 0, 0, 255 });
        }
        Material material = new Material(Shader.Find("Standard")) { name = "Backdrop3D" };
        material.SetTexture("_Albedo", Content.placeholderTexture);
        material.SetTexture("_Normal", new Texture2D(4, 4) { name = "PlaceholderNormal" });
        GameObject backdrop = Obj("Backdrop3D");
        backdrop.AddComponent<Renderer>().sharedMaterial = material;
        backdrop.AddComponent<AssetBundleResolver>();
    }
}
