/*
 * Builds the level selection panel in stages. ProduceBlueprints turns the unlocked levels into a
 * flat list of folder, level and empty padding blueprints, rows being five wide. RefreshGuides
 * makes one pooled guide object per blueprint. ReCreateAppearances makes the visible appearance
 * objects, levels first and then folders. AttachAppearancesToGuides pairs each appearance with a
 * guide. Each frame, Update opens the panel from the UI raycast layer. It also runs BigRefresh
 * when the panel opens and the number of unlocked levels has changed. When a hash of the persisted
 * open-folder flags changes, it rebuilds the blueprints and guides and reattaches the existing
 * appearances. The folder flags, selected level and menu permission are persisted values.
 */
using BigOS;
using static BigOS.BigOSMenusManager;
using BigOS.SaveSystem;
using Level;
using Medicine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The negative execution order makes this run before scripts that keep the default order.
/// </summary>
[Medicine.Register.Single, DefaultExecutionOrder(-1)]
public class LevelSelectorViewModel : MonoBehaviour
{
    [Medicine.Inject.Single] private LevelManager _levelManager => RuntimeHelpers.Singleton<LevelManager>.GetInstance();
    [Medicine.Inject.Single] DefInt3Helper int3Helper => RuntimeHelpers.Singleton<DefInt3Helper>.GetInstance();
    [Medicine.Inject.Single] private CollectibleCardsUI _collectibleCardsUI => RuntimeHelpers.Singleton<CollectibleCardsUI>.GetInstance();
    [Medicine.Inject.Single] BigOSMenusManagerExtension _menusManagerExtension => RuntimeHelpers.Singleton<BigOSMenusManagerExtension>.GetInstance();

    /// <summary>
    /// Row width used to pad with empty blueprints so that an open girl's folder starts on a new
    /// row.
    /// </summary>
    public const int HowManyButtonsInARow = 5;
    [Header("Dependencies")]
    public GatheredLevels _gatheredLevels;
    [SerializeField]
    LevelInfoWindow _levelInfoWindow;
    public DebugSetup debugSetup;
    [SerializeField] private UIAnimator _cosmeticCollectionIconAnimator;

    [Header("Persistence")]
    public PersStringList unlockedLevels = new PersStringList("UnlockedLevels");
    public PersString currentlySelectedLevel = new PersString("CurrentlySelectedLevel");
    public PersBoolList girlFolders = new PersBoolList("GirlFolders");
    public PersBool levelMenuAllowed = new PersBool("LevelMenuAllowed");

    [Header("Level Explorer")]
    public UIRaycast uiRaycaster;
    public List<ButtonBlueprint> currentButtonBlueprints;
    public List<PanelButtonGuide> panelButtonGuides;
    public List<PanelButtonAppearance> panelButtonAppearances;
    public BigosPool buttonGuidePool;
    public BigosPool buttonAppearancePool;
    public GameObject guideParent, appearanceParent;
    public UIAnimator panelAnimator;
    /// <summary>
    /// Last seen count of unlocked-and-available levels; when this count differs while the panel
    /// opens, BigRefresh runs.
    /// </summary>
    public int appearancesCount;
    /// <summary>
    /// Weighted sum of the open folder flags, compared each frame to detect a folder opening or
    /// closing.
    /// </summary>
    public int hashOfLevelfolders;
    /// <summary>
    /// Counts down in Update; while it is above zero, the panel stays enabled even without layer 6
    /// under the pointer.
    /// </summary>
    public float showPaneltimer;
    [Header("Debug")]
    public bool visibleGuidesForDebug = false;
    public bool disableApparancesForDebug = false;

    /// <summary>
    /// The panel animator's active state from the previous UpdatePanelRaycast, used to catch the
    /// frame on which the panel opens.
    /// </summary>
    public bool deltaEnabled = false;
    /// <summary>
    /// Whether the current raycast layer list contains layer 6; set in UpdatePanelRaycast.
    /// </summary>
    public bool contains6;

