// Emoji icons, the dialogue diagnostics panel, Live2D characters and samples, the remaining components
// and the inspector's context-menu items, as a player or developer runs them through the example's scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BigOS.Localization.DialogueSystem;
using Live2D.Cubism.Core;
using Live2D.Cubism.Framework.Expression;
using Live2D.Cubism.Framework.Motion;
using Live2D.Cubism.Framework.Tasking;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Samples.LookAt;
using Live2D.Cubism.Samples.Masking;
using Live2D.Cubism.Samples.OriginalWorkflow.Demo;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ComponentTests
{
    static readonly string[] InGame = { "frames 10", "press ContinueLastSave", "wait 2", "press AgeOK", "press Resume", "wait 1" };

    static List<GameObject> Icons(EmojiImage emoji) =>
        Enumerable.Range(0, emoji.transform.childCount).Select(i => emoji.transform.GetChild(i).gameObject).Where(g => g.name.StartsWith("HyperImage")).ToList();

    [Fact]
    public void EmojiIconsReplaceIndicatorsAndReactToHover()
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10", "press Emoji", "frames 1");
            EmojiImage emoji = GameRun.Get<EmojiImage>();
            string spaces = new string('\u00A0', 6);
            Assert.Equal("I like " + spaces + " apples\nand " + spaces + " pies", emoji.GetComponent<Text>().text);
            List<GameObject> icons = Icons(emoji);
            Assert.Equal(new[] { "HyperImage id=0", "HyperImage id=0" }, icons.Select(i => i.name));
            Assert.Same(Content.placeholderSprite, icons[0].transform.GetChild(0).GetComponent<Image>().sprite);
            Assert.Equal(14 / 45f, icons[0].transform.localScale.x, 4);
            Assert.True(icons[1].transform.localPosition.y < icons[0].transform.localPosition.y);

            game.Run("hover HyperImage id=0");
            Assert.True(icons[0].GetComponent<Animator>().GetBool("OnHover"));
            game.Run("unhover HyperImage id=0");
            Assert.False(icons[0].GetComponent<Animator>().GetBool("OnHover"));

            emoji.HyperThisText("no icons here");
            Host.Frame();
            Assert.Equal("no icons here", emoji.GetComponent<Text>().text);
            Assert.Empty(Icons(emoji));

            EmojiImageManager.Definitions.allHyperImages.Clear();
            EmojiImageManager.Definitions.Trigger();
            Assert.Equal(EmojiImageManager.Definitions.injectedHyperImages, EmojiImageManager.Definitions.allHyperImages);
        }
    }

    [Fact]
    public void EmojiIndicatorsAreTakenInTextOrderAndScaledByTheConfig()
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            Sprite star = Sprite.Create(Content.placeholderTexture, new Rect(0, 0, 1, 1), Vector2.zero);
            EmojiImageManager.Definitions.allHyperImages.Add(new HyperImage { name = "Star", indicator = "{id=1}", sprite = star });
            GameConfig.Config.emojiMultSize = 2;
            EmojiImage emoji = GameRun.Get<EmojiImage>();
            emoji.HyperThisText("{id=1} a {id=0} b {id=1}");
            Host.Frame();
            List<GameObject> icons = Icons(emoji);
            Assert.Equal(new[] { "HyperImage id=1", "HyperImage id=0", "HyperImage id=1" }, icons.Select(i => i.name));
            Assert.True(icons[0].transform.localPosition.x < icons[1].transform.localPosition.x && icons[1].transform.localPosition.x < icons[2].transform.localPosition.x);
            Assert.Equal(2 * 14 / 45f, icons[0].transform.localScale.x, 4);
        }
    }

    [Fact]
    public void DiagnosticsPanelListsSelectsAndFlagsMessages()
    {
        using (var game = new GameRun())
        {
            game.Run(InGame);
            game.Run("hold LeftControl", "hold LeftShift", "key D", "release LeftShift", "release LeftControl");
            Assert.Contains("DiagnosticsHeader: A 0 0", game.Screen);
            DialogueDiagnosticsManager diag = GameRun.Get<DialogueDiagnosticsManager>();
            var buttons = diag.contentParent.GetComponentsInChildren<DialogueDiagnosticsButton>().OrderBy(b => int.Parse(b.indexText.text)).ToList();
            Assert.Equal(diag.currentGraph.GatherMonoMessagesForDiagnostics().Count, buttons.Count);
            Assert.Equal(buttons[0]._monoMessage.GetIDS(), buttons[0].signatureText.text);
            Assert.True(buttons[0].selectionMarker.activeSelf);
            InterlocutorData speaker = Content.interlocutorsGraph.GetAllNodesOfType<InterlocutorData>().First(p => p.index == buttons[1]._monoMessage.interlocutor);
            Assert.Equal(speaker.color, buttons[1].backColor.color);
            Assert.Equal(buttons[1]._monoMessage.voiced.Length > 2 ? 1f : 0.1f, buttons[1].voicedImage.color.a);

            game.Run("press Diagnostics Message 3");
            Assert.Equal(buttons[2]._monoMessage.GetIDS(), GameRun.Get<DialogueSave>().currentlevelPers.monoMessageID);
            Assert.True(buttons[2].selectionMarker.activeSelf);
            Assert.False(buttons[0].selectionMarker.activeSelf);

            game.Run("press Diagnostics Bug 2");
            Assert.True(buttons[1]._monoMessage.hasAnError);
            game.Run("press Diagnostics Bug 2");
            Assert.False(buttons[1]._monoMessage.hasAnError);

            game.Run("hold LeftControl", "hold LeftShift", "key D", "release LeftShift", "release LeftControl", "wait 1");
            Assert.DoesNotContain("DiagnosticsHeader", game.Screen);
        }
    }

    [Fact]
    public void DiagnosticsCycleWrapsOverEnabledLevelGraphsOnly()
    {
        using (var game = new GameRun())
        {
            game.Run(InGame);
            DialogueDiagnosticsManager diag = GameRun.Get<DialogueDiagnosticsManager>();
            Assert.Equal(new[] { "A 0 0", "A 0 1", "A 1 0", "B 0 0" }, diag.allDialogueGraphs.Select(g => g.name));
            Content.levels.First(l => l.name == "A 1 0").disableLevel = true;
            typeof(DialogueDiagnosticsManager).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(diag, null);
            Assert.Equal(new[] { "A 0 0", "A 0 1", "B 0 0" }, diag.allDialogueGraphs.Select(g => g.name));

            Content.diagnosticsSave.currentlySelectedLevel = "no such level";
            game.Run("hold LeftControl", "hold LeftShift", "key D", "release LeftShift", "release LeftControl");
            Assert.Equal("A 0 0", diag.headerText.text);
            game.Run("press Diagnostics Left");
            Assert.Equal("B 0 0", diag.headerText.text);
            game.Run("press Diagnostics Right");
            Assert.Equal("A 0 0", diag.headerText.text);
            game.Run("press Diagnostics Right", "press Diagnostics Right");
            Assert.Equal("B 0 0", diag.headerText.text);

            Content.diagnosticsSave.currentlySelectedLevel = "A 1 0";
            diag.Refresh();
            game.Run("press Diagnostics Left");
            Assert.Equal("B 0 0", diag.headerText.text);
        }
    }

    [Fact]
    public void Live2DSolverAppliesAndRecordsTemplatesAndSwapsTextures()
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            Live2DCharacterSolver solver = GameRun.Get<Live2DCharacterSolver>();
            CubismPart[] parts = solver.GetComponent<CubismModel>().Parts;
            solver.templateNumber = 1;
            GameScene.Set(solver, "debugAnimNumber", 4);
            game.Run("press Apply Template", "frames 1");
            Assert.Equal(new[] { 1f, 1f, 0f, 1f }, parts.Select(p => p.Opacity));
            Animator animator = solver.GetComponent<Animator>();
            Assert.Equal(4, animator.GetInteger("Anim"));
            Assert.True(animator.GetBool("trigger"));

            parts[3].Opacity = 0;
            solver.templateNumber = 2;
            game.Run("press Take Snapshot");
            Assert.Equal(new[] { "Body", "Face" }, solver.GetSolverData().templates[2].parts);

            Texture2D swap = new Texture2D(8, 8) { name = Content.placeholderTexture.name };
            solver.SubmitAssetTextureForPossibleSwitching(swap);
            Assert.All(solver.GetComponent<CubismModel>().Drawables, d => Assert.Same(swap, d.GetComponent<CubismRenderer>().MainTexture));
            solver.SubmitAssetTextureForPossibleSwitching(new Texture2D(8, 8) { name = "Other" });
            Assert.Same(swap, solver.GetComponent<CubismModel>().Drawables[0].GetComponent<CubismRenderer>().MainTexture);
        }
    }

    [Fact]
    public void AnUnknownPartNameIsLoggedAndTheOtherPartsStillShow()
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            Live2DCharacterSolver solver = GameRun.Get<Live2DCharacterSolver>();
            solver.GetSolverData().templates[0].parts = new List<string> { "Tail", "Face", "body" };
            solver.ApplyTemplate(0);
            Assert.Equal(new[] { 0f, 1f, 0f, 0f }, solver.GetComponent<CubismModel>().Parts.Select(p => p.Opacity));
            Assert.Contains("Error: unrecognized name of cubism part: Tail", game.Log);
            Assert.Contains("Error: unrecognized name of cubism part: body", game.Log);
            solver.ApplyTemplate(3);
            Assert.Contains(game.Log, l => l.StartsWith("Error: 3character template outside of range"));
            Assert.Equal(1f, solver.GetComponent<CubismModel>().Parts[1].Opacity);
        }
    }

    static AnimationClip Playing(CubismMotionController controller)
    {
        object layer = ((System.Array)typeof(CubismMotionController).GetField("_layers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller)).GetValue(0);
        return layer == null ? null : (AnimationClip)layer.GetType().GetField("Clip").GetValue(layer);
    }

    [Fact]
    public void CubismSamplesEachDoTheirOneThing()
    {
        using (var game = new GameRun())
        {
            game.Run(InGame);
            game.Run("press Debug Panel", "mouse 960 300", "click", "wait 1");
            Assert.Contains("RaycastResults: 4\nBodyMesh\nFaceMesh\nClothesMesh\nAltClothesMesh", game.Screen);
            Assert.Contains("FpsText: (60 fps)", game.Screen);
            game.Run("mouse 10 540", "click");
            Assert.Contains("RaycastResults: 0", game.Screen);

            CubismMotionController motion = GameRun.Get<CubismMotionController>();
            Assert.Equal("Tami Idle", Playing(motion).name);
            game.Run("wait 1.5");
            Assert.Equal("Tami Idle", Playing(motion).name);
            game.Run("press Motion Wave");
            Assert.Equal("Wave", Playing(motion).name);
            game.Run("wait 2.2");
            Assert.Equal("Tami Idle", Playing(motion).name);

            game.Run("press Expression 2");
            Assert.Equal(2, GameRun.Get<CubismExpressionController>().CurrentExpressionIndex);

            CubismLookTarget look = GameRun.Get<CubismLookTarget>();
            game.Run("mouse 1440 810", "hold Mouse0");
            Assert.Equal(new Vector3(0.5f, 0.5f, -1), look.GetPosition());
            game.Run("release Mouse0");
            Assert.Equal(Vector3.zero, look.GetPosition());

            MaskTexturePreview preview = GameRun.Get<MaskTexturePreview>();
            Assert.Same((Texture)preview.MaskTexture, preview.GetComponent<Renderer>().material.mainTexture);

            Transform board = GameRun.Get<Billboarder>().transform;
            Assert.True(Vector3.Dot(board.forward, (Camera.main.transform.position - board.position).normalized) > 0.999f);

            Assert.True(CubismBuiltinAsyncTaskHandler.IsActive);
            game.Run("press Toggle Async", "frames 1");
            Assert.False(CubismBuiltinAsyncTaskHandler.IsActive);
        }
    }

    [Fact]
    public void EffectsFlashShakeAndHelpersRunFromTheScene()
    {
        using (var game = new GameRun())
        {
            game.Run("frames 10");
            WowEffectScript big = GameRun.Get<DiceUI>().wowEffectScript, small = GameRun.Get<DiceUI>().wowEffectScriptSmall;
            for (Transform t = big.transform; t != null; t = t.parent) t.gameObject.SetActive(true);
            game.Run("frames 1");
            Material material = big.GetComponent<Image>().material;
            big.Fire();
            Assert.True(small._timer > 0);
            game.Run("frames 5");
            Assert.Equal(1f, material.GetFloat("_NegativeProgress"));
            game.Run("wait 0.6");
            Assert.InRange(material.GetFloat("_PositiveProgress"), 0.3f, 0.7f);
            game.Run("wait 1");
            Assert.Equal(0f, big._timer);

            RectTransform flash = (RectTransform)GameRun.Get<QuickFlashScript>().transform;
            game.Run("press QuickFlash", "wait 0.2");
            Assert.InRange(flash.anchoredPosition.x, -400, 400);
            game.Run("wait 0.5");
            Assert.Equal(800, flash.anchoredPosition.x, 1);

            Transform cam = GameRun.Get<CameraShaker>().transform;
            game.Run("press Dice Hit", "frames 3");
            Assert.Contains("Log: Hit Effect", game.Log);
            Assert.NotEqual(Vector3.zero, cam.localPosition);
            game.Run("wait 3.2");
            Assert.Equal(Vector3.zero, cam.localPosition);
            game.Run("press Dice Swoosh", "up SliderDrag");
            Assert.Contains("Log: SwooshSoundEffect", game.Log);
            Assert.Contains("Log: Sliding finished", game.Log);

            DontDestroyOnLoad kept = GameRun.Get<DontDestroyOnLoad>();
            Object.Instantiate(kept.gameObject);
            Host.Frame();
            Assert.Same(kept, Object.FindObjectsOfType<DontDestroyOnLoad>().Single());
            Object.Destroy(kept.gameObject);
            Host.Frame();
            DontDestroyOnLoad next = new GameObject("DontDestroyOnLoad").AddComponent<DontDestroyOnLoad>();
            Host.Frame();
            Assert.True(next != null);
            Assert.Single(Object.FindObjectsOfType<DontDestroyOnLoad>());
        }
    }

    [Fact]
    public void LevelPanelButtonsTrailGrowOnHoverAndFoldIntoFolders()
    {
        using (var game = new GameRun())
        {
            game.Run(InGame);
            game.Run("mouse 60 540", "wait 1");
            Assert.Contains(6, GameRun.Get<UIRaycast>().currentRaycastLayer);
            PanelButtonAppearance button = Object.FindObjectsOfType<PanelButtonAppearance>().First(a => a.guide != null);
            Transform guide = button.guide.transform;
            Assert.True(Vector3.Distance(button.transform.position, guide.position) < 1);
            guide.position += new Vector3(0, 100, 0);
            game.Run("frames 2");
            Assert.InRange(button.transform.position.y, guide.position.y - 95, guide.position.y - 60);
            game.Run("key Escape", "hover " + guide.name, "wait 1");
            Assert.Equal(1.25f, button.hoverScaleObject.transform.localScale.x, 2);
            game.Run("unhover " + guide.name, "wait 1");
            Assert.Equal(1f, button.hoverScaleObject.transform.localScale.x, 2);
            button.Attach(button.guide, true);
            game.Run("wait 1");
            Assert.Equal(0f, button.transform.localScale.x, 2);
        }
    }

    [Fact]
    public void ContextMenuItemsRunAsTheInspectorRunsThem()
    {
        using (var game = new GameRun())
        {
            game.Run(InGame);
            SteamUserStats.SetAchievement("ACH_WELCOME");
            game.Run("menu Achievements reset all achievements", "menu Tami Model drawables",
                "menu GameManager Debug List of Available Levels", "menu DialogueView Start Cinematic Entry");
            Assert.DoesNotContain("ACH_WELCOME", SteamClientStandIn.Unlocked);
            Assert.Contains(game.Log, l => l.StartsWith("Log: Tami Model drawables:") && l.Contains("ClothesMesh tex: Placeholder\nAltClothesMesh tex: Placeholder"));
            Assert.Contains("Log: Available Levels: \n\nA 0 0\n", game.Log);
            Assert.True(GameRun.Get<DialogueView>().cinematicEntryIsOn);

            DiceTest dice = Content.graphs.SelectMany(g => g.GetAllNodesOfType<DiceTest>()).First();
            dice.paramType = 4;
            game.Run("menu AbilityHub MassSwap");
            Assert.Equal(2, dice.paramType);
        }
    }
}
