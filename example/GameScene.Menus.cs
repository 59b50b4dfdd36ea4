// The scene's Menus part: what-now menu, level selector and info window, level badge, skill tree,
// perk discovery, collectible cards, dialogue diagnostics and the ability hub.
using System.Linq;
using System.Collections.Generic;
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class GameScene
{
    /// <summary>
    /// These fields keep each menu component built by CreateMenus so that WireMenus can fill its
    /// references and bind its buttons. They stay null until CreateMenus runs.
    /// </summary>
    static WhatNowMenu menusWhatNow;
    static LevelSelectorViewModel menusSelector;
    static LevelInfoWindow menusInfo;
    static LevelBadgeUI menusBadge;
    static SkillTreeManager menusTree;
    static SkillDiscoveryPanel menusPerks;
    static CollectibleCardsUI menusCards;
    static DialogueDiagnosticsManager menusDiag;
    static AbilityHub menusHub;
    /// <summary>
    /// menusGuide is the PanelButtonGuide on the pooled guide prefab, and menusPerkCard is the card
    /// on the perk card prefab.
    /// </summary>
    static PanelButtonGuide menusGuide;
    static SkillDiscoveryCard menusPerkCard;

    /// <summary>
    /// Creates a UI object with an Image showing the placeholder sprite; it is active unless told
    /// otherwise.
    /// </summary>
    static Image MenusImage(string name, Transform parent, bool active = true)
    {
        Image image = UI(name, parent, active).AddComponent<Image>();
        image.sprite = Content.placeholderSprite;
        return image;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the object's transform is not a RectTransform. For
    /// example, MenusRect(go, 0, 0, 400, 300) gives a 400 by 300 rect at the anchor.
    /// </summary>
    static RectTransform MenusRect(GameObject go, float x, float y, float w, float h)
    {
        RectTransform rect = (RectTransform)go.transform;
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(w, h);
        return rect;
    }

    /// <summary>
    /// Builds an inactive card with a UIAnimator, a tooltip panel, texts and images, and returns
    /// its CardUI. It is used for both the collection prefab and the preview card.
    /// </summary>
    static CardUI MenusCard(string name, Transform parent)
    {
        GameObject card = UI(name, parent, false);
        card.AddComponent<UIAnimator>();
        UIAnimator tip = Panel("CardTooltip", card.transform);
        // The level icon is a child of its colour background, so the background is created first.
        Image levelBack = MenusImage("LevelIconBackground", card.transform);
        return Add<CardUI>(card, "nameText", Label("CardName", card.transform), "contentText", Label("CardContent", card.transform),
            "flavorText", Label("CardFlavor", card.transform), "primaryImage", MenusImage("PrimaryImage", card.transform),
            "secondaryImage", MenusImage("SecondaryImage", card.transform), "coverObject", UI("Cover", card.transform),
            "pseudoTooltipUIAnimator", tip, "tooltipText", Label("CardTooltipText", tip.transform),
            "levelIconImage", MenusImage("LevelIcon", levelBack.transform), "levelIconColorBackground", levelBack);
    }

    /// <summary>
    /// Builds each menu's hierarchy and component from Content assets. References to components
    /// outside these menus are left to WireMenus.
    /// </summary>
    static void CreateMenus()
    {
        Sprite sprite = Content.placeholderSprite;

        // What-now menu: five level buttons with tooltips, and the phone carousel.
        GameObject whatNow = UI("WhatNowMenu", null);
        UIAnimator whatNowPanel = Panel("WhatNowPanel", whatNow.transform);
        // Five parallel arrays share one index: index i is "WhatNow i+1" with its text, tooltip,
        // title, tooltip text and image. WireMenus binds buttons under the same names.
        var buttons = new GameObject[5];
        var tips = new UIAnimator[5];
        Text[] texts = new Text[5], tipTexts = new Text[5], tipTitles = new Text[5];
        var tipImages = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            buttons[i] = UI("WhatNow " + (i + 1), whatNowPanel.transform, false);
            texts[i] = Label("WhatNow " + (i + 1) + " Text", buttons[i].transform);
            tips[i] = Panel("WhatNow " + (i + 1) + " Tooltip", buttons[i].transform);
            tipTitles[i] = Label("WhatNow " + (i + 1) + " Tooltip Title", tips[i].transform);
            tipTexts[i] = Label("WhatNow " + (i + 1) + " Tooltip Text", tips[i].transform);
            tipImages[i] = MenusImage("WhatNow " + (i + 1) + " Tooltip Image", tips[i].transform);
        }
        UIAnimator phone = Panel("WhatNowPhone", whatNow.transform);
        UIAnimator flavor = Panel("PhoneFlavor", phone.transform);
        // The rail, the slide prefab and fixedSlideWidth all use 400, so one slide fills the rail
        // width exactly.
        RectTransform rail = MenusRect(UI("SlideRail", phone.transform), 0, 0, 400, 300);
        GameObject slide = UI("SlideablePhoto", rail, false);
        MenusRect(slide, 0, 0, 400, 300);
        MenusImage("Photo", UI("Frame", slide.transform).transform);
        // phoneButtons lists Previous first and Next second. availableDefsPhone starts as an empty
        // list.
        menusWhatNow = Add<WhatNowMenu>(whatNow, "mainAnimator", whatNowPanel,
            "listOfButtons", buttons, "listOfTooltipAnimators", tips, "listOfTooltipTexts", tipTexts, "listOfTootlipImages", tipImages,
            "listOfTooltipTitles", tipTitles, "listOfText", texts,
            "parentOfSlideablePhotos", UI("SlidePhotos", rail), "mainPhoneAnimator", phone, "flavorAnimator", flavor,
            "sliderTransform", rail, "slideablePrefab", slide, "fixedSlideWidth", 400, "availableDefsPhone", new List<LevelDefinition>(),
            "actionPhoneText", Label("PhoneAction", phone.transform), "flavorPhoneText", Label("PhoneFlavorText", flavor.transform),
            "phoneTitle", Label("PhoneTitle", phone.transform),
            "phoneButtons", new[] { UI("WhatNow Previous", phone.transform), UI("WhatNow Next", phone.transform) },
            "musicClip", Content.music, "acceptAudio", Sound("AcceptAudio", whatNow.transform),
            "slideAudio", Sound("SlideAudio", whatNow.transform), "enterMenuAudio", Sound("EnterMenuAudio", whatNow.transform));
        // This object is not passed to the menu; its name matches the "WhatNow Photo" key bound in
        // WireMenus.
        UI("WhatNow Photo", phone.transform);
        // phoneTitle is read back from the new component, so this line has to follow the Add
        // above.
        menusWhatNow.phoneTitle.gameObject.AddComponent<ResizeUIToTextMeshProSize>();

        // Level selector: a strip on the left edge (raycast layer 6, screen x 0..120, y 90..990) opens the panel.
        GameObject selector = UI("LevelSelector", null);
        // On a 1920 by 1080 screen, x = 60 - 960 = -900, so the 120-wide strip spans -960 to -840
        // from the centre. Its height is 1080 - 180 = 900.
        MenusRect(UI("LevelPanelArea", selector.transform), 60 - Screen.width / 2f, 0, 120, Screen.height - 180).gameObject.layer = 6;
        UIAnimator levelPanel = Panel("LevelPanel", selector.transform);
        // The panel is 400 wide at 200 - width/2, so it covers screen x 0 to 400. It has the
        // strip's height and the same layer 6.
        MenusRect(levelPanel.gameObject, 200 - Screen.width / 2f, 0, 400, Screen.height - 180);
        levelPanel.gameObject.layer = 6;
        // Each prefab below is created inactive inside its pool object and handed to a BigosPool
        // as its prefab.
        GameObject guidePool = UI("GuidePool", levelPanel.transform), appearancePool = UI("AppearancePool", levelPanel.transform);
        GameObject guide = UI("Guide", guidePool.transform, false);
        MenusRect(guide, 0, 0, 50, 50).gameObject.layer = 6;
        guide.AddComponent<Image>();
        // The prefab's PanelButtonGuide is kept so WireMenus can give it the info window, view and
        // menus manager.
        menusGuide = guide.AddComponent<PanelButtonGuide>();
        GameObject appearance = UI("Appearance", appearancePool.transform, false);
        GameObject hover = UI("HoverScale", appearance.transform), folder = UI("Folder", hover.transform);
        Image chibis = MenusImage("Chibis", folder.transform);
        Add<PanelButtonAppearance>(appearance, "hoverScaleObject", hover, "folderScaleObject", folder, "gatheredLevels", Content.gatheredLevels,
            "coverArtImage", MenusImage("CoverArt", hover.transform), "imageFrameColorized", MenusImage("Frame", hover.transform),
            "folderParentObject", folder, "folderOpenObjectColorized", MenusImage("FolderOpen", folder.transform).gameObject,
            "folderClosedObjectColorized", MenusImage("FolderClosed", folder.transform).gameObject,
            "chibisParentColorized", chibis.gameObject, "chibisImage", MenusImage("ChibisHead", chibis.transform));
        UIAnimator collectionIcon = Panel("Collection", selector.transform);
        // The selector starts with empty blueprint, guide and appearance lists. It gets the two
        // pools and separate parents for the guides and appearances in use.
        menusSelector = Add<LevelSelectorViewModel>(selector, "_gatheredLevels", Content.gatheredLevels, "_cosmeticCollectionIconAnimator", collectionIcon,
            "currentButtonBlueprints", new List<LevelSelectorViewModel.ButtonBlueprint>(), "panelButtonGuides", new List<PanelButtonGuide>(),
            "panelButtonAppearances", new List<PanelButtonAppearance>(),
            "buttonGuidePool", Add<BigosPool>(guidePool, "prefab", guide), "buttonAppearancePool", Add<BigosPool>(appearancePool, "prefab", appearance),
            "guideParent", UI("Guides", levelPanel.transform), "appearanceParent", UI("Appearances", levelPanel.transform), "panelAnimator", levelPanel);
        GameObject infoWindow = UI("LevelInfoWindow", selector.transform);
        // The info text starts inactive. The summary is fixed at 280 wide with height 0, and its
        // size inheritor is given the name text.
        GameObject infoText = UI("LevelInfoText", infoWindow.transform, false);
        Text infoName = Label("LevelInfoName", infoText.transform), infoSummary = Label("LevelInfoSummary", infoText.transform);
        MenusRect(infoSummary.gameObject, 0, 0, 280, 0);
        Add<TextComponentSizeInheritor>(infoSummary.gameObject, "text", infoName);
        Image infoImage = MenusImage("LevelInfoImage", infoWindow.transform);
        // infoImage is passed as both levelImage and frameImage. The window and the image each get
        // their own CanvasGroup, and viewModel points back at the selector built above.
        menusInfo = Add<LevelInfoWindow>(selector, "textObject", infoText, "_gatheredLevels", Content.gatheredLevels,
            "levelInfoResizer", Add<ResizeUIElementToPreferredTextSize>(infoText, "text", infoSummary, "padding", new Vector2(20, 60)),
            "textToDisplay", infoSummary, "nameText", infoName, "levelImage", infoImage, "frameImage", infoImage,
            "mainCanvasGroup", infoWindow.AddComponent<CanvasGroup>(), "imageCanvasGroup", infoImage.gameObject.AddComponent<CanvasGroup>(),
            "infoWindowORectTransform", (RectTransform)infoWindow.transform, "viewModel", menusSelector);

        // Level badge (mainAnimator on the badge panel, the script keeps running while it is hidden).
        GameObject badgeRoot = UI("LevelBadgeUI", null);
        UIAnimator badge = Panel("LevelBadge", badgeRoot.transform);
        UIAnimator gained = Panel("GainedExperience", badgeRoot.transform);
        menusBadge = Add<LevelBadgeUI>(badgeRoot, "levelCircularBar", MenusImage("LevelBar", badge.transform),
            "levelingNumberText", Label("LevelNumber", badge.transform), "experienceText", Label("ExperienceText", badge.transform),
            "cardIcon", MenusImage("CardIcon", badge.transform).gameObject, "experienceBarGlow", Panel("ExperienceGlow", badge.transform),
            "mainAnimator", badge, "gainedExpAnimator", gained, "gainedExpText", Label("GainedExperienceText", gained.transform));

        // Skill tree: one slot per skill, filled at Start with clones of the interactable template.
        GameObject treeRoot = UI("SkillTreeManager", null);
        UIAnimator tree = Panel("SkillTree", treeRoot.transform);
        GameObject slots = UI("SkillSlots", tree.transform);
        // Creates one slot per SkillDefinition node, named "Skill Slot 0" to "Skill Slot n-1"; a
        // graph with no skills leaves no slots. The node count is recomputed on every pass.
        for (int i = 0; i < Content.skillGraph.GetAllNodesOfType<SkillDefinition>().Count; i++)
            UI("Skill Slot " + i, slots.transform);
        GameObject skillTip = UI("SkillTooltip", tree.transform, false);
        // The prefab is inactive and sits under treeRoot, outside the tree panel. Its
        // SkillInteractable is fetched back as interactablePrefab.
        GameObject interactable = UI("SkillInteractable", treeRoot.transform, false);
        interactable.AddComponent<Image>();
        Add<SkillInteractable>(interactable, "_tooltipDisplayer",
            Add<BigosTooltipDisplayer>(interactable, "tooltip", skillTip, "tooltipText", Label("SkillTooltipText", skillTip.transform)));
        // Its name matches the "OK SkillTree" key bound in WireMenus.
        UI("OK SkillTree", tree.transform);
        menusTree = Add<SkillTreeManager>(treeRoot, "skillGraph", Content.skillGraph, "dummiesParent", slots,
            "interactablePrefab", interactable.GetComponent<SkillInteractable>(), "treeAnimator", tree, "baseStatsLocalizationGraph", Content.abilityGraph);

        // Perk discovery: up to three cards cloned from the template.
        GameObject perksRoot = UI("SkillDiscoveryPanel", null);
        UIAnimator perks = Panel("PerkDiscovery", perksRoot.transform);
        GameObject perkCards = UI("PerkCards", perks.transform);
        // The card prefab is inactive, and so is the bonus prefab nested inside it.
        GameObject perkCard = UI("PerkCard", perks.transform, false);
        GameObject bonus = UI("Bonus", perkCard.transform, false);
        Label("BonusText", bonus.transform);
        menusPerkCard = Add<SkillDiscoveryCard>(perkCard, "parentOfParameterBoosts", UI("Bonuses", perkCard.transform), "prefabBonus", bonus,
            "header", Label("PerkHeader", perkCard.transform), "description", Label("PerkDescription", perkCard.transform),
            "iconImage", MenusImage("PerkIcon", perkCard.transform), "mainAnimator", perkCard.AddComponent<UIAnimator>(),
            "_baseStatsLocalizationGraph", Content.abilityGraph);
        menusPerks = Add<SkillDiscoveryPanel>(perksRoot, "skillGraph", Content.skillGraph, "skillCardPrefab", perkCard, "skillCardParent", perkCards,
            "mainAnimator", perks, "mainAnimator2", Panel("PerkDiscoveryTitle", perksRoot.transform),
            "violetenAnimator", Panel("PerkViolet", perksRoot.transform), "forceDisableIfDiscovery", new List<UIAnimator>(),
            "selectedPerkAudioSource", Sound("SelectedPerkAudio", perksRoot.transform), "enterAudioSource", Sound("PerkEnterAudio", perksRoot.transform),
            "OnHoverAudioSource", Sound("PerkHoverAudio", perksRoot.transform), "cardMusic", Content.music,
            "winParticle", Obj("WinParticle", perksRoot.transform).AddComponent<ParticleSystem>(),
            "acceptParticle", Obj("AcceptParticle", perksRoot.transform).AddComponent<ParticleSystem>());
        // The card was built before the panel, so its _SkillDiscoveryPanel is assigned directly
        // once the panel exists.
        menusPerkCard._SkillDiscoveryPanel = menusPerks;

        // Collectible cards menu and the "obtained card" preview.
        GameObject cardsRoot = UI("CollectibleCardsUI", null);
        UIAnimator cardsMenu = Panel("CollectionMenu", cardsRoot.transform);
        UI("Close Collection", cardsMenu.transform);
        GameObject previewRoot = UI("CardPreviewAnimation", cardsRoot.transform);
        Animation preview = previewRoot.AddComponent<Animation>();
        preview.clip = new AnimationClip { name = "CardPreview" };
        // The curve path "CardPreview" matches the child that MenusCard creates below under
        // previewRoot.
        preview.clip.SetCurve("CardPreview", typeof(GameObject), "m_IsActive", AnimationCurve.Linear(0, 1, 3, 0)); // shows the card for 3 s
        // MenusCard is called twice: once for the inactive collection prefab under cardsRoot, and
        // once for the preview card under previewRoot.
        menusCards = Add<CollectibleCardsUI>(cardsRoot, "cardContentParent", UI("CardContent", cardsMenu.transform),
            "cardPrefab", MenusCard("Card", cardsRoot.transform).gameObject, "countOfCards", Label("CardCount", cardsMenu.transform),
            "cardDefinitions", new List<CollectibleCardDefinition>(), "cardUIs", new List<CardUI>(), "mainAnimator", cardsMenu,
            "cardPreviewCard", MenusCard("CardPreview", previewRoot.transform), "cardPreviewAnimation", preview,
            "_gatheredLevels", Content.gatheredLevels, "statGraph", Content.abilityGraph, "cardRevealSound", Sound("CardRevealAudio", cardsRoot.transform));

        // Dialogue diagnostics (Ctrl+Shift+D): one pooled button per message of the selected graph.
        GameObject diagRoot = UI("DialogueDiagnostics", null);
        UIAnimator diagPanel = Panel("DiagnosticsPanel", diagRoot.transform);
        GameObject diagPool = UI("DiagnosticsPool", diagRoot.transform);
        // The message button prefab is inactive inside its pool. Its hot and cold sprites are the
        // same placeholder.
        GameObject diagButton = UI("DiagButton", diagPool.transform, false);
        Add<DialogueDiagnosticsButton>(diagButton, "signatureText", Label("Signature", diagButton.transform), "indexText", Label("Index", diagButton.transform),
            "hotSprite", sprite, "coldSprite", sprite, "bugBackground", MenusImage("Bug", diagButton.transform),
            "voicedImage", MenusImage("Voiced", diagButton.transform), "selectionMarker", UI("SelectionMarker", diagButton.transform),
            "interlocutorFaceImage", MenusImage("Face", diagButton.transform), "backColor", MenusImage("BackColor", diagButton.transform));
        // These names match the "Diagnostics Left" and "Diagnostics Right" keys in WireMenus.
        UI("Diagnostics Left", diagPanel.transform);
        UI("Diagnostics Right", diagPanel.transform);
        menusDiag = Add<DialogueDiagnosticsManager>(diagRoot, "mainAnimator", diagPanel, "buttonPool", Add<BigosPool>(diagPool, "prefab", diagButton),
            "_diagnosticsSave", Content.diagnosticsSave, "headerText", Label("DiagnosticsHeader", diagPanel.transform),
            "contentParent", UI("DiagnosticsContent", diagPanel.transform), "allDialogueGraphs", new List<DTSGraph>());

        // AbilityHub sits on a plain object and gets the ability, interlocutor and both affection
        // graphs.
        menusHub = Add<AbilityHub>(Obj("AbilityHub"), "abilityGraph", Content.abilityGraph, "interlocutorGraph", Content.interlocutorsGraph,
            "affectionPositiveGraph", Content.affectionPositiveGraph, "affectionNegativeGraph", Content.affectionNegativeGraph,
            "curve", AnimationCurve.Linear(0, 0, 1, 1));
    }

    /// <summary>
    /// Must run after CreateMenus, because method-group bindings below capture the instances stored
    /// in the menu fields at this moment.
    /// </summary>
    static void WireMenus()
    {
        // The local dialogueUI hides the static field of the same name, so the lambdas below
        // capture the local.
        BigOSMenusManagerExtension menus = Get<BigOSMenusManagerExtension>();
        VocabularyAccess vocabulary = Get<VocabularyAccess>();
        DialogueView view = Get<DialogueView>();
        DialogueUI dialogueUI = Get<DialogueUI>();
        // FirstOrDefault yields null when no MusicPlayer exists, unlike First in WireDialogue, and
        // that null is passed on to the what-now menu and the perk panel.
        SmoothAudioLoopPlayer music = Object.FindObjectsOfType<SmoothAudioLoopPlayer>(true).FirstOrDefault(p => p.name == "MusicPlayer");
        // The same menus object fills both menusManagerExtension and _menusManagerExtension.
        // congratulationsWindow is read from dialogueUI by field name.
        Set(menusWhatNow, "_gatheredLevels", Content.gatheredLevels, "_int3Helper", Get<DefInt3Helper>(), "_levelManager", Get<LevelManager>(),
            "_Vocabulary", vocabulary, "_DialogueView", view, "menusManagerExtension", menus, "_menusManagerExtension", menus,
            "_dialogueUI", dialogueUI, "_levelSelectorViewModel", menusSelector, "SmoothAudioLoopPlayer", music,
            "violetAnimator", dialogueUI.violetAnimator, "congratulationsWindow", GetField(dialogueUI, "congratulationsWindow"));
        Set(menusGuide, "levelInfoWindow", menusInfo, "dialogueView", view, "_MenusManagerExtension", menus);
        Set(menusSelector, "debugSetup", Get<DebugSetup>(), "uiRaycaster", Get<UIRaycast>(), "_levelInfoWindow", menusInfo);
        Set(menusInfo, "_defInt3Helper", Get<DefInt3Helper>());
        Set(menusBadge, "_vocabularyAccess", vocabulary, "_skillTreeManager", menusTree, "_menusManager", menus, "_dialogueView", view);
        Set(menusTree, "_vocabularyAccess", vocabulary);
        Set(menusPerks, "MenusManagerExtension", menus, "_CameraShaker", Get<CameraShaker>(), "_dialogueView", view, "_dialogueUI", dialogueUI,
            "_dialogueSave", Get<DialogueSave>(), "_smoothAudioLoopPlayer", music);
        Set(menusCards, "_LevelManager", Get<LevelManager>());
        Set(menusHub, "_vocabularyAccess", vocabulary, "_dialogueCore", Get<DialogueCore>(), "_levelGatherer", Get<Level.LevelGatherer>());

        // A method group binds to the instance held by the field now, while the lambdas look their
        // fields up at click time.
        Buttons["LevelBadge"] = menusBadge.ClickedLevelBadge;
        Buttons["OK SkillTree"] = menusTree.ClickedOKOnSkillTree;
        for (int i = 0; i < 5; i++)
        {
            int number = i;
            // For example, "WhatNow 3" calls PressedButtonNumber(2), and its hover and unhover
            // keys use the same index.
            Buttons["WhatNow " + (i + 1)] = () => menusWhatNow.PressedButtonNumber(number);
            Buttons["WhatNow Hover " + (i + 1)] = () => menusWhatNow.HoverOnButton(number);
            Buttons["WhatNow Unhover " + (i + 1)] = () => menusWhatNow.UnhoverOnButton(number);
        }
        Buttons["WhatNow Next"] = menusWhatNow.NextSlideButton;
        Buttons["WhatNow Previous"] = menusWhatNow.PreviousSlideButton;
        Buttons["WhatNow Photo"] = menusWhatNow.PhotoHasBeenClicked;
        Buttons["WhatNow Screen Enter"] = menusWhatNow.PointerEnterScreen;
        Buttons["WhatNow Screen Exit"] = menusWhatNow.PointerExitScreen;
        // TalkAgain goes through ContinueButton, like the Continue and StartConversation keys.
        Buttons["TalkAgain"] = () => dialogueUI.ContinueButton();
        Buttons["Collection"] = () => menusCards.SetEnabledMenu(true);
        Buttons["Close Collection"] = () => menusCards.SetEnabledMenu(false);
        // A perk card is chosen by releasing the pointer over it.
        for (int i = 0; i < 3; i++)
        {
            int number = i;
            // Cards are taken in hierarchy order, and GetComponentsInChildren skips inactive ones
            // by default. ElementAtOrDefault returns null past the end, so with two cards "Perk 3"
            // does nothing. OnPointerUp gets null event data.
            Buttons["Perk " + (i + 1)] = () => menusPerks.skillCardParent.GetComponentsInChildren<SkillDiscoveryCard>().ElementAtOrDefault(number)?.OnPointerUp(null);
        }
        Buttons["Diagnostics Left"] = menusDiag.PressingLeft;
        Buttons["Diagnostics Right"] = menusDiag.PressingRight;
        // The pooled message buttons, by the number they show.
        for (int i = 1; i <= 12; i++)
        {
            string number = i.ToString();
            // find rescans the content on every click, so it sees the pool as it is at that
            // moment. It matches the exact text shown: "Diagnostics Message 7" acts on the button
            // whose indexText reads "7", and does nothing when no button shows that number.
            System.Func<DialogueDiagnosticsButton> find = () => menusDiag.contentParent.GetComponentsInChildren<DialogueDiagnosticsButton>().FirstOrDefault(b => b.indexText.text == number);
            Buttons["Diagnostics Message " + i] = () => find()?.SelectMessage();
            Buttons["Diagnostics Bug " + i] = () => find()?.BugClicked();
        }
    }
}