    [System.Serializable]
    public class ButtonBlueprint
    {
        public PlatonicButtonType buttonType; 
        public PlatonicButtonState buttonState;
        public Int3 addressOfDef;
        public int girlOwner;
        /// <summary>
        /// Copied from girlFolders when the folder blueprint is built.
        /// </summary>
        public bool folderIsOpen = false; //records whether the character's folder is open

        public enum PlatonicButtonType
        {
            folder = 0, // only the ones for selecting the character, so you can browse levels     
            levelButton = 1,
            empty = 2, //just a button that does nothing more then exist
        }

        public enum PlatonicButtonState
        {
            none, 
            available, // the state when the level has not beeen played, and is shown under the punch indicator
            unlocked, // the state when the level has been played, so it is playable even tho it is not available 
            selected, // the state of the now selected level
        }
    }
    
    /// <summary>
    /// Each open folder adds three times its 1-based position. For example, flags true, false, true
    /// give 3 + 9 = 12. Storing this here keeps the first HashOfLevelFoldersRefresh from rebuilding
    /// without a change.
    /// </summary>
    void Start()
    {
        //refresh the int of current hash for button blueprint of folders being open
        int folderHash = 0;
        int folderPosition = 1;
        foreach (bool folderOpen in girlFolders.value)
        {
            folderHash += folderOpen == true ? folderPosition * 3 : 0;
                folderPosition++;
        }
        hashOfLevelfolders = folderHash;
    }

    void Update()
    {
       if (_menusManagerExtension.menusState == MenusState.TitleScreen)
            return; 

        // With the menu gated by the debug setup, only the cosmetic icon is switched off, and the
        // panel, refresh and timer steps are skipped.
        if (levelMenuAllowed.value == false && debugSetup.disableLeftMenuAndOnlyEnableItAfterAllScenesAreFinished == true)
        {
            _cosmeticCollectionIconAnimator.SetEnabled(false);
            return;
        }

        UpdateCosmeticMemoriesCollectionButton();     
        UpdatePanelRaycast();
        HashOfLevelFoldersRefresh();

        // The timer keeps falling below zero; only whether it is positive matters.
        showPaneltimer = showPaneltimer - Time.deltaTime;
        
    }

    public void UpdateCosmeticMemoriesCollectionButton()
    {
        if (levelMenuAllowed.value == false && debugSetup.disableLeftMenuAndOnlyEnableItAfterAllScenesAreFinished == true)
        {
            _cosmeticCollectionIconAnimator.SetEnabled(false);
            return;
        }

        // When the menu is allowed, the icon is enabled only while the pointer is not over layer
        // 6.
        if (levelMenuAllowed.value == true)
        {
            if (contains6)
            {
                _cosmeticCollectionIconAnimator.SetEnabled(false);
            }
            else
            {
                _cosmeticCollectionIconAnimator.SetEnabled(true);
            }
        }
        else
        {
            _cosmeticCollectionIconAnimator.SetEnabled(false);
        }       
    }

    public void UpdatePanelRaycast()
    {
        if (uiRaycaster && uiRaycaster.currentRaycastLayer != null) 
        {
            contains6 = uiRaycaster.currentRaycastLayer.Contains(6);

            // The panel is enabled while layer 6 is under the pointer, or while showPaneltimer is
            // still positive.
            panelAnimator.SetEnabled(contains6 || showPaneltimer > 0);

            // Active now but not on the previous call means the panel has just opened, so the
            // level count check runs once per opening.
            if (panelAnimator.active == true && deltaEnabled == false)
            {
                ListenToTheAmountOfAvailableLevelsChangingAndPossiblyDoABigRefresh();
            }

            // The info window is closed, and its queued text dropped, when the collectible cards
            // UI is open or layer 6 is no longer under the pointer.
            if (_levelInfoWindow && (_collectibleCardsUI.mainAnimator.active || !contains6))
            { //because the window wants to close
                    _levelInfoWindow.isShown = false;
                    _levelInfoWindow.thereIsStringDataWaitingToBeShown = false;
            }
        }
        // Recorded even when the raycaster or its layer list is missing.
        deltaEnabled = panelAnimator.active;
    }

