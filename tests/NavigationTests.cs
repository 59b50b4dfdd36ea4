// Camera navigation, settings, tutorials, loading and transitions, as a player reaches them through the example's scene.
using System.IO;
using System.IO.Compression;
using System.Linq;
using BigOS;
using BigOS.SaveSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a GameRun, drives it with scripted input commands such as "press", "scroll",
/// "mouse" and "wait", then checks live components, saved values, log lines or the printed screen.
/// Components are fetched fresh through GameRun.Get, because a restart replaces them.
/// </summary>
public class NavigationTests
{
    /// <summary>A fresh game in level A 0 0 with the menus closed, after the first opening's entry sweep.</summary>
    static GameRun InLevel(string data = null, float wait = 6)
    {
        // A null data folder is passed straight to GameRun, so callers that give no folder get its
        // default.
        var game = new GameRun(data);
        // Ten frames let the title scene settle before ContinueLastSave. AgeOK and Resume clear
        // the age notice and the pause menu. The closing wait defaults to 6 seconds, and tests
        // that need to act earlier pass a shorter one.
        game.Run("frames 10", "press ContinueLastSave", "wait 1", "press AgeOK", "press Resume", "wait " + wait);
        return game;
    }

    static DialogueSave Save => GameRun.Get<DialogueSave>();
    /// <summary>
    /// The camera X is read from the level's saved data rather than from a transform, so tests can
    /// compare the stored position with the rendered one.
    /// </summary>
    static float Px => Save.currentlevelPers.cameraPosX;
    static float Zoom => GameRun.Get<ScrollWheelZoomMark2>().GetCurrentZoomValue();
    static MouseDrag Drag => GameRun.Get<MouseDrag>();
    /// <summary>
    /// wiggleRoom is private and is read by reflection, and its x is the limit the camera pan stops
    /// at.
    /// </summary>
    static Vector2 Wiggle => (Vector2)GameScene.GetField(GameRun.Get<DialogueView>(), "wiggleRoom");
    /// <summary>
    /// Passing true includes inactive objects, so panels hidden with SetActive(false) can still be
    /// found. First throws if no transform has the name.
    /// </summary>
    static GameObject Find(string name) => Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject;
    /// <summary>
    /// Counts log lines, not occurrences, so a line holding the text twice counts once.
    /// </summary>
    static int Count(GameRun game, string text) => game.Log.Count(l => l.Contains(text));

    [Fact]
    public void CameraJob_WheelZoomsAndDragPansWithMomentumWhileTheMinimapFollows()
    {
        using (var game = InLevel())
        {
            // Scroll -1 raises the step by one. The zoom target is Lerp(0.3, 1, step / 6), so step
            // 2 gives 0.3 + 0.7 × 2/6 ≈ 0.533.
            int step = Save.currentZoom;
            float before = Zoom;
            game.Run("scroll -1");
            Assert.Equal(step + 1, Save.currentZoom);
            // Right after the scroll the value has left its old level but is still short of the
            // target, which shows that zoom eases in over time rather than jumping.
            Assert.InRange(Zoom, before + 0.001f, Mathf.Lerp(0.3f, 1f, (step + 1) / 6f) - 0.01f);
            game.Run("wait 2");
            Assert.Equal(Mathf.Lerp(0.3f, 1f, (step + 1) / 6f), Zoom, 3);

            float x = Px;
            // Each move takes the pointer 20 px left, and that makes dragX negative while Px
            // falls.
            game.Run("mouse 900 500", "hold Mouse0", "mouse 880 500", "mouse 860 500", "mouse 840 500");
            float force = Drag.dragX;
            Assert.True(force < 0);
            game.Run("release Mouse0", "frames 10");
            // Ten frames after release the force keeps its sign but has shrunk, and is still not
            // under 0.01 in size.
            Assert.InRange(Drag.dragX, force, -0.01f);
            Assert.True(Px < x);
            // The minimap marker's anchored X is always 7 times the CameraMover world X, checked
            // while the camera is still coasting.
            Assert.Equal(GameObject.Find("CameraMover").transform.position.x * 7, ((RectTransform)GameObject.Find("MapFocus").transform).anchoredPosition.x, 3);
            game.Run("wait 3");
            Assert.Equal(0, Drag.dragX, 2);
        }
    }

