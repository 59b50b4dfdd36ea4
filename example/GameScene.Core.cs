// The scene's Core part: save system, menus manager, game/level managers, bundles, audio, localization,
// Steam, achievements, tutorials, leveling and the settings links.
using System;
using System.Collections.Generic;
using System.Linq;
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;
using Level;
using Live2D.Cubism.Samples.AsyncBenchmark;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Bundle = AssetBundleImportManager.ExpectedAssetBundle;

public static partial class GameScene
{
    /// <summary>
    /// Builds a looping player on its own object with two child AudioSources, passed in as
    /// incomingTrack and currentTrack. Add receives the component's field names paired with their
    /// values.
    /// </summary>
    static SmoothAudioLoopPlayer AudioPlayer(string name, Transform parent, SmoothAudioLoopPlayer.SmoothAudioType type, bool fadeIfMenu)
    {
        GameObject go = Obj(name, parent);
        return Add<SmoothAudioLoopPlayer>(go, "smoothType", type, "fadeSoundIfMenu", fadeIfMenu,
            "incomingTrack", Obj("Incoming", go.transform).AddComponent<AudioSource>(),
            "currentTrack", Obj("Current", go.transform).AddComponent<AudioSource>());
    }

    /// <summary>
    /// Default values for a new save slot. The keys are the entry names that the persistence links,
    /// sliders and achievements below read. Content.Create must run first, since this counts level
    /// folders and skill nodes.
    /// </summary>
    static DataContainerGameplay SlotDefaults()
    {
        DataContainerGameplay d = new DataContainerGameplay();
        // One flag per level folder, true only for index 0, so the two sample folders give [true,
        // false].
        d.Set("GirlFolders", Enumerable.Range(0, Content.gatheredLevels.levelFolders.Count).Select(i => i == 0).ToList());
        d.Set("TutorialData", Enum.GetValues(typeof(TutorialDefinitionsEnum)).Cast<object>().Select(t => false).ToList());
        // One zero level for each SkillDefinition node in the skill graph.
        d.Set("SkillLevel", Enumerable.Repeat(0, Content.skillGraph.GetAllNodesOfType<SkillDefinition>().Count).ToList());
        // The volumes and Quality are written as float literals, while Experience, Level and the
        // other counters are written as ints.
        foreach (string key in new[] { "SoundVolume", "DialogueVolume", "Quality" }) d.Set(key, 1f);
        d.Set("MusicVolume", 0.8f);
        d.Set("NavigationSpeed", 0.5f);
        foreach (string key in new[] { "TutorialEnabled", "VSync" }) d.Set(key, true);
        foreach (string key in new[] { "WindowedMode", "AgeDisclamerSeen", "LevelMenuAllowed", "WhatNowMenuIsOn", "FinishedFirstLevel" }) d.Set(key, false);
        foreach (string key in new[] { "Experience", "AbilityPoints", "VoiceOverLanguage", "ElapsedTime" }) d.Set(key, 0);
        foreach (string key in new[] { "Level", "DeltaLevel" }) d.Set(key, 1);
        // The same level name as DiagnosticsSave.currentlySelectedLevel in Content.
        d.Set("CurrentlySelectedLevel", "A 0 0");
        return d;
    }