    public bool IsLevelPanelUp()
    {
        return panelAnimator.active;
    }

    public List<ButtonBlueprint> ProduceBlueprints()
    {
        // Returns null when there are no folder flags; RefreshGuides and ReCreateAppearances stop
        // on the same check, so they never iterate this null.
        if (girlFolders.value.Count == 0)
            return null;

        // A saved name shorter than four characters is replaced by the first level's name before
        // the lookup.
        if (currentlySelectedLevel.value.Length < 4)
            currentlySelectedLevel.value = "A 0 0"; // fall back to the first level

        // Null when no level name contains the saved string; the first level is then used instead.
        LevelDefinition currentlySelectedLevelDef = int3Helper.GetLevelDefFromName(currentlySelectedLevel.value);
        
        if(currentlySelectedLevelDef == null)
        { //the saved level no longer exists, fall back to the first level
            currentlySelectedLevel.value = "A 0 0";
            currentlySelectedLevelDef = int3Helper.GetLevelDefFromName(currentlySelectedLevel.value);      
        }

        List<LevelDefinition> _unlockedLevelDefinitions = _levelManager.GetListOfUnlockedAndAvailableLevels();
        List<LevelDefinition> _availableDefinitions = _levelManager.GetListOfAvailableLevels();      

        int girlsDonePlusOne = 0;

        List<ButtonBlueprint> blueprints = new List<ButtonBlueprint>();
        int createdCount = 0;

        AssetBundleImportManager _assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();

        for (int i = 0; i < _unlockedLevelDefinitions.Count; i++)
        {
            // Levels flagged for nudity are skipped unless that bundle is loaded, so the
            // blueprints can cover fewer levels than the list holds.
            if (_assetBundleImportManager.IsAssetBundleLoaded(AssetBundleEnum.nudity) || _unlockedLevelDefinitions[i].nudity == false)
            {
                int girlNumber = _unlockedLevelDefinitions[i].girlDefinition.index;

                //create folders every time you get to a new set of level
                if (1 + girlNumber > girlsDonePlusOne)
                {

                    // girlsDonePlusOne is one past the last girl index that got a folder. When
                    // levels come grouped in ascending girl order, each girl gets one folder
                    // blueprint before her levels. Padding is added only after the first folder,
                    // and only when the new girl's folder is open.
                    if (girlsDonePlusOne > 0)
                    {
                        if (girlFolders.value[girlNumber])
                        {

                            // Fills the current row before the folder. For example, with 7
                            // blueprints, 7 % 5 = 2, so 3 empties are added, giving 10. With 10
                            // blueprints the raw value is 5, which is reset to 0.
                            int addSpacingToFillLineMod = (blueprints.Count) % HowManyButtonsInARow;
                            int addSpacingToFillLine = HowManyButtonsInARow - addSpacingToFillLineMod;
                            if (addSpacingToFillLine == HowManyButtonsInARow)
                                addSpacingToFillLine = 0;

                            for (int padding = 0; padding < addSpacingToFillLine; padding++)
                            {
                                ButtonBlueprint emptyBlueprint = new ButtonBlueprint();
                                emptyBlueprint.buttonType = ButtonBlueprint.PlatonicButtonType.empty;
                                blueprints.Add(emptyBlueprint);
                            }
                        }
                    }

                    ButtonBlueprint folderBlueprint = new ButtonBlueprint();
                    folderBlueprint.buttonType = ButtonBlueprint.PlatonicButtonType.folder;
                    folderBlueprint.girlOwner = girlNumber;
                    if (girlFolders != null && girlFolders.value != null && girlFolders.value.Count > 0 && girlNumber < girlFolders.value.Count)
                    {
                        folderBlueprint.folderIsOpen = girlFolders.value[girlNumber];
                    }
                    // The folder carries the address of the girl's first level that is reached
                    // here.
                    folderBlueprint.addressOfDef = DefInt3Helper.GetInt3FromDef(_unlockedLevelDefinitions[i]);
                    blueprints.Add(folderBlueprint);
                    girlsDonePlusOne = girlNumber + 1;
                    createdCount++;
                }


                // Level buttons are emitted only for girls whose folder is open; closed folders
                // contribute just the folder blueprint.
                if (girlFolders != null && girlNumber < girlFolders.value.Count && girlFolders.value[girlNumber])
                {
                    ButtonBlueprint buttonBlueprint = new ButtonBlueprint();
                    buttonBlueprint.buttonType = ButtonBlueprint.PlatonicButtonType.levelButton;
                    bool levelIsAvailable = _availableDefinitions.Contains(_unlockedLevelDefinitions[i]);
                    bool levelIsSelected = _unlockedLevelDefinitions[i] == currentlySelectedLevelDef;
                    // Available takes priority: selected only applies to a level that is unlocked
                    // but not in the available list.
                    buttonBlueprint.buttonState = levelIsAvailable ? ButtonBlueprint.PlatonicButtonState.available : levelIsSelected ? ButtonBlueprint.PlatonicButtonState.selected : ButtonBlueprint.PlatonicButtonState.unlocked;
                    buttonBlueprint.addressOfDef = DefInt3Helper.GetInt3FromDef(_unlockedLevelDefinitions[i]);
                    buttonBlueprint.girlOwner = girlNumber;
                    blueprints.Add(buttonBlueprint);
                    createdCount++;
                }
            }
        }
        print("Created " + createdCount + " Level Panel Button Blueprints");
        return blueprints;
    }

