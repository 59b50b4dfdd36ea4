// Dialogue, answers and d20 dice tests, as a player drives them through the example's scene.
using System.Linq;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using Steamworks;
using UnityEngine;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// Each accessor looks its object up through GameRun.Get on every use, so it reads from
    /// whatever scene is loaded at that moment.
    /// </summary>
    static DialogueUI UI => GameRun.Get<DialogueUI>();
    static DiceUI Dice => GameRun.Get<DiceUI>();
    static DialogueSave Save => GameRun.Get<DialogueSave>();
    /// <summary>
    /// This is the identifier of the message the save currently points at, or null when there is
    /// none; tests compare it with Sig of the expected message number.
    /// </summary>
    static string Line => Save.currentMonoMessage == null ? null : Save.currentMonoMessage.GetIDS();
    static string Sig(uint id) => id.ToSignature();
    /// <summary>
    /// Reads the continue lock by field name through GameScene.GetField; tests use it to check how
    /// long a Continue press stays without effect.
    /// </summary>
    static float Cooldown => (float)GameScene.GetField(UI, "continueCooldown");
    static int Stat(string name) => SteamClientStandIn.Stats.TryGetValue(name, out int v) ? v : 0;

    /// <summary>A fresh game in level A 0 0, on the start prompt.</summary>
    static GameRun Begin()
    {
        GameRun game = new GameRun();
        // The steps run in this order: a click, StartGame, AgeOK on the age notice, then Resume,
        // leaving the game on the Start conversation prompt.
        game.Run("frames 10", "click", "press StartGame", "wait 2", "press AgeOK", "press Resume", "wait 1");
        return game;
    }

    /// <summary>From the start prompt of A 0 0 to the question with the three answers.</summary>
    static void ToAnswers(GameRun game) => game.Run("click", "wait 2", "click", "wait 1.5", "click", "wait 1.5");

    /// <summary>Seeds the die so that the next roll shows this face.</summary>
    static void Face(int face)
    {
        // Tries seeds 0, 1, 2 and so on until the first Random.Range(0, 20) after seeding equals
        // face - 1. The upper bound is exclusive, so draws run 0 to 19, and face 14 needs a first
        // draw of 13. Only faces 1 to 20 can ever match, so any other face keeps the loop running
        // forever.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (UnityEngine.Random.Range(0, 20) != face - 1) continue;
            // The check above used up the draw, so the same seed is set again. The roll's own
            // first Range call then repeats the matched value, as long as nothing draws from
            // Random before the roll.
            UnityEngine.Random.InitState(seed);
            return;
        }
    }

    /// <summary>
    /// Reads the solver's deltaAnim on the Tami model. The dice tests expect 1 while answers are
    /// shown, 0 after a success and 5 after a failure.
    /// </summary>
    static int TamiAnim => (int)GameScene.GetField(GameObject.Find("Tami Model").GetComponent<Live2DCharacterSolver>(), "deltaAnim");

    /// <summary>Picks the dice answer and rolls this face; watches for the big effect and the character's mood at the result.</summary>
    static (bool big, int anim) Roll(GameRun game, int face)
    {
        // Answer 2 is the Wit 10 dice answer. The 0.4 s wait passes the 0.3 s during which a Roll
        // press is not accepted.
        game.Run("press Answer 2", "wait 0.4");
        // The die is seeded right before the press, so the roll's draw is the seeded one.
        Face(face);
        game.Run("press Roll");
        bool big = false;
        int anim = -1;
        // Steps 300 single frames instead of one long wait. The wow timer is ORed in on every
        // frame, so a brief effect is still caught. The mood is read on the first frame
        // sequenceConcludedWithThisNode is set, and the anim < 0 check keeps later frames from
        // overwriting it.
        for (int i = 0; i < 300; i++)
        {
            game.Run("frames 1");
            big |= Dice.wowEffectScript._timer > 0;
            if (anim < 0 && Dice.sequenceConcludedWithThisNode != null) anim = TamiAnim;
        }
        return (big, anim);
    }

    [Fact]
    public void DialogueJob_AClickTypesTheFirstLineInTheGirlsWindowThenAnonSpeaks()
    {
        using (GameRun game = Begin())
        {
            Assert.Contains("ContinueText: Start conversation", game.Screen);
            // Cleared so the ACHIEVEMENT_5 check below can only pass if this conversation's first
            // line unlocked it.
            SteamClientStandIn.Unlocked.Clear();
            game.Run("click", "frames 10");
            Assert.Contains("GirlName: Tami", game.Screen);
            Assert.Contains("DirectionsText: She smiles", game.Screen);
            // Ten frames in, the name and directions are shown, but the line is still being typed
            // letter by letter; one second later it is complete.
            Assert.DoesNotContain("didn't expect you here.", game.Screen);
            game.Run("wait 1");
            Assert.Contains("Oh, hi! I didn't expect you here.", game.Screen);
            Assert.Contains("ACHIEVEMENT_5", SteamClientStandIn.Unlocked);
            // Line is still 101 after this click. Anon's line is reached only with the next click
            // a second later, and by then the girl's text is gone from the screen.
            game.Run("click", "wait 0.3");
            Assert.Equal(Sig(101), Line);
            game.Run("wait 1", "click", "wait 1.5");
            Assert.Contains("AnonText: I come here every morning.", game.Screen);
            Assert.DoesNotContain("GirlText:", game.Screen);
            Assert.Contains("ACHIEVEMENT_1", SteamClientStandIn.Unlocked);
        }
    }

    [Fact]
    public void ALevelsCharacterIndexPicksTheCharacterShown()
    {
        using (GameRun game = Begin())
        {
            // After the index is set, the debug RefreshDebug entry rebuilds the view. Index 1 must
            // show Sara's model and leave no Tami model.
            Save.currentDef.indexOfCharacter = 1;
            game.Run("menu DialogueView RefreshDebug");
            Assert.NotNull(GameObject.Find("Sara Model"));
            Assert.Null(GameObject.Find("Tami Model"));
        }
    }

    [Fact]
    public void AnswersJob_OneButtonPerAnswerAndTheChosenBranchWithAHalfSecondCooldown()
    {
        using (GameRun game = Begin())
        {
            ToAnswers(game);
            Assert.Equal(DialogueUI.DialogueModeEnum.Answers, UI.currentDialogueMode);
            Assert.Contains("Answer 1 Text: Sure, I'd love to.", game.Screen);
            // The dice answer's text has its stat and difficulty appended in bold, and a
            // three-answer question gets no fourth button.
            Assert.Contains("Answer 2 Text: Tell her a joke.<b> [Wit 10]</b>", game.Screen);
            Assert.Contains("Answer 3 Text: Maybe another time.", game.Screen);
            Assert.DoesNotContain("Answer 4", game.Screen);
            // After Answer 1, a 0.4 s wait and a Continue, the line is 104 from the chosen branch.
            // Only a further 0.1 s, half a second in all, and another Continue reach 107.
            game.Run("press Answer 1", "wait 0.4", "press Continue");
            Assert.Equal(Sig(104), Line);
            Assert.Contains("GirlText:", game.Screen);
            Assert.DoesNotContain("Answer 1 Text", game.Screen);
            game.Run("wait 0.1", "press Continue");
            Assert.Equal(Sig(107), Line);
        }
    }

    [Fact]
    public void DiceJob_ASuccessfulRollTakesTheSuccessBranchAndCollectsTheCard()
    {
        using (GameRun game = Begin())
        {
            ToAnswers(game);
            // Baselines are taken before the roll, so the later checks measure exactly one die,
            // one card and 30 experience gained.
            int dice = Stat("dice"), cards = Stat("cards"), exp = UI.exp.value;
            Assert.Equal(1, TamiAnim);
            // Two frames after the dice answer is chosen, the panel is up with the Wit header and
            // difficulty 10.
            game.Run("press Answer 2", "frames 2");
            Assert.Equal(DialogueUI.DialogueModeEnum.Dice, UI.currentDialogueMode);
            Assert.Contains("StatHeader: Wit", game.Screen);
            Assert.Contains("Difficulty: 10", game.Screen);
            game.Run("wait 0.4");
            // Face 14 against difficulty 10 is a success; the perk theory shows a shown value of
            // 10 is enough and 9 is not.
            Face(14);
            game.Run("press Roll", "wait 2.6");
            Assert.Contains("SuccessText: Success!", game.Screen);
            Assert.Equal(dice + 1, Stat("dice"));
            Assert.Equal(0, TamiAnim);
            Assert.True(GameObject.Find("D14").activeSelf);
            game.Run("wait 2.5");
            Assert.Equal(Sig(105), Line);
            Assert.Equal(DialogueUI.DialogueModeEnum.Dialogue, UI.currentDialogueMode);
            Assert.Contains("GirlText:", game.Screen);
            // Continuing from 105 reaches 107. Its affection statement grants 30 experience and a
            // card, and records affection 1001 as seen.
            game.Run("wait 2", "click", "frames 2");
            Assert.Equal(Sig(107), Line);
            Assert.Contains("StatementText: Tami liked your wit.", game.Screen);
            Assert.Equal(exp + 30, UI.exp.value);
            Assert.Equal(cards + 1, Stat("cards"));
            Assert.Contains(1001, UI.affectionStatementPers.value);
        }
    }

    [Fact]
    public void ContinueIsLockedForLettersTimesPausePerLetterAndAHeldButtonSkipsNoLine()
    {
        using (GameRun game = Begin())
        {
            game.Run("click");
            string first = "\n\n\nOh, hi! I didn't expect you here.";
            // The first line is 36 characters, three newlines plus 33 letters, so the lock is 36 ×
            // pausePerLetter. One frame has already counted down, hence the minus deltaTime; the
            // values are compared to three decimals.
            Assert.Equal(first.Length * UI.pausePerLetter - Time.deltaTime, Cooldown, 3);
            Assert.False(UI.continueButtonAnimator.active);
            // A Continue 0.1 s before the lock ends leaves Line at 101 and the continue button
            // hidden. Once the remaining 0.1 s passes, the button shows.
            game.Run($"wait {first.Length * UI.pausePerLetter - 0.1f:0.###}", "press Continue");
            Assert.Equal(Sig(101), Line);
            Assert.False(UI.continueButtonAnimator.active);
            game.Run("wait 0.1");
            Assert.True(UI.continueButtonAnimator.active);
            // Holding the mouse for a second moves from 101 only to 102, and releasing it 0.4 s
            // later gives 103. The hold advances one line, not several.
            game.Run("hold Mouse0", "wait 1");
            Assert.Equal(Sig(102), Line);
            game.Run("wait 0.4", "release Mouse0");
            Assert.Equal(Sig(103), Line);
        }
    }

    [Fact]
    public void ModesSwitchBetweenDialogueAnswersAndDice()
    {
        using (GameRun game = Begin())
        {
            // A press on Answer 1 before any answers are shown leaves Line at 101.
            game.Run("press Answer 1");
            Assert.Equal(Sig(101), Line);
            ToAnswers(game);
            // In answers mode the lock keeps this value. The click, the second's wait and the
            // Continue below neither move the line from 103 nor change the lock, and the continue
            // button stays hidden.
            float frozen = Cooldown;
            Assert.True(frozen > 0);
            game.Run("click", "wait 1", "press Continue");
            Assert.Equal(DialogueUI.DialogueModeEnum.Answers, UI.currentDialogueMode);
            Assert.Equal(Sig(103), Line);
            Assert.Equal(frozen, Cooldown);
            Assert.False(UI.continueButtonAnimator.active);
            // Choosing the dice answer switches to dice mode, activates the dice panel and hides
            // the girl's animator. The answer press and click that follow keep dice mode and the
            // line at 103.
            game.Run("press Answer 2", "frames 2");
            Assert.Equal(DialogueUI.DialogueModeEnum.Dice, UI.currentDialogueMode);
            Assert.True(Dice.activated);
            Assert.False(UI.MainAnimatorGirl.active);
            game.Run("press Answer 1", "click");
            Assert.Equal(DialogueUI.DialogueModeEnum.Dice, UI.currentDialogueMode);
            Assert.Equal(Sig(103), Line);
            game.Run("wait 0.4");
            // Face 3 is below difficulty 10, so after five seconds dialogue resumes on the failure
            // branch, 106.
            Face(3);
            game.Run("press Roll", "wait 5");
            Assert.Equal(DialogueUI.DialogueModeEnum.Dialogue, UI.currentDialogueMode);
            Assert.Equal(Sig(106), Line);
        }
    }

    [Fact]
    public void TheRollIsAcceptedAfterPointThreeSecondsOnlyOnceAndContinueEndsItAfterPointSix()
    {
        using (GameRun game = Begin())
        {
            ToAnswers(game);
            int dice = Stat("dice");
            // A Roll pressed right after the dice answer is chosen is not accepted. After 0.3 s, a
            // DiceContinue press starts the roll instead.
            game.Run("press Answer 2", "press Roll");
            Assert.False(Dice.aleaIactaEst);
            game.Run("wait 0.3");
            Face(12);
            game.Run("press DiceContinue");
            Assert.True(Dice.aleaIactaEst);
            // Presses during the roll do not roll again: the stash keeps 11, the zero-based draw
            // for face 12, and the dice stat rises by one only.
            game.Run("press Roll", "press DiceContinue");
            Assert.Equal(11, Dice.rolledNumberStash);
            Assert.Equal(dice + 1, Stat("dice"));
            game.Run("wait 2.5", "press DiceContinue");
            Assert.True(Dice.activated);
            game.Run("wait 0.6", "press DiceContinue");
            Assert.False(Dice.activated);
            Assert.Equal(Sig(105), Line);
        }
    }

    /// <summary>
    /// Voice-over language 0 leads to 203 and 1 leads to 202 in level A 0 1. The value is set after
    /// that level loads and before the clicks that reach the branch.
    /// </summary>
    [Theory]
    [InlineData(0, 203u)]
    [InlineData(1, 202u)]
    public void IfCultureLeadsByTheVoiceOverLanguage(int voiceOver, uint expected)
    {
        using (GameRun game = Begin())
        {
            ToAnswers(game);
            // Answer 3 ends A 0 0, and WhatNow 1 then loads A 0 1.
            game.Run("press Answer 3", "wait 1", "click", "wait 1", "press WhatNow 1", "wait 2");
            Assert.Equal("A 0 1", Save.currentDef.name);
            GameRun.Get<GameManager>().voicedLang.value = voiceOver;
            game.Run("click", "wait 2", "click", "frames 2");
            Assert.Equal(Sig(expected), Line);
        }
    }

    [Fact]
    public void ALevelWhoseStartLeadsToAnAnswerStillLoads()
    {
        using (GameRun game = Begin())
        {
            // Adds a second Start node to A 0 1's graph, moves it to the front of the node list
            // and wires its exit straight to a new Answer node. After the load, the current
            // message is null, yet the refresh is logged and the diagnostics header still names
            // the level.
            DTSGraph graph = Content.levels[1].conversationGraph;
            Start start = graph.AddNode<Start>();
            graph.nodes.Remove(start);
            graph.nodes.Insert(0, start);
            start.GetOutputPort("exit").Connect(graph.AddNode<Answer>().GetInputPort("enter"));
            ToAnswers(game);
            game.Run("press Answer 3", "wait 1", "click", "wait 1", "press WhatNow 1", "wait 2");
            Assert.Equal("A 0 1", Save.currentDef.name);
            Assert.Null(Save.currentMonoMessage);
            Assert.Contains("Log: Refreshing level A 0 1", game.Log);
            Content.diagnosticsSave.currentlySelectedLevel = "A 0 1";
            GameRun.Get<DialogueDiagnosticsManager>().Refresh();
            Assert.Equal("A 0 1", GameRun.Get<DialogueDiagnosticsManager>().headerText.text);
        }
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void AnAffectionRunsOncePerPassAndCollectsItsCardOnlyTheFirstTime(bool seenBefore, int newCards)
    {
        using (GameRun game = Begin())
        {
            // When seenBefore is set, 1001 is already recorded, so the affection must not yield a
            // new card.
            if (seenBefore) UI.affectionStatementPers.value.Add(1001);
            ToAnswers(game);
            // Face 15 succeeds and lands on 105.
            Roll(game, 15);
            int cards = Stat("cards"), exp = UI.exp.value;
            Assert.Equal(Sig(105), Line);
            // Asking 105 for its next node twice gives 107 both times and leaves experience
            // unchanged, so looking ahead does not run the affection.
            Assert.Equal(Sig(107), ((MonoMessage)Save.currentMonoMessage.GetNextDialogueNode()).GetIDS());
            Assert.Equal(Sig(107), ((MonoMessage)Save.currentMonoMessage.GetNextDialogueNode()).GetIDS());
            Assert.Equal(exp, UI.exp.value);
            game.Run("wait 2", "click", "frames 2");
            Assert.Equal(Sig(107), Line);
            // One more look-ahead from 107 comes before Continue. The affection still pays 30
            // experience exactly once, logs one statement, adds a card only when 1001 is new and
            // keeps 1001 in the list a single time.
            Save.currentMonoMessage.GetNextDialogueNode();
            game.Run("press Continue", "frames 2");
            Assert.Equal(exp + 30, UI.exp.value);
            Assert.Equal(cards + newCards, Stat("cards"));
            Assert.Single(game.Log, l => l.Contains("Affection Statement:"));
            Assert.Single(UI.affectionStatementPers.value, 1001);
        }
    }

    /// <summary>
    /// Rows read: perks pressed, levels of the first three skills, die face, face shown, success.
    /// Level 1 in skills 0 and 1 adds 4, so 6 shows 10 and succeeds while 5 shows 9 and fails.
    /// Skill 2 alone, or perks off, adds nothing, and 20 stays 20. The last row sets a bonus of 30,
    /// so 9 + 30 is clamped to 20.
    /// </summary>
    [Theory]
    [InlineData(false, new[] { 0, 1, 0 }, 6, 6, false)]
    [InlineData(true, new[] { 0, 0, 1 }, 6, 6, false)]
    [InlineData(true, new[] { 1, 1, 0 }, 6, 10, true)]
    [InlineData(true, new[] { 1, 1, 0 }, 5, 9, false)]
    [InlineData(true, new[] { 1, 1, 0 }, 20, 20, true)]
    [InlineData(true, new[] { 1, 0, 0, 30 }, 9, 20, true)]
    public void PerksAddTheirBonusToAFailedRollClampedTo20(bool perksOn, int[] skills, int face, int shown, bool success)
    {
        using (GameRun game = Begin())
        {
            // Only the four-value row changes content: the first skill node's
            // bonuses[1].paramBonus takes skills[3].
            if (skills.Length > 3) ((AnonSkillDefinition)Content.skillGraph.GetAllNodesOfType<SkillDefinition>()[0]).bonuses[1].paramBonus = skills[3];
            for (int i = 0; i < 3; i++) GameRun.Get<SkillTreeManager>().SkillLevel.value[i] = skills[i];
            if (perksOn) game.Run("press Perks");
            ToAnswers(game);
            (bool big, int anim) = Roll(game, face);
            // The big effect must appear exactly when 20 is shown, natural or clamped, and the
            // mood is 0 on success and 5 on failure.
            Assert.True(GameObject.Find("D" + shown).activeSelf);
            Assert.Equal(Sig(success ? 105u : 106u), Line);
            Assert.Equal(shown == 20, big);
            Assert.Equal(success ? 0 : 5, anim);
        }
    }

    [Fact]
    public void ContinueDuringThePerkBonusWaitsForTheOutcome()
    {
        using (GameRun game = Begin())
        {
            // Level 1 in the first two skills gives the +4 bonus, so face 6 becomes 10 and
            // succeeds.
            for (int i = 0; i < 2; i++) GameRun.Get<SkillTreeManager>().SkillLevel.value[i] = 1;
            game.Run("press Perks");
            ToAnswers(game);
            game.Run("press Answer 2", "wait 0.4");
            Face(6);
            game.Run("press Roll", "wait 3.1", "press DiceContinue");
            Assert.True(Dice.activated);
            game.Run("wait 3");
            Assert.Equal(Sig(105), Line);
        }
    }

    [Fact]
    public void DialogueStatsCountDiceTestsInAGraphOfAnyListedLetter()
    {
        using (GameRun game = new GameRun())
        {
            // Renaming B 0 0 to U 0 0 checks that the stats pass still finds its single Courage
            // test under the new letter.
            Content.graphs.First(g => g.name == "B 0 0").name = "U 0 0";
            game.Run("press Dialogue Stats");
            Assert.Contains(game.Log, l => l.StartsWith("Log: Uses of abilities") && l.Contains("U 0 0 \"The Beach\" total: 1 Courage"));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheLastLineEndsTheConversationWithTheWhatNowMenuOrTheTalkAgainOffer(bool allLevelsDone)
    {
        using (GameRun game = Begin())
        {
            // With the three other levels already unlocked, finishing A 0 0 completes the set.
            if (allLevelsDone) GameRun.Get<LevelManager>().unlockedLevels.value.AddRange(new[] { "A 0 1", "A 1 0", "B 0 0" });
            ToAnswers(game);
            // Answer 3 leads to the last line. The click after it marks the level Finished with
            // messageLevel -1, awards 40 experience and unlocks A 0 0.
            game.Run("press Answer 3", "wait 1", "click", "frames 2");
            Assert.Equal("Finished", Save.currentlevelPers.monoMessageID);
            Assert.Equal(-1, Save.currentlevelPers.messageLevel);
            Assert.Equal(40, UI.exp.value);
            Assert.Contains("A 0 0", GameRun.Get<LevelManager>().unlockedLevels.value);
            Assert.Equal(DialogueUI.DialogueModeEnum.whatNowMenu, UI.currentDialogueMode);
            Assert.True(UI._whatNowMenuIsOn.value);
            // levelMenuAllowed follows allLevelsDone. After 1.5 s the screen shows either Talk
            // again with the congratulations, or the WhatNow option for the park.
            Assert.Equal(allLevelsDone, UI.levelMenuAllowed.value);
            game.Run("wait 1.5");
            Assert.Equal(allLevelsDone, game.Screen.Contains("ContinueText: Talk again"));
            Assert.Equal(!allLevelsDone, game.Screen.Contains("WhatNow 1 Text: Walk with Tami in the park"));
            Assert.Equal(allLevelsDone, game.Screen.Contains("CongratulationsText: Congratulations!"));
        }
    }

    [Fact]
    public void KeypadEnterEndsTheConversationAtOnce()
    {
        using (GameRun game = Begin())
        {
            // KeypadEnter two seconds into the first line drops the current message and opens the
            // what-now menu at once, with experience still 0.
            game.Run("click", "wait 2", "key KeypadEnter");
            Assert.Null(Save.currentMonoMessage);
            Assert.Equal(DialogueUI.DialogueModeEnum.whatNowMenu, UI.currentDialogueMode);
            Assert.True(UI._whatNowMenuIsOn.value);
            Assert.Equal(0, UI.exp.value);
        }
    }
}