    /// <summary>
    /// Builds the persistent services and the menu UI, creating components after the ones they
    /// depend on. Links to objects that are built later are set in WireCore instead.
    /// </summary>
    static void CreateCore()
    {
        Transform canvasT = canvas.transform;

        // Save system and the BigOS chef.
        GameObject bigos = Obj("BigOS");
        // The slot defaults go to the persistence initializer. The save core takes that
        // initializer as its extension, and BigOSChef then gets the save core.
        DogePersistenceInitialization init = Add<DogePersistenceInitialization>(bigos, "defaults", SlotDefaults());
        SaveSystemCore save = Add<SaveSystemCore>(bigos, "initializationExtension", init);
        Add<BigOSChef>(bigos, "saveSystemCore", save);
        Add<TestSaveSystem>(bigos);
        Obj("DontDestroyOnLoad").AddComponent<global::DontDestroyOnLoad>();

        // Localization, dialogue core, Steam.
        GameObject loc = Obj("Localization");
        LocalizationCore localization = Add<LocalizationCore>(loc);
        // VocabularyAccess joins the parsed vocabulary, the localization core and the dialogue
        // text table. DialogueCore gets a copy of every graph in Content together with the speaker
        // graph.
        Add<VocabularyAccess>(loc, "vocabularyCore", Content.vocabulary, "_localizationCore", localization, "dialogueIDsSystem", Content.dialogueIds);
        Add<DialogueCore>(loc, "sourceGraphs", new List<DTSGraph>(Content.graphs), "interlocutorsGraph", Content.interlocutorsGraph);
        Add<SwitchLanguageBasedOnSteamAtFirstRun>(loc);
        Obj("SteamManager", null, WithSteam).AddComponent<SteamManager>();

        // Game, levels, config.
        GameObject managers = Obj("GameManager");
        GameManager gameManager = Add<GameManager>(managers);
        Add<GameConfig>(managers, "_config", Content.mainConfig);
        // This one DefInt3Helper is shared by LevelGatherer and VoiceActingManager.
        DefInt3Helper int3 = Add<DefInt3Helper>(managers, "gatheredLevels", Content.gatheredLevels);
        // whereLevelDefinitionsLiveAt takes the first level definition, or null if none were made.
        Add<LevelGatherer>(managers, "gatheredLevels", Content.gatheredLevels, "SaveSystemCore", save, "_defInt3Helper", int3,
            "vocabularyAccess", loc.GetComponent<VocabularyAccess>(), "placeholderBackground", Content.placeholderSprite,
            "whereLevelDefinitionsLiveAt", Content.levels.FirstOrDefault());

        // Asset bundles: one expected bundle per AssetBundleEnum value, in its index order.
        GameObject bundles = Obj("AssetBundles");
        AssetBundleServant servant = Add<AssetBundleServant>(bundles);
        VoiceActingManager voice = Add<VoiceActingManager>(Obj("VoiceActing"), "int3Helper", int3, "maxVoicedLangs", 1,
            "voiceActingLangs", new List<VoiceActingManager.VoiceActingLang>());
        List<Bundle> expected = new List<Bundle>();
        // Values are sorted by GetIndex rather than kept in the order Enum.GetValues returns, so
        // the expected bundles follow that index.
        foreach (AssetBundleEnum e in Enum.GetValues(typeof(AssetBundleEnum)).Cast<AssetBundleEnum>().OrderBy(e => e.GetIndex()))
        {
            bool graphics = e == AssetBundleEnum.nudity;
            // The nudity value is the only graphics bundle and keeps a plain file name. Every
            // other value is an audio bundle with a _voice suffix, so a value Foo gives
            // foo_voice.bundle and foo_voice_linux.bundle.
            string file = e.ToString().ToLowerInvariant() + (graphics ? "" : "_voice") + ".bundle";
            Bundle b = new Bundle { name = e.ToString(), windowsName = file, linuxName = file.Replace(".bundle", "_linux.bundle"), fireThisEventAfterLoaded = new UnityEvent(),
                typeOfBundle = graphics ? Bundle.TypeOfBundle.graphics : Bundle.TypeOfBundle.audio, voiceActingID = 0 };
            // Only the graphics bundle notifies AssetBundleServant after loading; the audio
            // bundles carry an event with no listeners.
            if (graphics) b.fireThisEventAfterLoaded.AddListener(servant.LoadedGraphicAssetBundle);
            expected.Add(b);
        }
        // Raised through eventAfterAllAudioLoaded, this event makes VoiceActingManager load its
        // language list.
        UnityEvent afterAudio = new UnityEvent();
        afterAudio.AddListener(voice.LoadVoiceActingLangs);
        AssetBundleImportManager bundleManager = Add<AssetBundleImportManager>(bundles, "expectedBundles", expected,
            "assetBundleTextureImports", new List<AssetBundleResolver>(), "eventAfterAllAudioLoaded", afterAudio);
        // LevelManager needs the bundle manager, so it is added after it.
        Add<LevelManager>(managers, "_gatheredLevels", Content.gatheredLevels, "_bundleManager", bundleManager);

        // Loading spinner.
        UIAnimator loadingPanel = Panel("LoadingPanel", canvasT, false);
        GameObject wheel = UI("LoadingWheel", loadingPanel.transform);
        // basicCurve goes from 0 at time 0 to 1 at time 2.
        Add<LoadingWheelDisplay>(wheel, "revolution1Rect", (RectTransform)UI("Revolution", wheel.transform).transform,
            "fillImage", UI("Fill", wheel.transform).AddComponent<Image>(), "revolutionmainRect", (RectTransform)wheel.transform,
            "basicCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 1)));
        // The loading manager is handed to the bundle manager by field assignment once both exist.
        bundleManager.loadingManager = Add<LoadingManager>(Obj("LoadingManager"), "loadingAnimator", loadingPanel);

        // Audio.
        GameObject audio = Obj("Audio");
        SmoothAudioLoopPlayer musicPlayer = AudioPlayer("MusicPlayer", audio.transform, SmoothAudioLoopPlayer.SmoothAudioType.Music, false);
        SmoothAudioLoopPlayer ambiencePlayer = AudioPlayer("AmbiencePlayer", audio.transform, SmoothAudioLoopPlayer.SmoothAudioType.Sound, false);
        // Only the menu player is set to fade while the menu is open, and the ambience player uses
        // the Sound type.
        SmoothAudioLoopPlayer menuPlayer = AudioPlayer("MenuMusicPlayer", audio.transform, SmoothAudioLoopPlayer.SmoothAudioType.Music, true);

        // Transition.
        GameObject transition = Obj("Transition");
        // Shader.Find looks the shader up by name at runtime. The same material instance is shared
        // by the snapshot component and the transition animation.
        Material transitionMaterial = new Material(Shader.Find("BigOS/Transition")) { name = "Transition" };
        Add<SnapshotToTexture>(transition, "material", transitionMaterial);
        // Adds two transitions of 0.5 s and 1 s, both using the placeholder texture, and passes in
        // the loading panel.
        Add<TransitionQuadAnim>(transition, "transitionMaterial", transitionMaterial, "snapshotTexture", transition.GetComponent<SnapshotToTexture>(),
            "transitions", new List<TransitionQuadAnim.Transition> { new TransitionQuadAnim.Transition { transitionTime = 0.5f, transitionTexture = Content.placeholderTexture },
                new TransitionQuadAnim.Transition { transitionTime = 1f, transitionTexture = Content.placeholderTexture } },
            "loadingPanel", loadingPanel.gameObject);

        // Menus: title screen, start menu (save slot), age notice, in-game menu with settings.
        UIAnimator title = Panel("TitleScreen", canvasT, true);
        Label("TitleText", title.transform, "Click to start");
        GameObject logo = UI("Logo", title.transform);
        logo.AddComponent<Image>().sprite = Content.placeholderSprite;
        logo.AddComponent<AssetBundleResolver>();
        UIAnimator startMenu = Panel("StartMenu", canvasT, false);
        Label("StartGame", startMenu.transform, "Slot 1");
        Label("ContinueLastSave", startMenu.transform, "Continue");
        Add<SteamNameInjector>(UI("SteamName", startMenu.transform), "text", Label("SteamNameText", startMenu.transform, "Anon"));
        UI("SteamAvatar", startMenu.transform).AddComponent<Image>().gameObject.AddComponent<SteamAvatarImageInjector>();
        UI("StoreLink", startMenu.transform).AddComponent<DisableIfSteam>();
        UIAnimator ageCover = Panel("AgeNoticeCover", canvasT, false);
        UIAnimator ageMain = Panel("AgeNotice", canvasT, false);
        Label("AgeNoticeText", ageMain.transform, "This game is for adults only.");
        Label("AgeOK", ageMain.transform, "OK");
        UIAnimator inGameMenu = Panel("InGameMenu", canvasT, false);
        Label("Resume", inGameMenu.transform, "Back to game");
        GameObject bokeh = Obj("BokehStartEffect");
        ParticleSystem bokehEffect = bokeh.AddComponent<ParticleSystem>();
        bokehEffect.Play();
        GameObject menus = Obj("MenusManager");
        // The menus manager takes the music player and the sample music clip, so it must exist
        // before the players get their reference back to it below.
        BigOSMenusManagerExtension menusManager = Add<BigOSMenusManagerExtension>(menus, "titleScreen", title, "startMenu", startMenu,
            "inGameMenu", inGameMenu, "ageDisclamerCoverAnimator", ageCover, "ageDisclamerMainAnimator", ageMain, "bokehStartEffect", bokehEffect,
            "_smoothAudioLoopPlayer", musicPlayer, "playMusic", Content.music, "_gameManager", gameManager);
        // Closes the loop: the players were built before the manager, so their
        // _MenusManagerExtension is set afterwards.
        foreach (SmoothAudioLoopPlayer p in new[] { musicPlayer, ambiencePlayer, menuPlayer }) p._MenusManagerExtension = menusManager;
        DebugSetup debug = Add<DebugSetup>(menus, "MenusManagerExtension", menusManager);
        // The button keys equal the label object names created above, such as StartGame and
        // ContinueLastSave.
        Buttons["StartGame"] = menusManager.StartGameAfterSelectingSaveSlot;
        Buttons["ContinueLastSave"] = debug.StartGameFromLastSave;
        Buttons["AgeOK"] = menusManager.HideAgeDisclamerButton;
        Buttons["Resume"] = menusManager.GoBackToGameFromMainMenu;

        Transform settings = UI("Settings", inGameMenu.transform).transform;
        // Each tuple is a persistence entry name and a display type, and the names match the float
        // keys set in SlotDefaults.
        foreach (var s in new[] { ("MusicVolume", SliderPersistenceLink.DisplayType.Percent), ("SoundVolume", SliderPersistenceLink.DisplayType.Percent),
            ("DialogueVolume", SliderPersistenceLink.DisplayType.Percent), ("Quality", SliderPersistenceLink.DisplayType.Quality) })
        {
            GameObject go = UI(s.Item1 + "Slider", settings);
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 20);
            SliderPersistenceLink link = Add<SliderPersistenceLink>(go, "entryName", s.Item1, "displayType", s.Item2,
                "slider", go.AddComponent<Slider>(), "textComponent", Label(s.Item1 + "Value", settings));
            // The slider value v is ignored, and SliderPersistenceLink is simply told that its
            // slider changed.
            go.GetComponent<Slider>().onValueChanged.AddListener(v => link.SliderValueChanged());
        }
        WindowedModeComponent windowed = Add<WindowedModeComponent>(Obj("Resolution"), "resolutionUIText", Label("ResolutionText", settings));
        Buttons["Resolution Next"] = windowed.SetNextResolution;
        Buttons["Resolution Previous"] = windowed.SetPrevioustResolution;
        Buttons["Apply Resolution"] = windowed.ApplyCurrentResolution;
        foreach (string key in new[] { "WindowedMode", "VSync", "TutorialEnabled" })
        {
            // A new PersBool is made for each key and captured by its own lambda. Each toggle
            // flips the stored flag and then refreshes the resolution component.
            PersBool flag = new PersBool(key);
            Buttons["Toggle " + key] = () => { flag.value = !flag.value; windowed.Refersh(); };
        }
        // Language index 0 is English and 1 is Polish, the same order as the vocabulary branches
        // and dialogue tables in Content.
        Buttons["Language English"] = () => localization.SelectedLanguage = 0;
        Buttons["Language Polish"] = () => localization.SelectedLanguage = 1;
        Text levelText = Label("PlayerLevel", inGameMenu.transform);
        // entryIndex uses the same ReturnIndexOfUnknownLocEnum slot where CreateVocabulary placed
        // the Level entry, whose text carries a {0} placeholder.
        Add<LocalizationReporter>(levelText.gameObject, "category", LocalizationCategoriesEnum.Glossary, "entryIndex", LocEnum_Glossary.Level.ReturnIndexOfUnknownLocEnum());
        Add<UILinkToPersistenceManager>(levelText.gameObject, "entryName", "Level");
        Add<UILinkToStorageManager>(Label("ExperienceValue", inGameMenu.transform).gameObject, "entryName", "Experience");
        GameObject pointsGlow = Obj("AbilityPointsGlow", inGameMenu.transform);
        // The glow's particle system is tied to the AbilityPoints entry that SlotDefaults starts
        // at 0.
        Add<ParticlePlayingDepandantOnLink>(pointsGlow, "entryName", "AbilityPoints", "particleSystem", pointsGlow.AddComponent<ParticleSystem>());
        GameObject fpsCounter = UI("FpsCounter", null, false);
        Add<FpsCounter>(fpsCounter, "FpsUi", Label("FpsText", fpsCounter.transform));

        // Achievements.
        GameObject ach = Obj("Achievements");
        // The single helper entry watches the finished levels for "A 0 0" and marks the
        // FinishedFirstLevel flag.
        AchievementHelper helper = Add<AchievementHelper>(ach, "entries", new List<AchievementHelper.Entry> { new AchievementHelper.Entry {
            name = "FinishedFirstLevel", entryType = AchievementHelper.Entry.EntryType.FinishedLevels,
            stringsOfInterest = new List<string> { "A 0 0" }, boolToBeMarkedAsDone = new PersBool("FinishedFirstLevel") } });
        // The first two achievements pair an int entry with an activationValue: Level with 3 and
        // Experience with 100. The third sets no activationValue and links the AgeDisclamerSeen
        // flag instead.
        Add<AchievementManager>(ach, "achievemenentHelper", helper, "Achievements", new List<AchievementManager.Achievement> {
            new AchievementManager.Achievement { name = "ReachLevel3", storageLinkInt = new PersInt("Level"), storageLinkBool = new PersBool(""), steamName = "ACH_LEVEL_3", activationValue = 3 },
            new AchievementManager.Achievement { name = "Experience100", storageLinkInt = new PersInt("Experience"), storageLinkBool = new PersBool(""), steamName = "ACH_EXPERIENCE_100", activationValue = 100 },
            new AchievementManager.Achievement { name = "AgeNoticeSeen", storageLinkInt = new PersInt(""), storageLinkBool = new PersBool("AgeDisclamerSeen"), steamName = "ACH_WELCOME" } });

        // Tutorials: one nest per TutorialDefinitionsEnum value, in index order.
        GameObject tutorialsGo = Obj("Tutorials");
        List<TutorialManager.TutorialDefinition> tutorials = new List<TutorialManager.TutorialDefinition>();
        // Each tutorial value gets its own nest object, a hidden page with text and an exit area,
        // in GetIndex order so the list order follows the enum index.
        foreach (TutorialDefinitionsEnum t in Enum.GetValues(typeof(TutorialDefinitionsEnum)).Cast<TutorialDefinitionsEnum>().OrderBy(t => t.GetIndex()))
        {
            GameObject nest = UI(t.ToString(), canvasT);
            UIAnimator page = Panel(t + "Panel", nest.transform, false);
            // HowToBuyTutorial gets the level-picking text, and every other value gets the
            // skill-tree text.
            Label(t + "Text", page.transform, t == TutorialDefinitionsEnum.HowToBuyTutorial ? "Pick a level to visit next." : "Spend ability points in the skill tree.");
            GameObject exit = UI(t + "Exit", page.transform);
            exit.AddComponent<TutorialExitArea>();
            // Of all values only AbilitiesTutorial sets requiresTutorial, naming HowToBuyTutorial
            // as the tutorial it requires.
            tutorials.Add(new TutorialManager.TutorialDefinition { name = t.ToString(), nest = Add<UIAnimatorHub>(nest, "animators", new List<UIAnimator> { page }),
                exitButton = (RectTransform)exit.transform, eventtoFire = new UnityEvent(),
                requirement = new TutorialManager.TutorialDefinition.Requirement { requiresTutorial = t == TutorialDefinitionsEnum.AbilitiesTutorial, requiredTutorial = TutorialDefinitionsEnum.HowToBuyTutorial } });
        }
        UI("AbilitiesHint", canvasT).AddComponent<DisableObjectIfTutorialNotFulfilled>().tutorialDef = TutorialDefinitionsEnum.AbilitiesTutorial;
        UIAnimator closeButton = Panel("TutorialCloseButton", canvasT, false);
        Label("CloseTutorial", closeButton.transform, "Close");
        // tutorialData reads the TutorialData bool list, which SlotDefaults fills with one false
        // per tutorial value.
        TutorialManager tutorialManager = Add<TutorialManager>(tutorialsGo, "timeToActivateCloseButton", 1f, "tutorialQueue", new List<TutorialDefinitionsEnum>(),
            "isPossibilityToRunTutorial", true, "overlayCloseButton", (RectTransform)UI("TutorialOverlayClose", canvasT).transform, "closeButton", closeButton,
            "tutorialData", new PersBoolList("TutorialData"), "tutorials", tutorials,
            "disableObjectIfTutorialNotFulfilledObjects", new List<DisableObjectIfTutorialNotFulfilled>(), "TestIntList", new PersIntList(""), "TestString", new PersString(""));
        Buttons["CloseTutorial"] = tutorialManager.CloseAllTutorialsButton;
        Buttons["TutorialExit"] = tutorialManager.ExitTurorialEvent;
        // Each iteration's t is a fresh variable, so every button runs its own tutorial.
        foreach (TutorialDefinitionsEnum t in Enum.GetValues(typeof(TutorialDefinitionsEnum))) Buttons["Tutorial " + t] = () => tutorialManager.MaybeRunTutorial(t);

        // Leveling.
        GameObject leveling = Obj("LevelingSystem");
        // The leveling system gets the tutorial manager, two particle systems and a sound source
        // on its own object; its badge and skill panel are set in WireCore.
        Add<LevelingSystem>(leveling, "tutorialManager", tutorialManager, "levelUpParticle", Obj("LevelUpParticle", leveling.transform).AddComponent<ParticleSystem>(),
            "levelUpParticle2", Obj("LevelUpParticle2", leveling.transform).AddComponent<ParticleSystem>(), "levelinSound", leveling.AddComponent<AudioSource>());
    }

