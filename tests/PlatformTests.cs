// Steam (achievements, stats, persona, language), localization, voice acting and content bundles, through the example's scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BigOS;
using BigOS.Localization;
using Live2D.Cubism.Rendering;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// xUnit makes a new instance for each test and disposes it afterwards, so calling Dispose from the
/// constructor resets the shared static state both before and after every test.
/// </summary>
public class PlatformTests : IDisposable
{
    /// <summary>
    /// Goes from the title through StartGame, the age notice and the pause menu, then two dialogue
    /// clicks.
    /// </summary>
    static readonly string[] FirstGame = { "frames 10", "click", "press StartGame", "wait 2", "press AgeOK", "press Resume", "click", "wait 3", "click", "wait 3" };

    public PlatformTests() => Dispose();

    public void Dispose()
    {
        // Both are static and would otherwise carry one test's settings into the next.
        SteamClientStandIn.Reset();
        SwitchLanguageBasedOnSteamAtFirstRun.steamBaseLanguage = 0;
    }

    /// <summary>A temp data folder holding zip bundles: file (without the Linux suffix) -> entries "name.png"/"name.wav"; null entries = not a zip.</summary>
    static string DataWith(bool linuxNames, params (string file, string[] entries)[] bundles)
    {
        // A Guid gives each call its own folder, so parallel or repeated tests never share
        // bundles.
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (var b in bundles)
        {
            string path = Path.Combine(dir, b.file + (linuxNames ? "_linux" : "") + ".bundle");
            // A plain text file under a bundle name is used where the load must fail.
            if (b.entries == null) { File.WriteAllText(path, "not a bundle"); continue; }
            using ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create);
            foreach (string e in b.entries)
                using (Stream s = zip.CreateEntry(e).Open()) { byte[] d = e.EndsWith(".png") ? Png(64, 32) : Wav(); s.Write(d, 0, d.Length); }
        }
        return dir;
    }

    /// <summary>
    /// Single throws unless exactly one Image, inactive ones included, is named Logo.
    /// </summary>
    static Image Logo => Object.FindObjectsOfType<Image>(true).Single(i => i.gameObject.name == "Logo");

    /// <summary>Starts a game on data, keeping what it prints while the scene loads (the bundles are looked for then).</summary>
    static GameRun Start(string data, out string log)
    {
        // The console is redirected for the GameRun construction only. The finally block restores
        // it even if construction throws, and hands back what was printed.
        TextWriter console = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { return new GameRun(data); }
        finally { Console.SetOut(console); log = writer.ToString(); }
    }

    static bool OnLinux => Application.platform == RuntimePlatform.LinuxPlayer;

    static byte[] Png(int w, int h)
    {
        // A 33-byte buffer: a fixed 16-byte header, then width and height as 4-byte values, all
        // other bytes zero. Png(64, 32) is where the 64-pixel widths asserted below come from.
        byte[] b = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
        // BitConverter follows the machine's byte order, and reversing puts the most significant
        // byte first on a little-endian machine.
        BitConverter.GetBytes(w).Reverse().ToArray().CopyTo(b, 16);
        BitConverter.GetBytes(h).Reverse().ToArray().CopyTo(b, 20);
        return b;
    }

    static byte[] Wav()
    {
        var m = new MemoryStream();
        var w = new BinaryWriter(m);
        // Writes a short fixed header followed by 200 zero bytes of sample data.
        w.Write("RIFF".ToCharArray()); w.Write(236); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
        w.Write(22050); w.Write(44100); w.Write((short)2); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(200); w.Write(new byte[200]);
        return m.ToArray();
    }

    [Fact]
    public void AchievementsAndStatsReachSteamWithTheirDisplayNamesAndIcons()
    {
        using (var game = new GameRun())
        {
            game.Run(FirstGame);
            // These clicks bring the dialogue to its question, and answer 2 leads to the dice
            // roll.
            game.Run("click", "wait 3", "click", "wait 3", "press Answer 2", "wait 1");
            int seed = 0;
            while (new System.Random(seed).Next(0, 20) < 15) seed++;
            // Unity's generator is seeded with the first seed whose System.Random draw from [0,
            // 20) is 15 or more.
            UnityEngine.Random.InitState(seed);
            game.Run("press Roll", "wait 4", "press DiceContinue", "wait 3", "click", "wait 3");
            Assert.Subset(new HashSet<string> { "ACH_WELCOME", "ACHIEVEMENT_1", "ACHIEVEMENT_5" }, SteamClientStandIn.Stored);
            Assert.DoesNotContain("ACH_LEVEL_3", SteamClientStandIn.Unlocked);
            // Each stat is stored with a value of 1 after this single dice roll and card.
            Assert.Equal(1, SteamClientStandIn.StoredStats["dice"]);
            Assert.Equal(1, SteamClientStandIn.StoredStats["cards"]);

            AchievementManager.Achievement welcome = GameRun.Get<AchievementManager>().Achievements.Single(a => a.steamName == "ACH_WELCOME");
            Assert.Equal(("Welcome", "Confirm the age notice."), (welcome.steamRealName, welcome.steamDesc));
            // The icon is checked by pixel, with row 1 white and row 0 black.
            Assert.Equal(Color.white, welcome.steamTexture.texture.GetPixel(0, 1));
            Assert.Equal(Color.black, welcome.steamTexture.texture.GetPixel(0, 0));
        }
    }

    [Fact]
    public void SteamPersonaReplacesAnonAndAFirstRunStartsInSteamsLanguage()
    {
        // Both values are set before GameRun starts, because the persona and the first-run
        // language are read while the scene loads.
        SteamClientStandIn.PersonaName = "Kasia";
        SteamClientStandIn.GameLanguage = "polish";
        using (var game = new GameRun())
        {
            game.Run("frames 10", "click");
            Assert.Contains("SteamNameText: Kasia", game.Screen);
            Assert.DoesNotContain("SteamNameText: Anon", game.Screen);
            Assert.Contains("StartGame: Slot 1", game.Screen);
            Assert.Equal(1, GameRun.Get<LocalizationCore>().SelectedLanguage);

            // Restarting with English shows that only the first run follows Steam's language,
            // since the saved choice of 1 is kept.
            Host.Quit();
            SteamClientStandIn.GameLanguage = "english";
            game.Start();
            game.Run("frames 10");
            Assert.Equal(1, GameRun.Get<LocalizationCore>().SelectedLanguage);
        }
    }

    [Fact]
    public void ChoosingALanguageRefreshesTheDialogueAndTheUI()
    {
        using (var game = new GameRun())
        {
            game.Run(FirstGame);
            game.Run("click", "wait 3", "click", "wait 3", "press Answer 2", "wait 1");
            Assert.Contains("StatHeader: Wit", game.Screen);
            // Switching language mid-dialogue updates the visible line, the stat header, glossary
            // lookups, the menu's level label and card names in the Collection.
            game.Run("press Language Polish", "wait 1");
            Assert.Contains("GirlText: Chcesz usiąść ze mną?", game.Screen);
            Assert.Contains("StatHeader: Dowcip", game.Screen);
            Assert.Equal("Poziom {0}", GameRun.Get<VocabularyAccess>().GetString(LocEnum_Glossary.Level));
            game.Run("key Escape");
            Assert.Contains("PlayerLevel: Poziom 1", game.Screen);
            game.Run("key Escape", "press Collection");
            Assert.Contains("CardName: Śmiejąca się Tami", game.Screen);
        }
    }

    [Fact]
    public void AMessagePlaysTheClipNamedByItsSignatureFromTheVoiceBundle()
    {
        // The clip entries are written out of order, and the manager lists them sorted by name.
        using (var game = new GameRun(DataWith(OnLinux, ("english_voice", new[] { "00000066.wav", "00000065.wav", "0000000A.wav" }))))
        {
            game.Run(FirstGame);
            Assert.Equal(new[] { "0000000A", "00000065", "00000066" }, GameRun.Get<VoiceActingManager>().voiceActingLangs[0].clips.Select(c => c.name));
            Assert.Equal("00000065", GameRun.Get<DialogueUI>().dialogueAudioSource.clip.name);
            // Signature 0x67 has no clip among the three, so the lookup returns null.
            Assert.Null(GameRun.Get<VoiceActingManager>().GetVoiceActorPerformance(0x67));
        }
    }

    [Fact]
    public void AGraphicsBundleSwapsArtByNameAndASecondPingReplaysIt()
    {
        using (var game = new GameRun(DataWith(OnLinux, ("nudity", new[] { "Placeholder.png", "PlaceholderNormal.png" }), ("english_voice", new[] { "00000065.wav" }))))
        {
            bool spinner = false;
            // The spinner is sampled over five raw frames, because it may show for only a moment
            // while the bundles load.
            for (int i = 0; i < 5; i++) { spinner |= GameRun.Get<LoadingManager>().shouldItBeDisplayed && GameObject.Find("LoadingPanel") != null; Host.Frame(); }
            Assert.True(spinner);
            game.Run(FirstGame);
            Assert.True(GameRun.Get<AssetBundleImportManager>().IsLoaded(AssetBundleEnum.nudity));
            // The 64-pixel-wide bundle texture replaces the logo, both backdrop maps and every
            // Live2D renderer's texture, and after a refresh the level's cover art too.
            Assert.Equal(64, Logo.sprite.texture.width);
            Material backdrop = GameObject.Find("Backdrop3D").GetComponent<Renderer>().material;
            Assert.Equal(64, backdrop.GetTexture("_Albedo").width);
            Assert.Equal(64, backdrop.GetTexture("_Normal").width);
            Assert.All(Object.FindObjectsOfType<CubismRenderer>(true), r => Assert.Equal(64, r.MainTexture.width));
            game.Run("menu LevelSelector Big Refresh");
            Assert.Equal(64, Object.FindObjectsOfType<Image>(true).Single(i => i.name == "CoverArt" && i.transform.parent.parent.name == "Appearance Level A 0 0").sprite.texture.width);

            // Clearing the log first means the checks see only what the second ping prints: the
            // model texture message again, the voice clips loaded exactly once, and no ASSET FOUND
            // line.
            game.Log.Clear();
            GameRun.Get<AssetBundleImportManager>().PingManager();
            Assert.Contains(game.Log, l => l.Contains("Tami Model maybe getting texture"));
            Assert.Single(game.Log, l => l.Contains("Loading Voice Acting Clips"));
            Assert.DoesNotContain(game.Log, l => l.Contains("ASSET FOUND"));

            // A new object with only an _Albedo texture and a resolver also gets the bundle art
            // when the graphics are injected again.
            Material albedoOnly = new Material(Shader.Find("Standard"));
            albedoOnly.SetTexture("_Albedo", Content.placeholderTexture);
            GameObject plain = new GameObject("AlbedoOnly");
            plain.AddComponent<Renderer>().sharedMaterial = albedoOnly;
            plain.AddComponent<AssetBundleResolver>();
            GameRun.Get<AssetBundleImportManager>().InjecttGrahpicsFromBundles();
            Assert.Equal(64, plain.GetComponent<Renderer>().material.GetTexture("_Albedo").width);
        }
    }

    [Theory]
    [InlineData(1, true, true)]
    [InlineData(2, true, false)]
    [InlineData(1, false, false)]
    public void AnAchievementWithBothLinksFollowsItsIntLink(int target, bool steam, bool unlocked)
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10", "click", "press StartGame", "wait 2", "press AgeOK");
            // With the SteamManager inactive nothing is stored, even when the link's value is met.
            if (!steam) GameObject.Find("SteamManager").SetActive(false);
            AchievementManager manager = GameRun.Get<AchievementManager>();
            // The achievement has both an int link and a bool link. Whether it unlocks follows the
            // int link alone: Level meets a target of 1 at this point but not 2.
            manager.Achievements = new List<AchievementManager.Achievement> { new AchievementManager.Achievement { name = "Both",
                storageLinkInt = new BigOS.SaveSystem.PersInt("Level"), storageLinkBool = new BigOS.SaveSystem.PersBool("AgeDisclamerSeen"), steamName = "ACH_BOTH", activationValue = target } };
            manager.InitStorageLinks();
            manager.RefreshAchievements();
            Assert.Equal(unlocked, SteamClientStandIn.Stored.Contains("ACH_BOTH"));
        }
    }

    [Theory]
    [InlineData("polish", SupportedLanguage.Polsih)]
    [InlineData("tchinese", SupportedLanguage.Chinese)]
    [InlineData("pl", SupportedLanguage.English)]
    public void SteamLanguageCodesPickTheFirstRunLanguage(string code, SupportedLanguage expected)
    {
        SteamClientStandIn.GameLanguage = code;
        using (var game = new GameRun())
        {
            // The base language is settled while the scene loads. An unrecognised code such as
            // "pl" falls back to English.
            Assert.Equal((int)expected, SwitchLanguageBasedOnSteamAtFirstRun.steamBaseLanguage);
        }
    }

    [Fact]
    public void VocabularyAccessLooksUpByEnumLegacyAndTrimmed()
    {
        using (var game = new GameRun())
        {
            VocabularyAccess vocabulary = GameRun.Get<VocabularyAccess>();
            // The legacy lookup takes a category and an index, and the index is taken from the
            // enum here.
            int level = LocEnum_Glossary.Level.ReturnIndexOfUnknownLocEnum();
            Assert.Equal("Level {0}", vocabulary.GetString(LocEnum_Glossary.Level));
            Assert.Equal("Poziom {0}", vocabulary.GetString(LocEnum_Glossary.Level, LocalizationLanguagesEnum.Polish));
            // With its flag true, the English dialogue string comes back without its final period.
            Assert.Equal("Oh, hi! I didn't expect you here", vocabulary.GetDialogueString(101, true));
            game.Run("press Language Polish");
            Assert.Equal("Poziom {0}", vocabulary.GetStringLegacy(LocalizationCategoriesEnum.Glossary, level));
            Assert.Equal("O, cześć! Nie spodziewałam się ciebie tutaj.", vocabulary.GetDialogueString(101));
            Assert.Equal("Oh, hi! I didn't expect you here.", vocabulary.GetDialogueStringEnglish(101));
        }
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void AMissingOrFailedBundleIsLoggedAndTheGameGoesOn(bool present, bool zip)
    {
        // With present true, files carry this platform's name but are not zips, so loading fails.
        // With present false, they carry the other platform's name, so the lookup finds nothing.
        string data = DataWith(present ? OnLinux : !OnLinux, ("nudity", zip ? new[] { "Placeholder.png" } : null), ("english_voice", zip ? new[] { "00000065.wav" } : null));
        using (var game = Start(data, out string log))
        {
            game.Run("frames 10");
            AssetBundleImportManager manager = GameRun.Get<AssetBundleImportManager>();
            Assert.Contains(present ? "asset bundle did not load correctly" : "Could not locate ASSET: /nudity" + (OnLinux ? "_linux" : "") + ".bundle", log + string.Join("\n", game.Log));
            Assert.Null(manager.expectedBundles[AssetBundleEnum.nudity.GetIndex()].assetBundle);
            Assert.False(manager.IsLoaded(AssetBundleEnum.nudity));
            // The logo keeps its original 320-pixel-wide texture, and the title scene still comes
            // up.
            Assert.Equal(320, Logo.sprite.texture.width);
            Assert.Contains("TitleText: Click to start", game.Screen);
            Assert.False(GameRun.Get<LoadingManager>().loadingAssettBundles);

            // Even with the manager destroyed, the voice lookup returns null instead of throwing.
            Object.Destroy(manager);
            game.Run("frames 1");
            Assert.Null(GameRun.Get<VoiceActingManager>().GetVoiceActorPerformance(0x65));
        }
    }

    [Theory]
    [InlineData("Placeholder", null, true)]
    [InlineData("Other", null, false)]
    [InlineData(null, null, false)]
    [InlineData(null, "Placeholder", true)]
    [InlineData("Other", "Placeholder", true)]
    public void GetFromBundlesReturnsTheBundlesAssetByNameOrTheOriginal(string asset, string later, bool found)
    {
        // A Placeholder asset in either bundle is found, while an asset with another name is not.
        // When nothing is found, the original 320-pixel-wide sprite is returned unchanged.
        var bundles = new List<(string, string[])>();
        if (asset != null) bundles.Add(("nudity", new[] { asset + ".png" }));
        if (later != null) bundles.Add(("english_voice", new[] { later + ".png" }));
        string data = DataWith(OnLinux, bundles.ToArray());
        using (var game = new GameRun(data))
        {
            game.Run("frames 10");
            Sprite original = Content.placeholderSprite;
            Sprite result = GameRun.Get<AssetBundleImportManager>().GetFromBundles(original, out bool wasFound);
            Assert.Equal(found, wasFound);
            Assert.Equal(found ? 64 : 320, result.texture.width);
            Assert.Equal(found, result != original);
        }
    }
}
