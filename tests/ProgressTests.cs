// Leveling, perk discovery, the skill tree and collectible cards, as a player meets them in the example's scene.
using System;
using System.Linq;
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives a scripted game through GameRun command strings and checks on-screen text, persisted
/// values and scene components for experience, levels, ability points, perk choice, the skill tree
/// and the card collection. Most tests replay Begin to reach the first message of the conversation.
/// They then press keys and wait, or set persisted values directly and let frames pass so the game
/// reacts. Persisted state is read through PersInt and PersIntList wrappers keyed by name, and some
/// tests quit the host and start again inside one GameRun to check what survives a restart.
/// </summary>
public class ProgressTests
{
    // A fresh game, the conversation of "A 0 0" started at its first message.
    static readonly string[] Begin = { "frames 10", "click", "press StartGame", "wait 2", "press AgeOK", "press Resume", "wait 2", "click", "wait 3" };
    /// <summary>
    /// Each press adds 10 experience, so six presses give 60: 50 fills level 1 and 10 carries into
    /// level 2, which needs 140.
    /// </summary>
    static readonly string[] SixA = Enumerable.Repeat("key A", 6).ToArray();
    const string FirstLine = "Oh, hi! I didn't expect you here.";

    /// <summary>
    /// Passing true also searches inactive objects, so hidden panels and covers are found; First
    /// throws if no component has that exact GameObject name.
    /// </summary>
    static T Named<T>(string name) where T : Component => Object.FindObjectsOfType<T>(true).First(c => c.name == name);
    /// <summary>
    /// A new wrapper is built on every access, keyed by the name the game stores ability points
    /// under, so each read shows the game's current value.
    /// </summary>
    static PersInt Points => new PersInt("AbilityPoints");
    /// <summary>
    /// One entry per skill, in skill-graph order: index 0 is Charmer, 1 is Quick Wit and 2 is Brave
    /// Heart.
    /// </summary>
    static PersIntList Skills => new PersIntList("SkillLevel");

    [Fact]
    public void TheAKeyAddsExperienceThatTheBadgeShowsAndLevelsGrantPoints()
    {
        using (var game = new GameRun())
        {
            game.Run(Begin);
            game.Run("key A", "frames 30");
            // Newlines are normalised so the multiline expectation matches on any platform.
            Assert.Contains("LevelNumber: 1\nExperienceText: 10/50\nGainedExperienceText: + 10 experience", game.Screen.Replace(Environment.NewLine, "\n"));
            game.Run("wait 3.5");
            // The gained-experience line is gone after 3.5 seconds.
            Assert.DoesNotContain("GainedExperience", game.Screen);
            game.Run(SixA.Take(5).ToArray());
            game.Run("frames 30");
            Assert.Contains("LevelNumber: 2\nExperienceText: 10/140", game.Screen.Replace(Environment.NewLine, "\n"));
            // The bar fills to inLevel/needed, 10/140 ≈ 0.071, compared to three decimals.
            Assert.Equal(10 / 140f, Named<Image>("LevelBar").fillAmount, 3);
            // This level-up comes well after the first second from load, so it grants a point
            // (compare the test on early levels).
            Assert.Equal(1, Points.value);
            Assert.Equal(2, new PersInt("Level").value);

            // The saved experience is no gain on the next start.
            Host.Quit();
            // After the restart, experience loaded from the save must not be shown as a fresh
            // gain.
            game.Start();
            game.Run("frames 10");
            Assert.DoesNotContain("GainedExperience", game.Screen);
        }
    }