    public void RefreshGuides()
    {
        if (girlFolders.value.Count == 0)
            return;

        if (!buttonGuidePool)
            return;

        // The pool is emptied and one guide is built per blueprint, in blueprint order, so the
        // guides follow the blueprint layout including padding.
        panelButtonGuides = new List<PanelButtonGuide>();
        buttonGuidePool.ReleaseAllHeldObjects();
        for (int i = 0; i < currentButtonBlueprints.Count; i++)
        {
            ButtonBlueprint buttonBlueprint = currentButtonBlueprints[i];
            GameObject panelGuideButton = buttonGuidePool.GetObject();
            PanelButtonGuide panelButtonGuide = panelGuideButton.GetComponent<PanelButtonGuide>();
            panelButtonGuide.levelSelectorViewModel = this; 
            panelButtonGuide.blueprint = buttonBlueprint;
            panelGuideButton.name = "Guide " + buttonBlueprint.buttonType.ToString() + " " + buttonBlueprint.buttonState.ToString() + " " + buttonBlueprint.addressOfDef.x + " " + buttonBlueprint.addressOfDef.y + " " + buttonBlueprint.addressOfDef.z;
            panelGuideButton.transform.SetParent(guideParent.transform);
            // Cleared here; AttachAppearancesToGuides sets it again.
            panelButtonGuide.assignedAppearance = null;
            if (visibleGuidesForDebug)
            {
                if (buttonBlueprint.buttonType == ButtonBlueprint.PlatonicButtonType.levelButton)
                {
                    panelGuideButton.GetComponent<UnityEngine.UI.Image>().color = _gatheredLevels.girlDefinitions[buttonBlueprint.girlOwner].color;
                }
                else if (buttonBlueprint.buttonType == ButtonBlueprint.PlatonicButtonType.empty)
                {
                    panelGuideButton.GetComponent<UnityEngine.UI.Image>().color = Color.gray;
                }
                else
                {
                    panelGuideButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
                }
            }
            else
            {
                // Outside debug, guides are fully transparent.
                panelGuideButton.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
            }

            panelButtonGuides.Add(panelButtonGuide);
        }
        print("Created " + panelButtonGuides.Count + "  Panel Button Guides, with used objects" + buttonGuidePool.HowManyUsedObjects());

    }

