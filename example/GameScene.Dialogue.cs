// The scene's Dialogue part: cameras, backdrop, characters (Live2D), the dialogue view/save/UI, the dice panel and effects.
using System;
using System.Collections.Generic;
using System.Linq;
using BigOS;
using BigOS.Localization;
using Live2D.Cubism.Core;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Framework.Expression;
using Live2D.Cubism.Framework.Motion;
using Live2D.Cubism.Framework.Raycasting;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Rendering.Masking;
using Live2D.Cubism.Samples.AsyncBenchmark;
using Live2D.Cubism.Samples.LookAt;
using Live2D.Cubism.Samples.Masking;
using Live2D.Cubism.Samples.OriginalWorkflow.Demo;
using Live2D.Cubism.Samples.OriginalWorkflow.Expression;
using Live2D.Cubism.Samples.OriginalWorkflow.Motion;
using Live2D.Cubism.Samples.Raycasting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class GameScene
{
    /// <summary>
    /// These four public fields are filled while CreateDialogue and CreateDice run. WireDialogue
    /// and the button lambdas read them later, when a click happens. Until CreateDialogue has run,
    /// they hold null.
    /// </summary>
    public static DialogueView dialogueView;
    public static DialogueSave dialogueSave;
    public static DialogueUI dialogueUI;
    public static DiceUI diceUI;
    /// <summary>
    /// These references are kept so later steps can pass them on. mainCamera goes to the billboard
    /// and the view, shaker goes to the dice, uiRaycast goes to DialogueUI, and zoom gets its
    /// selector reference in WireDialogue.
    /// </summary>
    static ScrollWheelZoomMark2 zoom;
    static MouseDrag mouseDrag;
    static UIRaycast uiRaycast;
    static Camera mainCamera;
    static CameraShaker shaker;
    /// <summary>
    /// debugPanel is the parent of the raycast results label and the emoji log label. It must be
    /// assigned before RaycastHitDisplay and CreateEmoji are set up.
    /// </summary>
    static Transform debugPanel;

    /// <summary>
    /// Builds a Panel and gives it an Image with the placeholder sprite. The same active flag goes
    /// both to Panel and to the panel's "active" setting, so the object and the setting start in
    /// agreement.
    /// </summary>
    static UIAnimator DlgPanel(string name, Transform parent, bool active)
    {
        UIAnimator panel = Panel(name, parent, active);
        panel.gameObject.AddComponent<Image>().sprite = Content.placeholderSprite;
        Set(panel, "active", active);
        return panel;
    }

    /// <summary>
    /// Registers onClick in Buttons under the object's own name. The indexer assignment overwrites,
    /// so a second button with the same name replaces the first handler. A null label adds no text,
    /// and the caller then adds its own, as the answer buttons do.
    /// </summary>
    static GameObject DlgButton(string name, Transform parent, string label, Action onClick, bool active = true)
    {
        GameObject go = UI(name, parent, active);
        go.AddComponent<Image>().sprite = Content.placeholderSprite;
        if (label != null) Label(name + "Text", go.transform, label);
        Buttons[name] = onClick;
        return go;
    }

    /// <summary>
    /// This curve is used for the cinematic entry. It reaches 0.8 at t = 0.5, so eighty percent of
    /// the motion is done by halfway and the last fifth takes the second half.
    /// </summary>
    static AnimationCurve DlgEase()
    {
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.8f), new Keyframe(1, 1));
    }

    /// <summary>
    /// The build order matters because each component receives ones made before it. zoom and
    /// mouseDrag exist before DialogueView, the view exists before DialogueUI, and both exist
    /// before CreateDice hands them to DiceUI. Links that point back to later objects are filled
    /// with Set afterwards.
    /// </summary>
    static void CreateDialogue()
    {
        Sprite sprite = Content.placeholderSprite;
        debugPanel = UI("DialogueDebug", null, false).transform;
        // This one placeholder texture is given to every character's drawable renderers.
        Texture2D texture = Content.placeholderTexture;

        // World: cameras, backdrop, characters.
        GameObject mover = Obj("CameraMover");
        // The camera is a child of CameraMover, and the mover is passed to DialogueView as
        // cameraMover, so moving the mover carries the camera. The MainCamera tag is what
        // Camera.main looks for.
        GameObject cam = Obj("Main Camera", mover.transform);
        cam.tag = "MainCamera";
        mainCamera = cam.AddComponent<Camera>();
        // The oscillation curve goes 1, -1, 1 over half a unit and loops after its last key, so it
        // repeats every 0.5; for example, t = 0.6 evaluates like t = 0.1. The fade falls linearly
        // from 1 to 0, and basicMult is zero on z.
        shaker = Add<CameraShaker>(cam, "oscilationCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.25f, -1), new Keyframe(0.5f, 1)) { postWrapMode = WrapMode.Loop },
            "fadeCurve", AnimationCurve.Linear(0, 1, 1, 0), "basicMult", new Vector3(0.1f, 0.1f, 0), "debugOSC", 3f, "debugFade", 0.5f);
        // A separate orthographic camera carries the scroll and drag controls.
        // MouseScrollTo2DCamera gets the wheel controller added just before it and a range of 2 to
        // 6.
        GameObject cam2D = Obj("Camera2D");
        Camera camera2D = cam2D.AddComponent<Camera>();
        camera2D.orthographic = true;
        ScrollWheelController wheel = Add<ScrollWheelController>(cam2D);
        Add<MouseScrollTo2DCamera>(cam2D, "scrollWheenController", wheel, "range", new Vector2(2, 6));
        Add<ScreenDrag>(cam2D, "cam", camera2D, "speed", 4f, "drag", 6f);

        // One Material instance is shared by the backdrop renderer and DialogueView's
        // planeMaterial, so a change made through the view shows on the backdrop.
        Material planeMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "BackdropMaterial" };
        GameObject backdrop = Obj("BackdropPlane");
        backdrop.AddComponent<Renderer>().sharedMaterial = planeMaterial;

        // One folder per entry of Content.girls is created under Characters, in list order. Both
        // the offseter and the Characters parent are passed to DialogueView.
        GameObject offseter = Obj("CharactersOffseter");
        GameObject characters = Obj("Characters", offseter.transform);
        foreach (GirlDefinition girl in Content.girls)
            CreateCharacter(girl.name, characters.transform, texture);
        Add<CubismLookTarget>(Obj("LookTarget"));
        Add<AsyncToggler>(Obj("AsyncToggler"));
        GameObject mask = Obj("MaskTexturePreview");
        mask.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "MaskPreview" };
        Add<MaskTexturePreview>(mask, "MaskTexture", ScriptableObject.CreateInstance<CubismMaskTexture>());
        // The billboard sits under the offseter and faces mainCamera, so it has to come after the
        // camera is created.
        Add<Billboarder>(Obj("Billboard", offseter.transform), "CameraToFace", mainCamera);

        // Dialogue view, save and navigation.
        GameObject viewObject = Obj("DialogueView");
        // DialogueSave is created first because both the zoom and DialogueView receive it.
        dialogueSave = Add<DialogueSave>(Obj("DialogueSave"), "gatheredLevels", Content.gatheredLevels, "directionsGraph", Content.directionsGraph,
            "whatPuzzleIsThis", Label("WhatPuzzleIsThis", null, "puzzle"));
        // zoom and mouseDrag live on the same object as DialogueView. They are built before it so
        // they can be passed in, and they receive their DialogueView reference afterwards.
        zoom = Add<ScrollWheelZoomMark2>(viewObject, "maxZoomStep", 6, "Curve", AnimationCurve.Linear(0, 0, 1, 1), "maxMinFinalValue", new Vector2(0.3f, 1f),
            "speed", 4f, "_dialogueSave", dialogueSave);
        mouseDrag = Add<MouseDrag>(viewObject, "decresingSpeed", 5f, "hasDraggedABunchLimit", 100f, "dragMax", 50f, "dragMult", 0.05f);
        // MapFocus is a child of MapArea. Both rects and the minimap's CanvasGroup are handed to
        // DialogueView.
        GameObject minimap = UI("Minimap", null);
        CanvasGroup minimapGroup = minimap.AddComponent<CanvasGroup>();
        GameObject mapArea = UI("MapArea", minimap.transform);
        mapArea.AddComponent<Image>().sprite = sprite;
        GameObject mapFocus = UI("MapFocus", mapArea.transform);
        mapFocus.AddComponent<Image>().sprite = sprite;
        // The violet overlay starts hidden. DialogueView and DialogueUI both receive it as
        // violetAnimator.
        UIAnimator violet = DlgPanel("VioletOverlay", null, false);
        dialogueView = Add<DialogueView>(viewObject, "scrollWheelController", zoom, "dialogueSave", dialogueSave, "_mouseDrag", mouseDrag,
            "gatheredLevels", Content.gatheredLevels, "charactersOffseter", offseter, "parentOfCharacterPrefabs", characters,
            "cameraToResize", mainCamera, "cameraMover", mover, "planeMaterial", planeMaterial, "backdropPlane", backdrop, "violetAnimator", violet,
            "placeholderTexture", sprite, "minimapAlphaGroupl", minimapGroup, "uiMapAreaRect", (RectTransform)mapArea.transform,
            "uiMapAreaFocus", (RectTransform)mapFocus.transform, "cinematicEntryCurve", DlgEase(), "cinematicEntryCurveBlackout", AnimationCurve.Linear(0, 1, 1, 0));
        // zoom and mouseDrag were made before the view existed, so their DialogueView field can
        // only be filled now.
        Set(zoom, "DialogueView", dialogueView);
        Set(mouseDrag, "DialogueView", dialogueView);
        uiRaycast = Add<UIRaycast>(Obj("UIRaycast"));

        // Dialogue windows.
        Transform ui = UI("DialogueUI", null).transform;
        // girlText and girlWindow are each passed to DialogueUI twice: as dialogueWindowTextGirl
        // and dialogueWindowText, and as MainAnimatorGirl and MainAnimator.
        UIAnimator girlWindow = DlgPanel("GirlWindow", ui, false);
        Text girlName = Label("GirlName", girlWindow.transform);
        Text girlText = Label("GirlText", girlWindow.transform);
        UIAnimator directions = DlgPanel("GirlDirections", ui, false);
        // The Animator on the directions panel goes to DialogueUI as directionsShakeAnimator.
        Animator shake = directions.gameObject.AddComponent<Animator>();
        Text directionsText = Label("DirectionsText", directions.transform);
        UIAnimator anonWindow = DlgPanel("AnonWindow", ui, false);
        Text anonText = Label("AnonText", anonWindow.transform);
        UIAnimator continueButton = DlgPanel("ContinueButton", ui, false);
        Text continueText = Label("ContinueText", continueButton.transform, "Continue");
        // StartTalking is the only window under DialogueUI that is created active, so it is the
        // first one shown.
        UIAnimator startTalking = DlgPanel("StartTalking", ui, true);
        Label("StartTalkingText", startTalking.transform, "Click to start the conversation");
        UIAnimator answers = DlgPanel("Answers", ui, false);
        // Answer buttons and answer texts share indices, so slot i's button and text belong
        // together.
        GameObject[] answerObjects = new GameObject[4];
        Text[] answerTexts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // n is a fresh copy on each pass. A for loop shares one variable, so capturing i would
            // give every button the final value 4. With n, "Answer 3" calls
            // PressedAnswerButton(2).
            int n = i;
            // The lambda reads the static dialogueUI when the button is clicked. The field is
            // still null at this point and is assigned a few lines below.
            answerObjects[i] = DlgButton("Answer " + (i + 1), answers.transform, null, () => dialogueUI.PressedAnswerButton(n), false);
            answerTexts[i] = Label("Answer " + (i + 1) + " Text", answerObjects[i].transform);
        }
        UIAnimator statement = DlgPanel("Statement", ui, false);
        Text statementText = Label("StatementText", statement.transform);
        UIAnimator congratulations = DlgPanel("CongratulationsWindow", ui, false);
        Label("CongratulationsText", congratulations.transform, "Congratulations!");
        // This button is registered under "OK Congratulations" and closes the window through
        // DialogueUI.
        DlgButton("OK Congratulations", congratulations.transform, "OK", () => dialogueUI.DisableCongratulations());
        dialogueUI = Add<DialogueUI>(ui.gameObject, "dialogueWindowTextAnon", anonText, "girlInterlocutorText", girlName, "directionsTextGirl", directionsText,
            "dialogueWindowTextGirl", girlText, "continueText", continueText, "MainAnimatorGirl", girlWindow, "MainAnimatorAnon", anonWindow,
            "continueButtonAnimator", continueButton, "startTalkingAnimator", startTalking, "violetAnimator", violet, "girlDirectionsAnimator", directions,
            "dialogueWindowText", girlText, "MainAnimator", girlWindow, "gatheredLevels", Content.gatheredLevels, "dialogueSave", dialogueSave,
            "_dialogueView", dialogueView, "directionsShakeAnimator", shake, "congratulationsWindow", congratulations, "_uiRaycast", uiRaycast,
            "stageDirectionsGraph", Content.directionsGraph, "interlocutorsGraph", Content.interlocutorsGraph, "dialogueAudioSource", Sound("DialogueVoice", ui),
            "answerAnimator", answers, "answerGameObjects", answerObjects, "answerTexts", answerTexts, "statementAnimator", statement, "affectionStatement", statementText);
        // DialogueView was created before DialogueUI, so its dialogueUI reference is filled in
        // only now.
        Set(dialogueView, "dialogueUI", dialogueUI);
        // Both keys call ContinueButton, so starting the conversation and advancing it go through
        // the same step.
        Buttons["Continue"] = () => dialogueUI.ContinueButton();
        Buttons["StartConversation"] = () => dialogueUI.ContinueButton();

        // CreateDice must run at this point. DiceUI takes dialogueUI, dialogueView and shaker, and
        // CreateDice writes DiceUI back into both dialogue objects.
        CreateDice(sprite);
        CreateEmoji(sprite);
        Add<QuickFlashScript>(UI("QuickFlash", null), "extent", new Vector2(-800, 800), "duration", 0.4f);
        Add<SliderDrag>(UI("SliderDrag", null));
        // The model is taken from the first character folder's first child, its Model object.
        // Content.girls therefore needs at least one entry, or GetChild(0) fails.
        Add<RaycastHitDisplay>(Obj("RaycastHitDisplay"), "Model", characters.transform.GetChild(0).GetChild(0).GetComponent<CubismModel>(),
            "ResultsText", Label("RaycastResults", debugPanel));
    }

    /// <summary>
    /// Builds a folder, then a Model with Parts and Drawables children holding one CubismPart and
    /// one CubismDrawable per entry of partNames. Cubism, animation and solver components are then
    /// added on the model. Each character gets its own new solver data instance.
    /// </summary>
    static void CreateCharacter(string name, Transform parent, Texture2D texture)
    {
        GameObject folder = Obj(name, parent);
        GameObject model = Obj(name + " Model", folder.transform);
        string[] partNames = { "Body", "Face", "Clothes", "AltClothes" };
        Live2DCharacterSolverData data = ScriptableObject.CreateInstance<Live2DCharacterSolverData>();
        data.name = name + " SolverData";
        data.animController = new RuntimeAnimatorController { name = name + " Animator" };
        // The templates use the same names as the part objects created below. Dressed uses
        // Clothes, Alternative uses AltClothes instead, and Plain has neither.
        data.templates = new List<Live2DCharacterSolverData.PartsTemplate>
        {
            new Live2DCharacterSolverData.PartsTemplate { name = "Dressed", parts = new List<string> { "Body", "Face", "Clothes" } },
            new Live2DCharacterSolverData.PartsTemplate { name = "Alternative", parts = new List<string> { "Body", "Face", "AltClothes" } },
            new Live2DCharacterSolverData.PartsTemplate { name = "Plain", parts = new List<string> { "Body", "Face" } },
        };
        Transform parts = Obj("Parts", model.transform).transform, drawables = Obj("Drawables", model.transform).transform;
        for (int i = 0; i < partNames.Length; i++)
        {
            Add<CubismPart>(Obj(partNames[i], parts));
            GameObject drawable = Obj(partNames[i] + "Mesh", drawables);
            // Each drawable is 2 by 3 and its y origin rises half a unit per index: Body at -2,
            // Face at -1.5, Clothes at -1 and AltClothes at -0.5.
            Add<CubismDrawable>(drawable, "Bounds", new Rect(-1, -2 + i * 0.5f, 2, 3));
            drawable.AddComponent<CubismRenderer>().MainTexture = texture;
        }
        Add<CubismModel>(model);
        Add<CubismRenderController>(model);
        Add<CubismParameterStore>(model);
        model.AddComponent<Animator>();
        Add<Live2DCharacterSolver>(model, "solverData", data);
        Add<CubismRaycaster>(model);
        Add<CubismMotionController>(model);
        // Each character gets its own empty idle clip, named after the character.
        Add<CubismMotionPreview>(model, "Animation", new AnimationClip { name = name + " Idle" });
        Add<CubismExpressionController>(model);
        Add<CubismExpressionPreview>(model);
    }

    /// <summary>
    /// Builds the dice panel and then DiceUI on the root. It writes DiceUI into dialogueUI and
    /// dialogueView and registers the Roll, DiceContinue and Perks buttons.
    /// </summary>
    static void CreateDice(Sprite sprite)
    {
        GameObject root = UI("DiceUI", null);
        GameObject panel = UI("DicePanel", root.transform);
        CanvasGroup group = panel.AddComponent<CanvasGroup>();
        Transform p = panel.transform;
        Text difficulty = Label("Difficulty", p), header = Label("StatHeader", p);
        // Of the three result panels, only Welcome starts active; Success and Failure stay hidden
        // until used.
        UIAnimator welcome = DlgPanel("Welcome", p, true), success = DlgPanel("Success", p, false), failure = DlgPanel("Failure", p, false);
        Label("WelcomeText", welcome.transform, "Roll the die!");
        Label("SuccessText", success.transform, "Success!");
        Label("FailureText", failure.transform, "Failure!");
        UIAnimator perksToggle = DlgPanel("PerksToggle", p, true), roll = DlgPanel("RollButton", p, true);
        UIAnimator perksHolder = DlgPanel("PerksHolder", p, false), perksPrompt = DlgPanel("PerksPrompt", p, false);
        Label("PerksPromptText", perksPrompt.transform, "Perks helped!");
        GameObject reminders = UI("PerkReminders", perksHolder.transform);
        // The reminder prefab holds an icon and a hidden tooltip. Its BigosTooltipDisplayer is
        // passed to PerkReminder as TooltipDisplayer.
        GameObject prefab = UI("PerkReminderPrefab", p);
        Image icon = UI("Icon", prefab.transform).AddComponent<Image>();
        GameObject tip = UI("PerkTooltip", prefab.transform, false);
        Add<PerkReminder>(prefab, "TooltipDisplayer", Add<BigosTooltipDisplayer>(prefab, "tooltip", tip, "tooltipText", Label("PerkTooltipText", tip.transform)), "icon", icon);
        GameObject dice = UI("Dice", p);
        Animation animation = dice.AddComponent<Animation>();
        // Twenty inactive faces, D1 to D20, are passed as diceObjects; index i holds face i + 1.
        GameObject[] faces = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            faces[i] = UI("D" + (i + 1), dice.transform, false);
            faces[i].AddComponent<Image>().sprite = sprite;
        }
        // The helper on the dice object gets the shaker built in CreateDialogue plus its own
        // swoosh and hit sounds.
        Add<AnimationEventHelper>(dice, "cameraShaker", shaker, "swooshSound", Sound("Swoosh", dice.transform), "hitSound", Sound("Hit", dice.transform));
        WowEffectSetup setup = Content.wowEffectSetup;
        // The small effect is built first with an empty list so that the big one can list it as an
        // additional effect. Both share Content.wowEffectSetup.
        WowEffectScript small = Add<WowEffectScript>(UI("WowEffectSmall", p), "_setup", setup, "_additionalWowEffectsToActivate", new WowEffectScript[0]);
        WowEffectScript big = Add<WowEffectScript>(UI("WowEffect", p), "_setup", setup, "_additionalWowEffectsToActivate", new[] { small });
        small.gameObject.AddComponent<Image>().sprite = sprite;
        big.gameObject.AddComponent<Image>().sprite = sprite;
        // The cover starts inactive and carries an Image with no sprite set.
        GameObject cover = UI("InvisibleButtonCover", root.transform, false);
        cover.AddComponent<Image>();
        diceUI = Add<DiceUI>(root, "group", group, "diceMaterial", new Material(Shader.Find("Dice/Matcap")) { name = "DiceMaterial" },
            "diceAnimation", animation, "wowEffectScript", big, "wowEffectScriptSmall", small, "shineAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1),
            "MatcapOffsetAnimationCurve", AnimationCurve.Linear(0, 0, 2, 1), "cameraShaker", shaker, "invisibleButtonCover", cover,
            "disappearParticleSystem", Obj("DisappearParticles", p).AddComponent<ParticleSystem>(),
            "winParticleSystem", Obj("WinParticles", p).AddComponent<ParticleSystem>(),
            "defeatParticleSystem", Obj("DefeatParticles", p).AddComponent<ParticleSystem>(),
            "difficultyText", difficulty, "statHeader", header, "_dialogueUI", dialogueUI, "_dialogueView", dialogueView,
            "diceEmergeSound", Sound("DiceEmerge", root.transform), "diceRollSound", Sound("DiceRoll", root.transform),
            "diceRolledSound", Sound("DiceRolled", root.transform), "diceWinSound", Sound("DiceWin", root.transform),
            "diceLoseSound", Sound("DiceLose", root.transform), "disappearSound", Sound("DiceDisappear", root.transform),
            "successAnimation", success, "failureAnimation", failure, "welcomeAnimation", welcome, "perksEnablerDisablerAnimator", perksToggle,
            "rollDiceButtonAnimator", roll, "diceObjects", faces, "parentOfPerkReminders", reminders, "_perkReminderPrefab", prefab,
            "_perksHolderAnimator", perksHolder, "_perksPromptAnimator", perksPrompt);
        // DiceUI was made after DialogueUI and DialogueView, so each of them receives its dice
        // reference now.
        Set(dialogueUI, "_diceUI", diceUI);
        Set(dialogueView, "_DiceUI", diceUI);
        DlgButton("Roll", roll.transform, "Roll", () => diceUI.RollButton());
        DlgButton("DiceContinue", p, "Continue", () => diceUI.ContinueButtonPressed());
        // Each click flips perksAreActive.value. Like the other two lambdas, it reads diceUI at
        // click time.
        DlgButton("Perks", perksToggle.transform, "Perks", () => diceUI.perksAreActive.value = !diceUI.perksAreActive.value);
    }

    /// <summary>
    /// Creates one heart image, listed in injectedHyperImages and allHyperImages. hyperImages
    /// starts as an empty list.
    /// </summary>
    static void CreateEmoji(Sprite sprite)
    {
        EmojiImageDefinitions definitions = ScriptableObject.CreateInstance<EmojiImageDefinitions>();
        definitions.name = "EmojiImageDefinitions";
        HyperImage heart = new HyperImage { name = "heart", indicator = "{id=0}", sprite = sprite };
        definitions.injectedHyperImages = new List<HyperImage> { heart };
        definitions.hyperImages = new List<HyperImage>();
        definitions.allHyperImages = new List<HyperImage> { heart };
        GameObject prefab = new GameObject("EmojiImagePrefab", typeof(RectTransform)); // an asset: active, outside the canvas
        prefab.AddComponent<Animator>();
        UI("Icon", prefab.transform).AddComponent<Image>();
        Add<EmojiImagePrefab>(prefab);
        // The EmojiText object gets a Text and a CanvasScaler, and the scaler goes to EmojiImage.
        GameObject emojiText = UI("EmojiText", null);
        emojiText.AddComponent<Text>();
        Add<EmojiImage>(emojiText, "scaler", emojiText.AddComponent<CanvasScaler>());
        // The manager takes the prefab, the definitions and a log label placed under debugPanel.
        Add<EmojiImageManager>(Obj("EmojiImageManager"), "hyperImagePrefab", prefab, "emojiImageDefinitions", definitions,
            "logContainer", Label("EmojiLog", debugPanel));
    }

    /// <summary>
    /// Writes into the static dialogue, dice and zoom fields, so it has to run after CreateDialogue
    /// has assigned them.
    /// </summary>
    static void WireDialogue()
    {
        // Passing true also returns inactive objects. First throws InvalidOperationException when
        // no player has the name, so both an AmbiencePlayer and a MusicPlayer must exist.
        SmoothAudioLoopPlayer[] players = Object.FindObjectsOfType<SmoothAudioLoopPlayer>(true);
        Set(dialogueView, "defInt3Helper", Get<DefInt3Helper>(), "_MenusManagerExtension", Get<BigOSMenusManagerExtension>(),
            "_skillTreeManager", Get<SkillTreeManager>(),
            "_smoothAudioLoopPlayerAmbience", players.First(s => s.name == "AmbiencePlayer"),
            "_ambientMusic", players.First(s => s.name == "MusicPlayer"));
        Set(dialogueUI, "vocabularyAccess", Get<VocabularyAccess>(), "_levelManager", Get<LevelManager>(), "_levelSelectorViewModel", Get<LevelSelectorViewModel>(),
            "_voiceActingManager", Get<VoiceActingManager>(), "_menusManagerExtension", Get<BigOSMenusManagerExtension>(), "_int3Helper", Get<DefInt3Helper>(),
            "_nowWhatMenu", Get<WhatNowMenu>(), "_skillTreeManager", Get<SkillTreeManager>(), "_skillDiscoveryPanel", Get<SkillDiscoveryPanel>(),
            "_abilityHub", Get<AbilityHub>(), "_debugSetup", Get<DebugSetup>());
        Set(diceUI, "_vocabularyAccess", Get<VocabularyAccess>(), "AbilityHub", Get<AbilityHub>(), "_skillTreeManager", Get<SkillTreeManager>());
        Set(zoom, "_levelSelectorViewModel", Get<LevelSelectorViewModel>());
        // An EventSystem object is added as the last step.
        Obj("EventSystem").AddComponent<EventSystem>();
    }
}
