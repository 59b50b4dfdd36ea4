// Level progression, the what-now menu and the level selector panel, as a player reaches them through the example's scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using PanelType = LevelSelectorViewModel.ButtonBlueprint.PlatonicButtonType;

public class LevelTests
{
    static LevelManager Levels => GameRun.Get<LevelManager>();
    static LevelSelectorViewModel Panel => GameRun.Get<LevelSelectorViewModel>();
    static DialogueSave Save => GameRun.Get<DialogueSave>();
    /// <summary>
    /// Joins level names with commas, so a whole list compares as one string; an empty list gives
    /// the empty string used in the theory rows.
    /// </summary>
    static string Names(IEnumerable<LevelDefinition> defs) => string.Join(",", defs.Select(d => d.name));
    /// <summary>
    /// GameObject.Find returns only active objects, so this is false for hidden and absent objects
    /// alike.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    // A new game folder; with a nudity bundle (a zip holding "Placeholder.png", the cover art's name) when asked.
    static GameRun Start(bool bundle = false)
    {
        // The folder is made here rather than by GameRun, so the bundle files already exist when
        // the scene starts.
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        // Both bundle file names get the same one-entry zip. With bundle false the list is empty
        // and no file is written.
        foreach (string file in bundle ? new[] { "nudity.bundle", "nudity_linux.bundle" } : new string[0])
            using (ZipArchive zip = ZipFile.Open(Path.Combine(data, file), ZipArchiveMode.Create))
            using (Stream png = zip.CreateEntry("Placeholder.png").Open())
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32 });
        var game = new GameRun(data);
        game.Run("frames 10");
        return game;
    }

    // A game past the age notice, at the first line of "A 0 0", with the given progress.
    static GameRun Play(bool bundle, params string[] unlocked)
    {
        GameRun game = Start(bundle);
        // ContinueLastSave loads the new folder's save. The extra names are appended after
        // loading, so they add to what the save holds, and repeats are not removed here.
        game.Run("press ContinueLastSave", "wait 2", "press AgeOK", "press Resume", "wait 1");
        Levels.unlockedLevels.value.AddRange(unlocked);
        return game;
    }

    // Clicks through the conversation (first answer where asked) until it ends in the what-now menu.
    static void Finish(GameRun game)
    {
        DialogueUI ui = GameRun.Get<DialogueUI>();
        // Runs at most 30 steps of 0.6 s; if the menu is not reached by then, the loop just stops
        // and the caller's asserts fail.
        for (int i = 0; i < 30 && ui.currentDialogueMode != DialogueUI.DialogueModeEnum.whatNowMenu; i++)
            game.Run(ui.currentDialogueMode == DialogueUI.DialogueModeEnum.Answers ? "press Answer 1" : "click", "wait 0.6");
    }

    [Fact]
    public void FinishingALevelOffersItsNextLevelsInTheWhatNowMenu()
    {
        using (var game = Play(false))
        {
            // Finishing A 0 0 unlocks only itself and offers two next levels, the park and the
            // library, with no third button.
            Finish(game);
            Assert.Equal(new[] { "A 0 0" }, Levels.unlockedLevels.value);
            Assert.Contains("WhatNow 1 Text: Walk with Tami in the park", game.Screen);
            Assert.Contains("WhatNow 2 Text: Find Tami in the library", game.Screen);
            Assert.False(Active("WhatNow 3"));

            // Hovering the second option shows its tooltip with the cover art of
            // Content.levels[2]; unhovering and a second's wait hide it.
            game.Run("press WhatNow Hover 2");
            Assert.Contains("WhatNow 2 Tooltip Title: The Library", game.Screen);
            Assert.Contains("WhatNow 2 Tooltip Text: Tami is studying for an exam.", game.Screen);
            Assert.Same(Content.levels[2].coverArt, GameObject.Find("WhatNow 2 Tooltip Image").GetComponent<Image>().sprite);
            game.Run("press WhatNow Unhover 2", "wait 1");
            Assert.False(Active("WhatNow 2 Tooltip"));

            Assert.Contains("PhoneTitle: The Park", game.Screen);
            // Next and Screen Enter move the phone from the park to the library. The photo press
            // then runs the animated transition and loads A 1 0, and the menu is gone.
            game.Run("press WhatNow Next", "press WhatNow Screen Enter", "wait 1");
            Assert.Contains("PhoneTitle: The Library", game.Screen);
            Assert.Contains("PhoneAction: Find Tami in the library", game.Screen);
            Assert.Contains("PhoneFlavorText: Tami is studying for an exam", game.Screen);

            game.Log.Clear();
            game.Run("press WhatNow Photo", "wait 2");
            Assert.Contains("Log: Animated Transition", game.Log);
            Assert.Equal("A 1 0", Save.currentDef.name);
            Assert.False(Active("WhatNowPanel"));
            game.Run("click", "wait 1");
            Assert.Contains("Shh, this is a library.", game.Screen);
        }
    }

    [Fact]
    public void WithEveryLevelUnlockedTheMenuCongratulatesAndOffersTalkingAgain()
    {
        using (var game = Play(false))
        {
            // Holding Alpha1 with Alpha4 and releasing both unlocks every level in address order.
            // That leaves nothing available and the Collection hidden.
            game.Run("hold Alpha1 Alpha4", "release Alpha1", "release Alpha4");
            Assert.Equal("A 0 0,A 0 1,A 1 0,B 0 0", string.Join(",", Levels.unlockedLevels.value));
            Assert.Empty(Levels.GetListOfAvailableLevels());
            Assert.False(Active("Collection"));

            Finish(game);
            Assert.Contains("CongratulationsText: Congratulations!", game.Screen);
            Assert.False(Active("WhatNowPanel"));
            // The congratulations must be dismissed and the pointer moved before Talk again and
            // the Collection appear.
            game.Run("wait 1.5", "press OK Congratulations", "mouse 900 500", "wait 1");
            Assert.DoesNotContain("Congratulations!", game.Screen);
            Assert.Contains("ContinueText: Talk again", game.Screen);
            Assert.True(Active("Collection"));

            // The first TalkAgain selects Finished and restarts A 0 0 at the message after its
            // Start node; two more presses reach Anon's reply.
            game.Run("press TalkAgain", "wait 1");
            Assert.Equal("Finished", Save.currentlySelectedLevel.value);
            Assert.Equal("A 0 0", Save.currentDef.name);
            Assert.Same(Save.currentGraph.GetStart().GetNextDialogueNode(), Save.currentMonoMessage);
            game.Run("press TalkAgain", "press TalkAgain", "wait 1");
            Assert.Contains("I come here every morning.", game.Screen);
        }
    }

    [Fact]
    public void TheUnlockCheatLeavesOutDisabledLevelsAndNudityLevelsWithoutTheirBundle()
    {
        using (var game = Start())
        {
            // Content.levels[1] is disabled and levels[3] needs a bundle this folder lacks, so the
            // cheat unlocks only the other two.
            Content.levels[1].disableLevel = true;
            Content.levels[3].nudity = true;
            game.Run("hold Alpha1 Alpha4", "release Alpha1", "release Alpha4");
            Assert.Equal("A 0 0,A 1 0", string.Join(",", Levels.unlockedLevels.value));
        }
    }

    // The menu's flag set while the menu has not yet fetched its levels (ShowMenu not called) and none are left.
    [Fact]
    public void TheWhatNowFlagWaitsForTheMenuToFetchItsLevels()
    {
        using (var game = Play(false, "A 0 0", "A 0 1", "A 1 0", "B 0 0"))
        {
            // All four levels are unlocked, so the list is empty; two frames with the flag on must
            // log no exception.
            GameRun.Get<DialogueUI>()._whatNowMenuIsOn.value = true;
            game.Run("frames 2");
            Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
        }
    }

    [Fact]
    public void TheLevelPanelOpensUnderThePointerAndLoadsAReleasedLevel()
    {
        using (var game = Play(true, "A 0 0", "A 0 1"))
        {
            Assert.False(Active("LevelPanel"));
            // A pointer at x 60 opens the panel. Guide names give type, state and the three
            // address numbers: A 0 0 is selected, A 0 1 unlocked, A 1 0 available, and folder 1 0
            // 0 shows no level yet.
            game.Run("mouse 60 500", "frames 2");
            Assert.True(Panel.IsLevelPanelUp());
            Assert.Equal(new[] { "Guide folder none 0 0 0", "Guide levelButton selected 0 0 0", "Guide levelButton unlocked 0 0 1",
                "Guide levelButton available 0 1 0", "Guide folder none 1 0 0" }, Panel.panelButtonGuides.Select(g => g.name));

            // Opening folder 1 0 0 inserts an empty guide at index 4. That pushes the folder to 5,
            // puts its B 0 0 level at 6 and turns on the girl B folder's colourised open look.
            game.Run("up Guide folder none 1 0 0", "frames 2");
            Assert.Equal(PanelType.empty, Panel.panelButtonGuides[4].blueprint.buttonType);
            Assert.Equal("Guide folder none 1 0 0", Panel.panelButtonGuides[5].name);
            Assert.Equal("Guide levelButton available 1 0 0", Panel.panelButtonGuides[6].name);
            Assert.True(Panel.panelButtonAppearances.Single(a => a.name == "Appearance Folder of Girl B").folderOpenObjectColorized.activeSelf);

            // Hovering the unlocked A 0 1 shows its summary and name. Its art is the bundle's
            // Placeholder image, not Content.placeholderSprite.
            game.Run("key Escape", "hover Guide levelButton unlocked 0 0 1", "frames 2");
            Assert.Contains("LevelInfoSummary: Tami wants to show you her favourite spot.", game.Screen);
            Assert.Contains("LevelInfoName: Tami\nThe Park", game.Screen);
            Image art = GameObject.Find("LevelInfoImage").GetComponent<Image>();
            Assert.NotSame(Content.placeholderSprite, art.sprite);
            Assert.Equal("Placeholder", art.sprite.name);

            // After the press on folder 0 0 0 and 20 frames, an empty guide follows that folder,
            // and every Level A appearance reports being nested in a folder.
            game.Run("key Escape", "up Guide folder none 0 0 0", "frames 20");
            Assert.Equal(new[] { "Guide folder none 0 0 0", "Guide empty none 0 0 0" }, Panel.panelButtonGuides.Take(2).Select(g => g.name));
            Assert.All(Panel.panelButtonAppearances.Where(a => a.name.StartsWith("Appearance Level A")), a => Assert.True(a.buttonVisuallyNestedInAFolder));

            // Releasing on the available B 0 0 button loads that level at its start prompt.
            game.Run("up Guide levelButton available 1 0 0", "wait 2");
            Assert.Equal("B 0 0", Save.currentDef.name);
            Assert.Contains("StartTalkingText: Click to start the conversation", game.Screen);
        }
    }

    /// <summary>
    /// Rows give unlocked names, disabled and nudity names (matched by substring), bundle present,
    /// and the expected list. An empty string leaves the save as is, while null and "x" are set as
    /// given. In those three rows only A 0 0 is offered, and the unlocked list must be empty
    /// afterwards. Later rows show each level's conditions, and that a nudity level returns once
    /// the bundle exists.
    /// </summary>
    [Theory]
    [InlineData("", "", "", false, "A 0 0")]
    [InlineData(null, "", "", false, "A 0 0")]
    [InlineData("x", "", "", false, "A 0 0")]
    [InlineData("A 0 0", "", "", false, "A 0 1,A 1 0")]
    [InlineData("A 0 0,A 0 1", "", "", false, "A 1 0,B 0 0")]
    [InlineData("A 1 0", "", "", false, "")]
    [InlineData("A 0 0", "A 0 1", "", false, "A 1 0")]
    [InlineData("A 0 0,A 0 1", "A 1 0", "", false, "B 0 0")]
    [InlineData("A 0 0", "", "A 1 0", false, "A 0 1")]
    [InlineData("A 0 0", "", "A 1 0", true, "A 0 1,A 1 0")]
    public void AvailableLevelsFollowProgressConditionsAndFlags(string unlocked, string disabled, string nudity, bool bundle, string expected)
    {
        using (var game = Start(bundle))
        {
            foreach (LevelDefinition def in Content.levels)
            {
                def.disableLevel = disabled.Contains(def.name);
                def.nudity = nudity.Contains(def.name);
            }
            // The list is set only when the row gives a value; null replaces it with null.
            if (unlocked != "") Levels.unlockedLevels.value = unlocked?.Split(',').ToList();
            Assert.Equal(expected, Names(Levels.GetListOfAvailableLevels()));
            if (expected == "A 0 0") Assert.Empty(Levels.unlockedLevels.value);
        }
    }

    [Fact]
    public void LevelAddressesParseFromNamesAndMalformedNamesGiveNone()
    {
        using (var game = Start())
        {
            DefInt3Helper helper = GameRun.Get<DefInt3Helper>();
            // B 2 3 gives (1, 2, 3), R 0 4 and (16, 0, 4) convert both ways, and a name without
            // spaces gives (-1, -1, -1).
            Assert.Equal(new Int3(1, 2, 3), helper.GetInt3FromDef("B 2 3"));
            Assert.Equal(new Int3(16, 0, 4), helper.GetInt3FromDef("R 0 4"));
            Assert.Equal("R 0 4", helper.GetStringFromInt3(new Int3(16, 0, 4)));
            Assert.Equal(new Int3(0, 1, 0), DefInt3Helper.GetInt3FromDef(Content.levels[2]));
            Assert.Equal(new Int3(-1, -1, -1), helper.GetInt3FromDef("A00"));
            // Finished and the absent A 0 5 find no level. In the list conversion only A 0 1
            // survives; A0 and Q 0 0 are dropped.
            Assert.Null(helper.GetLevelDefFromName("Finished"));
            Assert.Null(helper.GetLevelDefFromName("A 0 5"));
            Assert.Same(Content.levels[3], helper.GetLevelDefFromName("B 0 0"));
            Assert.Equal(new[] { new Int3(0, 0, 1) }, helper.ConvertListOfLevelAdressesToInt3(new List<string> { "A 0 1", "A0", "Q 0 0" }));
        }
    }

    /// <summary>
    /// Types are the first letter of each guide's button type: F folder, L level, E empty. Tami's
    /// open folder with three levels is padded by one empty before Sara's folder, and Sara's alone
    /// is padded by four. The hash is 3 for Tami's flag, 6 for Sara's, 9 for both and 0 for none,
    /// even when Tami's levels are hidden.
    /// </summary>
    [Theory]
    [InlineData(true, false, false, "F L L L F", 3)]
    [InlineData(true, true, false, "F L L L E F L", 9)]
    [InlineData(false, true, false, "F E E E E F L", 6)]
    [InlineData(false, false, false, "F F", 0)]
    [InlineData(true, true, true, "F L", 9)] // Tami's levels all hidden: only Sara's folder, which must get her appearance
    public void FolderStatesRebuildTheGuidesAndPadAnOpenFolderToANewRow(bool tami, bool sara, bool tamiNudity, string types, int hash)
    {
        using (var game = Play(false, "A 0 0", "A 0 1"))
        {
            // Every A level is flagged nudity when tamiNudity is set. The folder flags are set
            // after the panel opens, and two frames rebuild the guides.
            foreach (LevelDefinition def in Content.levels) def.nudity = tamiNudity && def.name.StartsWith("A");
            game.Run("mouse 60 500", "frames 2");
            Panel.girlFolders.value[0] = tami;
            Panel.girlFolders.value[1] = sara;
            game.Run("frames 2");
            Assert.Equal(hash, Panel.hashOfLevelfolders);
            Assert.Equal(types, string.Join(" ", Panel.panelButtonGuides.Select(g => g.blueprint.buttonType.ToString().ToUpper()[0])));
            // Each folder appearance must carry the girl number of the guide it is bound to.
            Assert.All(Panel.panelButtonAppearances.Where(a => a.folderGirlNumber >= 0), a => Assert.Equal(a.folderGirlNumber, a.guide.blueprint.girlOwner));
        }
    }

    [Fact]
    public void TheCarouselWrapsBothWaysAndAButtonSwitchesLevel()
    {
        using (var game = Play(false, "A 0 0"))
        {
            WhatNowMenu menu = GameRun.Get<WhatNowMenu>();
            // KeypadEnter ends the conversation at once, and the sliding photos sit at x 0, -400,
            // -800 and 400.
            game.Run("key KeypadEnter", "frames 2");
            Assert.Equal(new[] { 0f, -400f, -800f, 400f }, menu.parentOfSlideablePhotos.GetComponentsInChildren<RectTransform>()
                .Where(r => r.name.StartsWith("Sliding Photo")).Select(r => r.anchoredPosition.x));
            // Two Next presses from the first option wrap back to index 0, the park. Previous from
            // 0 wraps to 1, the library, with the slider past x 700.
            game.Run("press WhatNow Next", "press WhatNow Next");
            Assert.Equal(0, menu.selectedIndexInWhatNowMenu.value);
            Assert.True(menu.sliderTransform.anchoredPosition.x < -300);
            Assert.Contains("PhoneTitle: The Park", game.Screen);
            game.Run("press WhatNow Previous");
            Assert.Equal(1, menu.selectedIndexInWhatNowMenu.value);
            Assert.True(menu.sliderTransform.anchoredPosition.x > 700);
            Assert.Contains("PhoneTitle: The Library", game.Screen);

            // WhatNow 1 loads A 0 1 even while the carousel shows the library.
            game.Run("press WhatNow 1", "wait 2");
            Assert.Equal("A 0 1", Save.currentDef.name);
            Assert.False(Active("WhatNowPanel"));
        }
    }
}