    [Fact]
    public void ZoomStepsClampToTheirRangeFollowTheCurveAndFreezeUnderModifiersAndPanels()
    {
        using (var game = InLevel(wait: 0.5f))
        {
            // The replacement curve maps 0.5 to 0.9, so step 3 of 6 reaches Lerp(0.3, 1, 0.9) =
            // 0.93 instead of the linear 0.65.
            GameScene.Set(GameRun.Get<ScrollWheelZoomMark2>(), "Curve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.9f), new Keyframe(1, 1)));
            // Eight steps each way overshoot both ends, which shows that the step clamps to the
            // range 0 to 6.
            for (int i = 0; i < 8; i++) game.Run("scroll -1");
            Assert.Equal(6, Save.currentZoom);
            for (int i = 0; i < 8; i++) game.Run("scroll 1");
            Assert.Equal(0, Save.currentZoom);
            game.Run("scroll -1", "scroll -1", "scroll -1", "wait 2");
            Assert.Equal(Mathf.Lerp(0.3f, 1f, 0.9f), Zoom, 3);

            // While LeftShift is held the wheel is ignored, so the step stays at 3.
            game.Run("hold LeftShift", "scroll 1", "release LeftShift");
            Assert.Equal(3, Save.currentZoom);
            // An open Collection panel also blocks the wheel, but only until the panel closes and
            // a second has passed.
            game.Run("press Collection", "scroll 1", "scroll 1");
            Assert.Equal(3, Save.currentZoom);
            game.Run("press Close Collection", "wait 1", "scroll 1");
            Assert.Equal(2, Save.currentZoom);
        }
    }

    [Fact]
    public void DragForceBuildsOnlyPastTheThresholdDecaysEachFrameAndStopsAtTheBackdropEdge()
    {
        using (var game = InLevel())
        {
            // The 0.2 s hold comes before any move. Moves of 3 px and 6 px from the press point
            // give no force yet.
            game.Run("mouse 900 500", "hold Mouse0", "wait 0.2", "mouse 903 500", "mouse 906 500");
            Assert.Equal(0, Drag.dragX);
            Assert.False(MouseDrag.HasDraggedABunch);
            game.Run("mouse 909 500");
            // Once 9 px from the press point, the last frame's 3 px move is scaled by 0.05, which
            // gives 0.15.
            Assert.Equal(3 * 0.05f, Drag.dragX, 4);
            game.Run("mouse 1000 500");
            Assert.True(MouseDrag.HasDraggedABunch);
            float force = Drag.dragX;
            game.Run("release Mouse0");
            // One frame after release the force is multiplied by 1 − 5/60 ≈ 0.917, so 0.15 would
            // become about 0.1375.
            Assert.Equal(force * (1 - 5f / 60), Drag.dragX, 4);
            // The drag flag outlives the release for a short while and clears within 0.2 s.
            Assert.True(MouseDrag.HasDraggedABunch);
            game.Run("wait 0.2");
            Assert.False(MouseDrag.HasDraggedABunch);

            game.Run("hold Mouse0");
            // Six 400 px moves to the right throw the camera far past the backdrop. After it
            // settles, both the saved X and the transform rest exactly at wiggleRoom.x.
            for (int i = 0; i < 6; i++) game.Run("mouse " + (1000 + 400 * i) + " 500");
            game.Run("release Mouse0", "wait 2");
            Assert.Equal(Wiggle.x, Px, 4);
            Assert.Equal(Wiggle.x, GameObject.Find("CameraMover").transform.position.x, 4);
        }
    }

    [Fact]
    public void ALevelLockedInSfwViewKeepsItsStartCameraWithoutTheNudityBundle()
    {
        using (var game = InLevel())
        {
            // The lock flag is raised mid-level. The start view holds the camera X in x and the
            // zoom step in z, which is truncated to an int.
            Save.currentDef.viewLockedinSFW = true;
            Vector3 start = Save.currentDef.startViewData;
            // Both wheel and drag input are tried, and afterwards the camera, zoom step and force
            // are all back at the start view.
            game.Run("scroll -1", "scroll -1", "mouse 900 500", "hold Mouse0", "wait 0.2", "mouse 700 500", "mouse 500 500", "release Mouse0", "wait 1");
            Assert.Equal(start.x, Px);
            Assert.Equal(Mathf.Lerp(0.3f, 1f, (int)start.z / 6f), Zoom, 4);
            Assert.Equal(0, Drag.dragX);
            Assert.Equal((int)start.z, Save.currentZoom);
        }
    }

    [Fact]
    public void ALevelLockedInSfwViewZoomsAndPansBeforeTheImportManagerIsFound()
    {
        using (var game = InLevel())
        {
            // Destroy takes effect only at the end of a frame, so one frame runs before the lock
            // is set.
            Object.Destroy(GameRun.Get<AssetBundleImportManager>());
            game.Run("frames 1");
            Save.currentDef.viewLockedinSFW = true;
            int step = Save.currentZoom;
            // With no import manager found, the lock does not pin the view. The set X and a new
            // zoom step are both shown, and no exception is logged.
            Save.currentlevelPers.cameraPosX = 0.5f;
            game.Run("scroll -1", "wait 2");
            Assert.Equal(Mathf.Lerp(0.3f, 1f, (step + 1) / 6f), Zoom, 3);
            Assert.Equal(0.5f, GameObject.Find("CameraMover").transform.position.x, 3);
            Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
        }
    }

    [Fact]
    public void TheEntrySweepPlaysOnlyAtALevelsFirstOpeningAndEndsInATransition()
    {
        using (var game = InLevel(wait: 1))
        {
            // After a 1 s wait the sweep is still running, and the camera keeps climbing over the
            // next 2 s.
            Assert.True(GameRun.Get<DialogueView>().cinematicEntryIsOn);
            float y = GameObject.Find("CameraMover").transform.position.y;
            game.Run("wait 2");
            Assert.True(GameObject.Find("CameraMover").transform.position.y > y);
            // The sweep's end adds exactly one "Animated Transition" log line.
            int transitions = Count(game, "Animated Transition");
            game.Run("wait 3");
            Assert.False(GameRun.Get<DialogueView>().cinematicEntryIsOn);
            Assert.Equal(transitions + 1, Count(game, "Animated Transition"));
            // The restart reuses the same save, which now marks the level as opened, so the sweep
            // is not replayed.
            Host.Quit();
            game.Start();
            game.Run("frames 10", "press ContinueLastSave", "wait 1");
            Assert.True(Save.currentlevelPers.hasBeenOpened);
            Assert.False(GameRun.Get<DialogueView>().cinematicEntryIsOn);
        }
    }

    [Fact]
    public void TheCameraShakesOnADiceResultAndSettlesBack()
    {
        using (var game = InLevel(wait: 1))
        {
            // These clicks bring the dialogue to its question, and answer 2 leads to the dice.
            game.Run("click", "wait 2", "click", "wait 1.5", "click", "wait 1.5", "press Answer 2", "wait 0.4");
            // Finds the first seed whose first Random.Range(0, 20) draw is 13, then seeds again so
            // that the roll gets that same draw.
            for (int seed = 0; ; seed++)
            {
                Random.InitState(seed);
                if (Random.Range(0, 20) != 13) continue;
                Random.InitState(seed);
                break;
            }
            Transform cam = GameObject.Find("Main Camera").transform;
            game.Run("press Roll");
            float most = 0;
            // The peak offset of the camera's local position is tracked frame by frame, because
            // the shake may already be gone when the loop ends.
            for (int i = 0; i < 180; i++) { game.Run("frames 1"); most = Mathf.Max(most, cam.localPosition.magnitude); }
            Assert.True(most > 0.01f);
            game.Run("wait 1");
            // The camera must return to exactly zero, not just close to it.
            Assert.Equal(Vector3.zero, cam.localPosition);
        }
    }

    [Fact]
    public void The2DCameraFollowsTheWheelAndScreenDragTurnsADragIntoAForceThatDiesOut()
    {
        // This test has no InLevel, so it checks the 2D camera in the scene GameRun opens with.
        using (var game = new GameRun())
        {
            Camera cam = GameObject.Find("Camera2D").GetComponent<Camera>();
            ScrollWheelController wheel = GameRun.Get<ScrollWheelController>();
            ScreenDrag drag = GameRun.Get<ScreenDrag>();
            game.Run("wait 2");
            // The orthographic size starts at 4, and eight wheel-ups take CurrentDistance to 10
            // and the size to 6.
            Assert.Equal(4f, cam.orthographicSize, 2);
            for (int i = 0; i < 8; i++) game.Run("scroll 1");
            Assert.Equal(10, wheel.CurrentDistance);
            game.Run("wait 3");
            Assert.Equal(6f, cam.orthographicSize, 2);
            Assert.InRange(wheel.currentScrollWheelValue, 0.95f, 1f);

            // While isBlocked is set, a drag leaves outputValue at zero.
            drag.isBlocked = true;
            game.Run("mouse 900 500", "hold Mouse0", "mouse 1000 500", "frames 3");
            Assert.Equal(Vector2.zero, drag.outputValue);
            drag.isBlocked = false;
            // The button is released and pressed again so that the unblocked drag begins fresh,
            // and two 100 px moves right give a positive force.
            game.Run("release Mouse0", "mouse 900 500", "hold Mouse0", "mouse 1000 500", "mouse 1100 500", "frames 3");
            Assert.True(drag.outputValue.x > 0);
            game.Run("release Mouse0", "wait 3");
            // After release the force dies out to zero within 3 s.
            Assert.Equal(0, drag.outputValue.x, 3);
        }
    }

    [Fact]
    public void SettingsJob_SlidersStoreAndShowTheirValueAndTheResolutionStepsAppliesAndIsKept()
    {
        using (var game = InLevel(wait: 1))
        {
            // Escape opens the menu, and each slider is pressed at the pointer's X. Music at x 935
            // reads 25%, and quality at x 910 reads Low.
            game.Run("key Escape", "mouse 935 0", "down MusicVolumeSlider", "mouse 910 0", "down QualitySlider");
            Assert.Contains("MusicVolumeValue: 25%", game.Screen);
            Assert.Contains("QualityValue: Low", game.Screen);
            // The slider writes through to the persistent value, not only to its label.
            Assert.Equal(0.25f, new PersFloat("MusicVolume").value);

            Assert.Contains("ResolutionText: 1920 x 1080", game.Screen);
            // Two Next presses step from 1920 × 1080 to 1280 × 720. The entry in between is 2560 ×
            // 1440, which Previous returns to and Apply sets exclusive full screen.
            game.Run("press Resolution Next", "press Resolution Next");
            Assert.Contains("ResolutionText: 1280 x 720", game.Screen);
            game.Run("press Resolution Previous", "press Apply Resolution");
            Assert.Equal((2560, 1440, FullScreenMode.ExclusiveFullScreen), (Screen.width, Screen.height, Screen.fullScreenMode));
            // The windowed and VSync toggles take effect only when Apply is pressed.
            game.Run("press Toggle WindowedMode", "press Toggle VSync", "press Apply Resolution");
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
            Assert.Equal(0, QualitySettings.vSyncCount);
            // After a restart, the resolution label, the VSync count and the music volume all come
            // back from storage.
            Host.Quit();
            game.Start();
            game.Run("frames 2");
            Assert.Equal("2560 x 1440", Find("ResolutionText").GetComponent<Text>().text);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(0.25f, new PersFloat("MusicVolume").value);
        }
    }

    [Fact]
    public void VolumesDriveTheLoopPlayersWhichCrossfadeAndFadeWhileAMenuIsOpen()
    {
        using (var game = InLevel(wait: 3))
        {
            SmoothAudioLoopPlayer music = GameObject.Find("MusicPlayer").GetComponent<SmoothAudioLoopPlayer>();
            SmoothAudioLoopPlayer menu = GameObject.Find("MenuMusicPlayer").GetComponent<SmoothAudioLoopPlayer>();
            // Track sources are private and read by reflection. They are held here so their
            // volumes can be watched across the crossfade.
            AudioSource current = (AudioSource)GameScene.GetField(music, "currentTrack"), incoming = (AudioSource)GameScene.GetField(music, "incomingTrack");
            Assert.Equal(0.8f, ((AudioSource)GameScene.GetField(menu, "currentTrack")).volume, 3);
            // With the menu open and music set at x 950, the level track settles at 0.4 within 1.1
            // s, while the menu player's track drops to 0.
            game.Run("key Escape", "mouse 950 0", "down MusicVolumeSlider", "wait 1.1");
            Assert.Equal(0.4f, current.volume, 3);
            Assert.Equal(0f, ((AudioSource)GameScene.GetField(menu, "currentTrack")).volume);

            // A silent 10 s clip: 441000 samples at 44100 Hz on one channel.
            AudioClip clip = AudioClip.Create("Next", 441000, 1, 44100, false);
            music.StartClip(clip);
            game.Run("wait 1");
            // Halfway through the crossfade, both tracks sit near half of 0.4.
            Assert.InRange(incoming.volume, 0.15f, 0.25f);
            Assert.InRange(current.volume, 0.15f, 0.25f);
            game.Run("wait 1.1");
            // When the crossfade ends the new clip has moved onto the current track, and the
            // incoming track is cleared.
            Assert.Same(clip, current.clip);
            Assert.Null(incoming.clip);
            game.Run("press Resume", "wait 1.1");
            Assert.Equal(0.4f, ((AudioSource)GameScene.GetField(menu, "currentTrack")).volume, 3);
        }
    }

    [Fact]
    public void LinkedTextsAndParticlesFollowTheirStoredNumbers()
    {
        using (var game = InLevel(wait: 1))
        {
            ParticleSystem glow = Find("AbilityPointsGlow").GetComponent<ParticleSystem>();
            Assert.False(glow.isPlaying);
            // Setting the values while the menu is closed shows they are read when the menu opens.
            new PersInt("Experience").value = 30;
            new PersInt("AbilityPoints").value = 2;
            game.Run("key Escape");
            Assert.Contains("ExperienceValue: 30", game.Screen);
            Assert.True(glow.isPlaying);
            // Setting the points to zero stops the glow within one frame.
            new PersInt("AbilityPoints").value = 0;
            game.Run("frames 1");
            Assert.False(glow.isPlaying);
        }
    }

    [Fact]
    public void TutorialsJob_ARequestedTutorialRunsClosesAfterTheDelayAndUnlocksWhatItGates()
    {
        using (var game = InLevel(wait: 1))
        {
            // AbilitiesTutorial is gated, so asking for it first shows neither its panel nor its
            // hint.
            game.Run("press Tutorial AbilitiesTutorial", "frames 2");
            Assert.False(Find("AbilitiesTutorialPanel").activeSelf);
            Assert.False(Find("AbilitiesHint").activeSelf);
            game.Run("press Tutorial HowToBuyTutorial", "frames 2");
            Assert.Contains("Pick a level to visit next.", game.Screen);
            // Running HowToBuyTutorial sets flag 0 in TutorialData at once, before it is closed.
            Assert.True(new PersBoolList("TutorialData").value[0]);
            // A close pressed 0.5 s after opening is ignored. The one pressed after a full second
            // goes through.
            game.Run("press CloseTutorial", "wait 0.5");
            Assert.Contains("Pick a level to visit next.", game.Screen);
            game.Run("wait 0.5", "press CloseTutorial", "wait 1");
            Assert.DoesNotContain("Pick a level to visit next.", game.Screen);
            // Once HowToBuyTutorial is done, the gated tutorial runs and its hint unlocks.
            game.Run("press Tutorial AbilitiesTutorial", "frames 2");
            Assert.Contains("Spend ability points in the skill tree.", game.Screen);
            Assert.True(Find("AbilitiesHint").activeSelf);
        }
    }

    [Fact]
    public void TutorialsQueueInOrderWithoutDuplicatesAreKeptDoneAcrossRunsAndStayOffWhenDisabled()
    {
        using (var game = InLevel(wait: 1))
        {
            TutorialManager manager = GameRun.Get<TutorialManager>();
            var queue = (System.Collections.Generic.List<TutorialDefinitionsEnum>)GameScene.GetField(manager, "tutorialQueue");
            // Each tutorial is asked for twice, but the queue keeps one entry each, in the order
            // first asked.
            game.Run("press Tutorial HowToBuyTutorial", "press Tutorial HowToBuyTutorial", "press Tutorial AbilitiesTutorial", "press Tutorial AbilitiesTutorial");
            Assert.Equal(new[] { TutorialDefinitionsEnum.HowToBuyTutorial, TutorialDefinitionsEnum.AbilitiesTutorial }, queue);
            Assert.False(Find("AbilitiesTutorialPanel").activeSelf);
            // The second tutorial's panel opens only after the first one closes, and only then
            // does it leave the queue.
            game.Run("wait 1", "press CloseTutorial", "wait 1");
            Assert.True(Find("AbilitiesTutorialPanel").activeSelf);
            Assert.Equal(new[] { TutorialDefinitionsEnum.AbilitiesTutorial }, queue);
            Host.Quit();

            // After a restart on the same save, every tutorial is already done.
            game.Start();
            game.Run("frames 10", "press ContinueLastSave", "wait 1");
            manager = GameRun.Get<TutorialManager>();
            Assert.True(manager.tutorials.All(t => t.done));
            Assert.True(Find("AbilitiesHint").activeSelf);
            // Clearing flag 1 and refreshing hides the hint, so flag 1 is the one that gates it.
            new PersBoolList("TutorialData").value[1] = false;
            manager.RefreshAtStartOfLevel();
            Assert.False(Find("AbilitiesHint").activeSelf);
            // With tutorials turned off, a request queues nothing, yet the hint is shown again.
            game.Run("press Toggle TutorialEnabled", "press Tutorial AbilitiesTutorial", "frames 2");
            Assert.Empty((System.Collections.Generic.List<TutorialDefinitionsEnum>)GameScene.GetField(manager, "tutorialQueue"));
            Assert.True(Find("AbilitiesHint").activeSelf);
        }
    }

    [Fact]
    public void LoadingJob_TheSpinnerShowsWhileABundleLoadsAndTheWheelTurnsAndFills()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        // A zip with one empty entry, named with the Linux suffix, is the only bundle in the
        // folder.
        using (ZipArchive zip = ZipFile.Open(Path.Combine(data, "nudity_linux.bundle"), ZipArchiveMode.Create)) zip.CreateEntry("note.txt");
        using (var game = new GameRun(data))
        {
            // The loading panel is already up when GameRun construction returns.
            Assert.True(Find("LoadingPanel").activeSelf);
            LoadingWheelDisplay wheel = GameRun.Get<LoadingWheelDisplay>();
            Quaternion turn = wheel.revolutionmainRect.rotation;
            game.Run("frames 5");
            Assert.NotEqual(turn, wheel.revolutionmainRect.rotation);
            // Five frames later the wheel has turned and its fill is partly done.
            Assert.InRange(wheel.fillImage.fillAmount, 0.001f, 1f);
            game.Run("wait 2");
            Assert.False(Find("LoadingPanel").activeSelf);
            Assert.True(GameRun.Get<AssetBundleImportManager>().IsLoaded(AssetBundleEnum.nudity));
        }
    }