    [Fact]
    public void APointDealsPerkCardsAndReleasingOneSpendsItOnThatSkill()
    {
        using (var game = new GameRun())
        {
            // The seed makes the dealt perk cards repeatable, so Charmer is dealt first.
            UnityEngine.Random.InitState(3);
            game.Run(Begin);
            // The 60 experience crosses into level 2, and the point it grants switches the
            // dialogue into perk choice.
            game.Run(SixA);
            game.Run("wait 1");
            DialogueUI dialogue = GameRun.Get<DialogueUI>();
            Assert.Equal(DialogueUI.DialogueModeEnum.choosePerk, dialogue.currentDialogueMode);
            Assert.Contains("PerkHeader: Charmer", game.Screen);
            // Releasing the card spends the point on Charmer (skill index 0) and returns to the
            // dialogue at the same first line.
            game.Run("up Perk 0: Charmer", "wait 1");
            Assert.Equal(0, Points.value);
            Assert.Equal(new[] { 1, 0, 0 }, Skills.value);
            Assert.Equal(DialogueUI.DialogueModeEnum.Dialogue, dialogue.currentDialogueMode);
            Assert.DoesNotContain("PerkHeader", game.Screen);
            Assert.Contains(FirstLine, game.Screen);

            // 200 experience passes 50 + 140 = 190, reaching level 3 and another point. With
            // Charmer owned, the cards dealt are the two skills that became available, sorted here
            // so the deal order does not matter.
            dialogue.exp.value = 200;
            game.Run("wait 1");
            Assert.Equal(new[] { "Brave Heart", "Quick Wit" }, Object.FindObjectsOfType<SkillDiscoveryCard>().Where(c => c.thisSkillDefinition != null)
                .Select(c => c.header.text).OrderBy(t => t));
        }
    }

    [Fact]
    public void TheBadgeOpensTheSkillTreeWithTooltipsAndClicksWaitUntilOK()
    {
        using (var game = new GameRun())
        {
            game.Run(Begin);
            // The click after opening the tree must not advance the dialogue, so the first line
            // stays on screen.
            game.Run("press LevelBadge", "wait 1", "click", "wait 1");
            Assert.True(GameRun.Get<SkillTreeManager>().isCurrentlyDisplayedAndFocused());
            Assert.Contains(FirstLine, game.Screen);
            game.Run("hover Skill Slot 0/SkillInteractable(Clone)");
            // Charmer is available with no skill owned, so its tooltip ends in the green colour
            // tag.
            Assert.Contains("SkillTooltipText: <b>Charmer</b>\n<i>Your smile opens doors.</i>\n\n+ 2 Charm\n+ 1 Wit\n \n<color=#87ff85>", game.Screen);
            game.Run("unhover Skill Slot 0/SkillInteractable(Clone)", "hover Skill Slot 2/SkillInteractable(Clone)");
            Assert.Contains("<b>Brave Heart</b>", game.Screen);
            // Brave Heart needs Charmer, which is not owned yet, so its tooltip shows the red
            // unavailable line.
            Assert.Contains("<color=#ff529d>This perk is unavailable</color>", game.Screen);

            // Once OK closes the tree, the next click advances the dialogue past the first line.
            game.Run("press OK SkillTree", "wait 1", "click", "wait 3");
            Assert.False(GameRun.Get<SkillTreeManager>().isCurrentlyDisplayedAndFocused());
            Assert.DoesNotContain(FirstLine, game.Screen);
        }
    }

    [Fact]
    public void ACardIsUncoveredOnItsFirstSightingAndOneWithFiveUncoversAll()
    {
        using (var game = new GameRun())
        {
            game.Run(Begin);
            // Answer 2 leads to a Wit dice test.
            game.Run("click", "wait 3", "click", "wait 3", "press Answer 2", "wait 2");
            UnityEngine.Random.InitState(2); // rolls 16 against Wit 10
            game.Run("press Roll", "wait 5", "press DiceContinue", "wait 2");
            Assert.Contains("Ha! That was funny.", game.Screen);
            // The click reaches the affection holding Tami's card, so the preview appears and logs
            // its animation.
            game.Run("click", "frames 10");
            GameObject preview = Named<CardUI>("CardPreview").gameObject;
            Assert.True(preview.activeInHierarchy);
            Assert.Contains(game.Log, l => l.Contains("\"Obtained Card\" Animation with: Tami laughing"));
            game.Run("wait 3");
            // The preview hides again after three seconds.
            Assert.False(preview.activeInHierarchy);

            game.Run("press Collection", "wait 1", "hover 1 Sara at sea");
            // Only Tami's card has been seen, so one of two is counted and only Sara's card stays
            // covered.
            Assert.Contains("CardCount: 1/2", game.Screen);
            Assert.False(Named<CardUI>("0 Tami laughing").coverObject.activeSelf);
            Assert.Contains("CardTooltipText: Found in scene <b>The Beach</b>", game.Screen);
            // A card's icon background takes the colour of the girl defined for the level holding
            // that card, here B 0 0.
            Assert.Equal(Content.gatheredLevels.GetLevelDef("B 0 0").girlDefinition.color, Named<CardUI>("1 Sara at sea").levelIconColorBackground.color);
            // Holding 1 and 5 together uncovers every card, so the count becomes 2/2.
            game.Run("hold Alpha1 Alpha5", "release Alpha1", "release Alpha5");
            Assert.Contains("CardCount: 2/2", game.Screen);
            Assert.False(Named<CardUI>("1 Sara at sea").coverObject.activeSelf);
        }
    }