    public void ListenToTheAmountOfAvailableLevelsChangingAndPossiblyDoABigRefresh()
    {
        // Runs only while the panel is up, outside the title screen and with both pools set.
        if (IsLevelPanelUp() == false)
            return;

       if (_menusManagerExtension.menusState == MenusState.TitleScreen)
            return;

        if (!buttonAppearancePool || !buttonGuidePool)
            return;

        List<LevelDefinition> _unlockedLevelDefinitions = _levelManager.GetListOfUnlockedAndAvailableLevels();
        // The comparison uses the full unlocked count, the same count ReCreateAppearances stores,
        // including levels the nudity filter skips.
        if (appearancesCount != _unlockedLevelDefinitions.Count)
        {
            appearancesCount = _unlockedLevelDefinitions.Count;
            BigRefresh();
        }
    }

    /// <summary>
    /// The order matters: guides are built from the new blueprints, the folder appearances are read
    /// from currentButtonBlueprints, and attaching needs both lists.
    /// </summary>
    [ContextMenu("Big Refresh")]
    public void BigRefresh()
    {
        if (_menusManagerExtension.menusState == MenusState.TitleScreen)
            return;

        Debug.Log("LevelSelectorViewModel: BigRefresh()");

        currentButtonBlueprints = ProduceBlueprints();
        RefreshGuides();

        if (disableApparancesForDebug)
            return;

        ReCreateAppearances();
        AttachAppearancesToGuides();
    }