    [Fact]
    public void TransitionJob_ATransitionSnapshotsAndPlaysItsTextureAndASecondRequestWithinATenthIsDropped()
    {
        using (var game = new GameRun())
        {
            TransitionQuadAnim transition = GameRun.Get<TransitionQuadAnim>();
            Material material = (Material)GameScene.GetField(transition, "transitionMaterial");
            // Sixty frames warm up the scene before the baseline log count is taken.
            game.Run("frames 60");
            int before = Count(game, "Animated Transition");
            // The second request, three frames after the first, is dropped, so only one transition
            // is logged.
            transition.StartTransition(1);
            game.Run("frames 3");
            transition.StartTransition(0);
            game.Run("frames 3");
            Assert.Equal(before + 1, Count(game, "Animated Transition"));
            // A transition snapshots the screen into _MainTex and uses the placeholder texture as
            // its colorize mask.
            Assert.NotNull(material.GetTexture("_MainTex"));
            Assert.Same(Content.placeholderTexture, material.GetTexture("_ColorizeMask"));
            Assert.InRange(material.GetFloat("_ColorizePower"), 0.5f, 1f);
            // Within 1.2 s the colorize power fades to zero or below, and a new request is then
            // accepted.
            game.Run("wait 1.2");
            Assert.True(material.GetFloat("_ColorizePower") <= 0);
            transition.StartTransition(0);
            game.Run("frames 1");
            Assert.Equal(before + 2, Count(game, "Animated Transition"));
        }
    }