    // The content's curve Linear(0,50,10,950) needs 50, 140, 230 ... for levels 1, 2, 3; the comment's example uses 100 and 150.
    [Theory]
    [InlineData(false, 0, 1, 0, 50)]
    [InlineData(false, 50, 1, 50, 50)]
    [InlineData(false, 51, 2, 1, 140)]
    [InlineData(false, 190, 2, 140, 140)]
    [InlineData(false, 191, 3, 1, 230)]
    [InlineData(true, 100, 1, 100, 100)]
    [InlineData(true, 120, 2, 20, 150)]
    public void CalculateCurrentLevelCountsExperienceAlongTheCurve(bool commentCurve, int experience, int level, int inLevel, int needed)
    {
        // With the content curve, exactly 50 stays at level 1 with a full 50/50 bar, and 51 moves
        // to level 2 with 1 of 140. 190 is 50 + 140 and still shows 140/140 at level 2, while 191
        // reaches level 3.
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            // Replacing the curve before the call means levels 1 and 2 need 100 and 150, so 120
            // gives level 2 with 20/150.
            if (commentCurve) Content.mainConfig.LevelingCurve = AnimationCurve.Linear(0, 100, 1, 150);
            LevelingSystem leveling = GameRun.Get<LevelingSystem>();
            leveling.CalculateCurrentLevel(experience);
            Assert.Equal((level, inLevel, needed), (new PersInt("Level").value, leveling.expInCurrentLevel, leveling.expNeededForLeveling));
            // The call also writes the badge texts, not only the fields.
            Assert.Equal(level.ToString(), Named<Text>("LevelNumber").text);
            Assert.Equal(inLevel + "/" + needed, Named<Text>("ExperienceText").text);
        }
    }

    [Fact]
    public void LevelsGainedInTheFirstSecondAfterLoadGrantNoPointsEvenLater()
    {
        using (var game = new GameRun())
        {
            // Without Begin, all six presses land within the first second after load.
            game.Run(SixA);
            Assert.True(Time.timeSinceLevelLoad < 1);
            Assert.Equal(2, new PersInt("Level").value);
            game.Run("wait 2");
            // Waiting does not grant the withheld point later.
            Assert.Equal(0, Points.value);
            // Setting the persisted experience directly is enough; a couple of frames later the
            // game levels up to 3, and this level grants its point.
            new PersInt("Experience").value = 200;
            game.Run("frames 2");
            Assert.Equal(3, new PersInt("Level").value);
            Assert.Equal(1, Points.value);
        }
    }

    /// <summary>
    /// Rows show that a skill owned at any level, such as 2, is not offered again. Owning skill 1
    /// alone does not open skill 2, since skill 2 needs skill 0. Owning all three leaves nothing.
    /// </summary>
    [Theory]
    [InlineData(new[] { 0, 0, 0 }, new[] { 0 })]
    [InlineData(new[] { 1, 0, 0 }, new[] { 1, 2 })]
    [InlineData(new[] { 1, 0, 2 }, new[] { 1 })]
    [InlineData(new[] { 0, 1, 0 }, new[] { 0 })]
    [InlineData(new[] { 1, 1, 1 }, new int[0])]
    public void AvailableSkillsAreUnownedOnesWhoseRequirementsAreOwned(int[] levels, int[] available)
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            // The stored list is refilled in place, so the wrapper passed to GetAvailableSkills
            // reads these levels.
            Skills.value.Clear();
            Skills.value.AddRange(levels);
            Assert.Equal(available, BigosSkillTreeManager.GetAvailableSkills(Content.skillGraph, Skills, Content.skillGraph.GetAllNodesOfType<SkillDefinition>()));
        }
    }

    [Fact]
    public void AfterTheLastPerkNoCardsAreDealtThoughPointsRemain()
    {
        using (var game = new GameRun())
        {
            game.Run(Begin);
            Skills.value.Clear();
            // Charmer and Brave Heart owned leave Quick Wit as the only perk to deal.
            Skills.value.AddRange(new[] { 1, 0, 1 });
            Points.value = 2;
            game.Run("wait 1");
            Assert.Contains("PerkHeader: Quick Wit", game.Screen);
            SkillDiscoveryPanel panel = GameRun.Get<SkillDiscoveryPanel>();
            panel.selectedPerkAudioSource = null; // the selection sound is optional
            game.Run("up Perk 0: Quick Wit", "wait 1");
            // One of the two points is spent, and no perk is left for the remaining one.
            Assert.Equal((1, 1), (Points.value, Skills.value[1]));
            // No win particle plays, no cards are shown and a log line reports the empty deal.
            Assert.False(panel.winParticle.isPlaying);
            Assert.DoesNotContain("PerkHeader", game.Screen);
            Assert.Equal(DialogueUI.DialogueModeEnum.Dialogue, GameRun.Get<DialogueUI>().currentDialogueMode);
            Assert.Contains(game.Log, l => l.Contains("No perk discovery possible"));
        }
    }

    [Fact]
    public void APerkChosenOverTheWhatNowMenuReturnsToIt()
    {
        using (var game = new GameRun())
        {
            game.Run(Begin);
            Points.value = 1;
            game.Run("wait 1");
            DialogueUI dialogue = GameRun.Get<DialogueUI>();
            // With the what-now menu flag on, choosing a perk returns to that menu instead of the
            // dialogue.
            dialogue._whatNowMenuIsOn.value = true;
            game.Run("up Perk 0: Charmer");
            Assert.Equal(DialogueUI.DialogueModeEnum.whatNowMenu, dialogue.currentDialogueMode);
            Assert.Equal(1, Skills.value[0]);
        }
    }

    // Affection identifiers: 1001 (A 0 0, card "Tami laughing"), 2001 (A 0 1, no card), 4001 (B 0 0, card "Sara at sea").
    [Theory]
    [InlineData(new[] { 2001 }, "0/2", true, true)]
    [InlineData(new[] { 1001 }, "1/2", false, true)]
    [InlineData(new[] { 2001, 4001 }, "1/2", true, false)]
    [InlineData(new[] { 4001, 1001 }, "2/2", false, false)]
    public void TheCollectionUncoversTheCardsOfSeenAffections(int[] seen, string count, bool firstCovered, bool secondCovered)
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            // The order of seen identifiers does not matter, and 2001 has no card, so it uncovers
            // nothing.
            new PersIntList("AffectionStatementPers").value.AddRange(seen);
            game.Run("press Collection", "wait 1");
            Assert.Contains("CardCount: " + count, game.Screen);
            Assert.Equal((firstCovered, secondCovered), (Named<CardUI>("0 Tami laughing").coverObject.activeSelf, Named<CardUI>("1 Sara at sea").coverObject.activeSelf));
        }
    }

    // A card hung after message 105 (the dice success), 106 (the failure) or 104 (no dice on the way back to Start).
    [Theory]
    [InlineData(105u, "Found in scene <b>The Café</b>\nafter <b>Wit(Success)</b>")]
    [InlineData(106u, "Found in scene <b>The Café</b>\nafter <b>Wit(Failure)</b>")]
    [InlineData(104u, "Found in scene <b>The Café</b>")]
    public void ACardTooltipNamesTheDiceTestItsWayBackMeets(uint message, string tooltip)
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            // A new affection node is attached after the chosen message in A 0 0, and a new card
            // definition is attached to that node's card port.
            DTSGraph graph = Content.graphs.First(g => g.name == "A 0 0");
            AffectionNode affection = graph.AddNode<AffectionNode>();
            graph.nodes.OfType<MonoMessage>().First(m => m.id == message).GetOutputPort("exit").Connect(affection.GetInputPort("enter"));
            CollectibleCardDefinition def = graph.AddNode<CollectibleCardDefinition>();
            affection.GetOutputPort("card").Connect(def.GetInputPort("enter"));
            // A clone of an existing card gets the new definition. diceTestNode is cleared before
            // InitializeCard, so the dice line in the tooltip reflects what lies between the
            // message and the level start.
            CardUI card = Object.Instantiate(Named<CardUI>("0 Tami laughing"));
            card.def = def;
            card.diceTestNode = null;
            card.InitializeCard("", "", "", null, null, GameRun.Get<VocabularyAccess>(), Content.abilityGraph);
            Assert.Equal(tooltip.Replace("\n", Environment.NewLine), card.tooltipText.text);
        }
    }
}