    /// <summary>
    /// Runs after all parts exist, because Get looks components up in the scene; it sets the links
    /// that CreateCore could not.
    /// </summary>
    static void WireCore()
    {
        SaveSystemCore save = Get<SaveSystemCore>();
        // UnityEvent listeners run in the order they were added, so the level gatherer processes a
        // loaded slot before the tutorials refresh. Both Get calls happen only when the event
        // fires.
        save.afterSlotLoaded.AddListener(() => Get<LevelGatherer>().ProcessSaveRightAfterLoad());
        save.afterSlotLoaded.AddListener(() => Get<TutorialManager>().RefreshAtStartOfLevel());
        // A language change makes the dialogue UI refresh its texts.
        Get<LocalizationCore>().onLanguageChanged.AddListener(() => Get<DialogueUI>().PerformLanguageRefresh());
        Set(Get<LevelGatherer>(), "_dialogueView", Get<DialogueView>());
        Set(Get<LevelingSystem>(), "_levelBadgeUI", Get<LevelBadgeUI>(), "_skillDiscoveryPanel", Get<SkillDiscoveryPanel>());
        // Inactive cameras are searched too, and First throws if no camera carries the MainCamera
        // tag.
        Camera cam = Object.FindObjectsOfType<Camera>(true).First(c => c.CompareTag("MainCamera"));
        Set(Get<TransitionQuadAnim>(), "gameCamera", cam);
        // The snapshot component and the transition animation end up using the same camera.
        Get<SnapshotToTexture>().cam = cam;
    }
}