    [Fact]
    public void LoadingSceneJob_FadesInThenLoadsTheGameSceneWithPercentBarAndRisingPop()
    {
        using (var game = new GameRun())
        {
            // The running game is quit and the program is started again on the same data, this
            // time in the loading scene.
            Host.Quit();
            Program.Start(game.Data, GameScene.LoadingName);
            AsyncLoaderPercent loader = GameRun.Get<AsyncLoaderPercent>();
            game.Run("wait 0.13");
            // At 0.13 s the canvas group is about halfway through its fade-in.
            Assert.InRange(loader.canvasGroup.alpha, 0.45f, 0.56f);
            while (!game.Screen.Contains("LoadingPercent:")) game.Run("frames 1");
            // The percent label appears only once the fade-in is complete.
            Assert.Equal(1f, loader.canvasGroup.alpha);
            Assert.Contains("LoadingPercent:  0%", game.Screen);
            game.Run("frames 1");
            // Each frame moves loading forward by a third: 0%, 33% and then 66%, with the bar at
            // 2/3 and the load sound's pitch rising.
            Assert.Contains("LoadingPercent:  33%", game.Screen);
            float pitch = loader.loadSound.pitch;
            game.Run("frames 1");
            Assert.Contains("LoadingPercent:  66%", game.Screen);
            Assert.True(loader.loadSound.pitch > pitch && loader.loadSound.isPlaying);
            Assert.Equal(2f / 3, loader.barImage.fillAmount, 3);
            game.Run("frames 2");
            // Two frames after 66% the loader is gone and the game scene's title is shown.
            Assert.Null(GameRun.Get<AsyncLoaderPercent>());
            Assert.NotNull(GameRun.Get<DialogueView>());
            Assert.Contains("TitleText: Click to start", game.Screen);
        }
    }
}