    public void ReCreateAppearances()
    {
        if (girlFolders.value.Count == 0)
            return;

        List<LevelDefinition> _unlockedLevelDefinitions = _levelManager.GetListOfUnlockedAndAvailableLevels();
        // Stored here as well, so the count check in
        // ListenToTheAmountOfAvailableLevelsChangingAndPossiblyDoABigRefresh compares against the
        // level list these appearances came from.
        appearancesCount = _unlockedLevelDefinitions.Count;

        panelButtonAppearances.Clear();

        buttonAppearancePool.ReleaseAllHeldObjects();

        AssetBundleImportManager _assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();

        // Level appearances come first with folderGirlNumber -1. Folder appearances follow,
        // numbered by their girl.
        for (int i = 0; i < _unlockedLevelDefinitions.Count; i++)
        {
            if (_assetBundleImportManager.IsAssetBundleLoaded(AssetBundleEnum.nudity) || _unlockedLevelDefinitions[i].nudity == false)
            {
                LevelDefinition currentLevelDef = _unlockedLevelDefinitions[i];
                GameObject appearanceObject = buttonAppearancePool.GetObject();
                PanelButtonAppearance panelButtonAppearance = appearanceObject.GetComponent<PanelButtonAppearance>();
                appearanceObject.transform.SetParent(appearanceParent.transform);
                appearanceObject.name = "Appearance Level " + currentLevelDef.name;
                panelButtonAppearances.Add(panelButtonAppearance);
                Int3 adress = int3Helper.GetInt3FromDef(currentLevelDef.name);
                panelButtonAppearance.levelAdress = DefInt3Helper.GetInt3FromDef(currentLevelDef);
                // -1 marks a level appearance; AttachAppearancesToGuides and RefreshFolder use
                // this to tell levels from folders.
                panelButtonAppearance.folderGirlNumber = -1;
                panelButtonAppearance.InitAsLevelButton(currentLevelDef);
            }
        }

        // One folder appearance per folder blueprint, so this has to run after ProduceBlueprints.
        for (int i = 0; i < currentButtonBlueprints.Count; i++)
        {
            if (currentButtonBlueprints[i].buttonType == ButtonBlueprint.PlatonicButtonType.folder)
            {
                GameObject appearanceObject = buttonAppearancePool.GetObject();
                PanelButtonAppearance panelButtonAppearance = appearanceObject.GetComponent<PanelButtonAppearance>();
                appearanceObject.transform.SetParent(appearanceParent.transform);
                appearanceObject.transform.localPosition = Vector3.zero;
                appearanceObject.name = "Appearance Folder of Girl " + DefInt3Helper.ConvertIntToalphabetLetter(currentButtonBlueprints[i].girlOwner);
                panelButtonAppearances.Add(panelButtonAppearance);
                // The folder's owner, which Attach and RefreshFolder match against girlOwner.
                panelButtonAppearance.folderGirlNumber = currentButtonBlueprints[i].girlOwner;
            }
        }
    }
    public void AttachAppearancesToGuides()
    {
        foreach (PanelButtonAppearance appearance in panelButtonAppearances)
        {
            if (appearance.folderGirlNumber == -1)
            {//an appearance is a level appearance
                // Treats the address's folder index x as the girl number, both for the flag and
                // for matching girlOwner.
                bool folderOpen = girlFolders.value[appearance.levelAdress.x];
                PanelButtonGuide guideButton;
                if (folderOpen == true)
                {
                    // An open folder has a level guide with the same address. First throws if none
                    // exists, for example when the blueprints and appearances come from different
                    // level lists.
                    guideButton = (panelButtonGuides.FindAll(p => p.blueprint.buttonType == ButtonBlueprint.PlatonicButtonType.levelButton)).First(p => p.blueprint.addressOfDef.Equals(appearance.levelAdress));
                    appearance.Attach(guideButton, !folderOpen);
                }
                else
                {
                    // With the folder closed, no level guides exist for this girl. The first guide
                    // with her girlOwner is therefore her folder guide, and the level is attached
                    // there with collapsed set to true.
                    guideButton = panelButtonGuides.First(p => p.blueprint.girlOwner == appearance.levelAdress.x);
                    appearance.Attach(guideButton, !folderOpen);
                }
                guideButton.assignedAppearance = appearance;
            }
            else
            { //folder buttons can have animation
                // The folder guide is the girl's first guide, because her folder blueprint
                // precedes her levels. Level appearances come first in the list, so this
                // assignment is the last one on that guide and wins.
                PanelButtonGuide guideButton = panelButtonGuides.First(p => p.blueprint.girlOwner == appearance.folderGirlNumber);
                appearance.Attach(guideButton, false);
                guideButton.assignedAppearance = appearance;
                RefreshFolder(appearance.folderGirlNumber);
            }
        }
        print("Processed " + panelButtonAppearances.Count + " Panel Button Appearances");
    }
    /// <summary>
    /// The same weighted sum as in Start. On a change, blueprints and guides are rebuilt and the
    /// existing appearances are reattached without being recreated, so folder toggles reuse the
    /// pooled appearances.
    /// </summary>
    public void HashOfLevelFoldersRefresh()
    {
        int folderHash = 0;
        int folderPosition = 1;
        foreach (bool folderOpen in girlFolders.value)
        {
            folderHash += folderOpen == true ? folderPosition * 3 : 0;
            folderPosition++;
        }
        if (hashOfLevelfolders != folderHash)
        {
            currentButtonBlueprints = ProduceBlueprints();
            RefreshGuides();
            if (!disableApparancesForDebug)
            {
                AttachAppearancesToGuides();
            }
        }
        hashOfLevelfolders = folderHash;
    }
    /// <summary>
    /// Updates the folder appearance at once; the layout rebuild follows in the next Update through
    /// the hash change.
    /// </summary>
    public void SetFolderBool(int girlNumber, bool open)
    {
        girlFolders.value[girlNumber] = open;
        RefreshFolder(girlNumber);
    }
    public void InvertFolderBool(int girlNumber)
    {
        girlFolders.value[girlNumber] = !girlFolders.value[girlNumber];
        RefreshFolder(girlNumber);
    }
    
    public void RefreshFolder(int girlNumber)
    {
        if (disableApparancesForDebug)
            return;

        // First throws when no folder appearance exists for this girl, for example before the
        // first BigRefresh.
        PanelButtonAppearance folderAppearance = panelButtonAppearances.First(p => p.folderGirlNumber == girlNumber);
        folderAppearance.RefreshFolder(_gatheredLevels.girlDefinitions[girlNumber], girlFolders.value[girlNumber]);
    }

    /// <summary>
    /// While enabled, this instance is what Singleton&lt;LevelSelectorViewModel&gt;.GetInstance()
    /// returns.
    /// </summary>
    void OnEnable()
    {
        RuntimeHelpers.Singleton<LevelSelectorViewModel>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<LevelSelectorViewModel>.UnregisterInstance(this);
    }
}
