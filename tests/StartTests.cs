// Starting a game and saving/resuming it, as a player does through the example's scene.
using System.IO;
using System.Linq;
using BigOS.Localization.DialogueSystem;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SaveSlotStartShowsTheAgeNoticeOnceAndLevelA00()
    {
        using (var game = new GameRun())
        {
            // The start button names slot 1 before anything is saved.
            game.Run("frames 10", "click");
            Assert.Contains("StartGame: Slot 1", game.Screen);
            game.Run("press StartGame", "wait 2");
            Assert.Contains("AgeNoticeText:", game.Screen);
            game.Run("press AgeOK", "press Resume", "wait 2");

            DialogueSave save = GameRun.Get<DialogueSave>();
            Assert.Equal("A 0 0", save.currentDef.name);
            // The save holds one record per level, four in this content.
            Assert.Equal(4, save.levelsPersData.LevelPers.Count);
            Assert.True(GameRun.Get<DialogueView>().backdropPlane.activeSelf);
            Assert.Contains("Click to start the conversation", game.Screen);
            Assert.DoesNotContain("AgeNoticeText:", game.Screen);

            // After a restart, the age notice is not shown again.
            Host.Quit();
            game.Start();
            game.Run("frames 10", "click", "press StartGame", "wait 2");
            Assert.DoesNotContain("AgeNoticeText:", game.Screen);
        }
    }

    [Fact]
    public void ASecondRunResumesWhereTheFirstStopped()
    {
        using (var game = new GameRun())
        {
            // Two clicks advance the conversation, key A adds 10 experience and scroll changes the
            // zoom recorded below. The waits total 12 seconds.
            game.Run("frames 10", "press ContinueLastSave", "wait 2", "click", "wait 4", "click", "wait 4", "key A", "scroll 1", "wait 2");
            DialogueSave save = GameRun.Get<DialogueSave>();
            string message = save.currentlevelPers.monoMessageID;
            int zoom = save.currentZoom;
            int experience = GameRun.Get<DialogueUI>().exp.value;
            // An extra unlocked entry checks that the unlocked-levels list itself is saved.
            GameRun.Get<LevelManager>().unlockedLevels.value.Add("A 0 0");
            Assert.Equal(10, experience);
            Host.Quit();
            // Quitting writes the slot file under the run's data folder.
            Assert.True(File.Exists(Path.Combine(game.Data, "persistent", "Slot0.json")));

            game.Start();
            game.Run("frames 10", "press ContinueLastSave", "wait 1");
            save = GameRun.Get<DialogueSave>();
            Assert.Equal(message, save.currentlevelPers.monoMessageID);
            // The restored message id must match both the saved record and the live message
            // object.
            Assert.Equal(message, save.currentMonoMessage.GetIDS());
            Assert.Equal(zoom, save.currentZoom);
            Assert.Equal(experience, GameRun.Get<DialogueUI>().exp.value);
            Assert.Contains("A 0 0", GameRun.Get<LevelManager>().unlockedLevels.value);
            // About 12 seconds passed in the first run, so at least 10 must be saved and reloaded.
            Assert.True(save.elapsedTime.value >= 10);
        }
    }

    [Fact]
    public void AMissingSlotFileStartsAFreshGame()
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10", "press ContinueLastSave", "wait 2", "key A");
            Host.Quit();
            // With the slot file deleted, the next start has no saved progress to load.
            File.Delete(Path.Combine(game.Data, "persistent", "Slot0.json"));

            game.Start();
            game.Run("frames 10", "press ContinueLastSave", "wait 1");
            Assert.Equal(0, GameRun.Get<DialogueUI>().exp.value);
            Assert.Equal("A 0 0", GameRun.Get<DialogueSave>().currentDef.name);
            // The fresh game sits at the first dialogue node after Start in A 0 0, with no
            // experience.
            Assert.Equal(GameRun.Get<DialogueSave>().currentGraph.GetStart().GetNextDialogueNode(), GameRun.Get<DialogueSave>().currentMonoMessage);
        }
    }

    [Fact]
    public void ASaveWithEveryLevelFinishedResumesAtTheFirstLevelAvailableNow()
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10", "press ContinueLastSave", "wait 1");
            // "Finished" marks a save with every level done; A 0 0 is also put in the unlocked
            // list.
            GameRun.Get<DialogueSave>().currentlySelectedLevel.value = "Finished";
            GameRun.Get<LevelManager>().unlockedLevels.value.Add("A 0 0");
            Host.Quit();

            game.Start();
            game.Run("frames 10", "press ContinueLastSave", "wait 1");
            // On resume the save moves to A 0 1, both as the current definition and as the
            // persisted selection.
            Assert.Equal("A 0 1", GameRun.Get<DialogueSave>().currentDef.name);
            Assert.Equal("A 0 1", GameRun.Get<DialogueSave>().currentlySelectedLevel.value);
        }
    }
}
