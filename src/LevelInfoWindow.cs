/*
 * Shows the summary text and character name for a level selector button, together with its cover
 * art, in a window that slides and fades. DisplayInfo(true, ...) only queues a blueprint. Update
 * later calls PassInformation once the text object is off and the view model's panel animator is
 * active. PassInformation resolves the definition through GatheredLevels, prefers a sprite from
 * the asset bundles and fills the texts according to the button type. FixedUpdate then eases the
 * window toward nextYPosition and its alpha toward isShown. Start must run first, since Update
 * reads the view model it finds.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Level;
using BigOS.Localization;
using Unity.VisualScripting;

public class LevelInfoWindow : MonoBehaviour
{
    /// <summary>
    /// Fetched from the singleton registry on every access rather than cached.
    /// </summary>
    [Medicine.Inject.Single] VocabularyAccess vocabularyAccess => Medicine.RuntimeHelpers.Singleton<VocabularyAccess>.GetInstance();

    [Header("Animators")]
    [SerializeField] private GameObject textObject;
    [Header("Dependencies")]
    [SerializeField] private Level.GatheredLevels _gatheredLevels;
    public DefInt3Helper _defInt3Helper;
    [SerializeField] ResizeUIElementToPreferredTextSize levelInfoResizer;
    [Header("Connections")]
    public bool isShown = false;
    [SerializeField] public bool thereIsStringDataWaitingToBeShown = false;
    [SerializeField] int nextYPosition;
    [SerializeField] LevelSelectorViewModel.ButtonBlueprint levelStash;
    [SerializeField] private Text textToDisplay;
    [SerializeField] private Text nameText;
    [SerializeField] Image levelImage;
    [SerializeField] public CanvasGroup mainCanvasGroup;
    [SerializeField] public CanvasGroup imageCanvasGroup;
    [SerializeField] RectTransform infoWindowORectTransform;
    [SerializeField] Image frameImage;
    [SerializeField] LevelSelectorViewModel viewModel;
    /// <summary>
    /// Looked up once, on the first PassInformation call, and reused after that.
    /// </summary>
    AssetBundleImportManager _assetBundleImportManager;

    void Start()
    {
        // The window starts invisible; the alpha then only changes through the easing in
        // FixedUpdate.
        mainCanvasGroup.alpha = 0;
        viewModel = GetComponent<LevelSelectorViewModel>();
    }

    public void PassInformation(int displayAtY, LevelSelectorViewModel.ButtonBlueprint blueprint)
    {
       LevelDefinition levelDefinition = _gatheredLevels.GetLevelDef(blueprint.addressOfDef);

        isShown = true;
        nextYPosition = displayAtY;
        if (levelStash == null)
        {
            levelStash = blueprint;
        }

        if (_assetBundleImportManager == null)
        {
            _assetBundleImportManager = FindFirstObjectByType<AssetBundleImportManager>();
        }

        Sprite sprite = _gatheredLevels.GetLevelDef(blueprint.addressOfDef).coverArt;
        bool spriteFound;
        // GetFromBundles reports through spriteFound whether a bundle replacement exists;
        // otherwise the serialized cover art is kept.
        Sprite betterSprite = _assetBundleImportManager.GetFromBundles<Sprite>(sprite, out spriteFound);

        if (spriteFound)
        {
            sprite = betterSprite;
        }

        frameImage.sprite = sprite;

        // If the text is already showing, the texts are left unchanged and the blueprint is only
        // kept in levelStash; otherwise the text object is turned on, filled, and the stash is
        // cleared.
        if (textObject.activeSelf == true)
         {
            levelStash = blueprint;
            Debug.Log("disable info text");
        }
         else
         {
            textObject.SetActive(true);
        
            if (blueprint.buttonType == LevelSelectorViewModel.ButtonBlueprint.PlatonicButtonType.levelButton)
            {
                textToDisplay.text = levelDefinition.GetSummary();
                nameText.text = levelDefinition.GetNameOfCharacter();
            }

            else if (blueprint.buttonType == LevelSelectorViewModel.ButtonBlueprint.PlatonicButtonType.folder)
            {
                nameText.text = levelDefinition.GetNameOfCharacter();

                // Reads the second label of the girl's main graph, so that graph needs at least
                // two labels, and the label must be a DialogueSummaryIDNode or the cast throws.
                textToDisplay.text = vocabularyAccess.GetDialogueString(((BigOS.Localization.DialogueSystem.DialogueSummaryIDNode)_gatheredLevels.girlDefinitions[blueprint.girlOwner].girlMainGraph.GetLabels()[1]).id, false);
            }
        
            levelStash = null;
            // Run after the texts are set, so the element fits the new preferred size.
            levelInfoResizer.Fit();
         }
    }

    public void Hide()
    {
        textObject.SetActive(false);
        isShown = false;
    }

    IEnumerator HideTextDelayed()
    {
        //the next frame comes after the method ends, so wrap it in a coroutine
        yield return new WaitForNextFrameUnit(); 
       
        textObject.SetActive(false);
    }
    
    void Update()
    {
        // The flag is cleared before PassInformation runs, so each queued blueprint is shown once,
        // and only after the text object is off and the panel animator reports active.
        if (thereIsStringDataWaitingToBeShown == true)
        {
            if (textObject.activeSelf == false)
            {
                if (viewModel.panelAnimator.active == true)
                {
                    thereIsStringDataWaitingToBeShown = false;
                    PassInformation(nextYPosition, levelStash);
                }
            }
        }
        // A closed panel forces isShown off, which makes FixedUpdate fade the window out.
        if (viewModel.panelAnimator.active == false)
        {
            isShown = false;
        }
    }
    void FixedUpdate()
    {
        UpdatePositionAndPanelAlpha();
    }

    const float fadeSpeed = 0.1f;
    const float adjustYSpeed = 0.083333333f;
    /// <summary>
    /// Both values move a fixed fraction of the remaining distance on each fixed step, so they
    /// approach the target without reaching it exactly. For example, alpha from 0 toward 1 goes
    /// 0.1, 0.19, 0.271, and y from 0 toward 120 first moves by 10.
    /// </summary>
    public void UpdatePositionAndPanelAlpha()
    {
        //update the position of the window andthe alpha
        infoWindowORectTransform.anchoredPosition = new Vector2(infoWindowORectTransform.anchoredPosition.x, Mathf.Lerp(infoWindowORectTransform.anchoredPosition.y, nextYPosition, adjustYSpeed));
        mainCanvasGroup.alpha = Mathf.Lerp(mainCanvasGroup.alpha, isShown ? 1f : 0f, fadeSpeed);
    }

    /// <summary>
    /// Casts the graph's summary to DialogueSummaryIDNode and returns the localized string for its
    /// id.
    /// </summary>
    public string GetLevelSummary(LevelDefinition definition)
    {
        BigOS.Localization.DialogueSystem.Summary summary = definition.conversationGraph.GetSummary();
        return vocabularyAccess.GetDialogueString(((BigOS.Localization.DialogueSystem.DialogueSummaryIDNode)summary).GetID(), false);
    }
    /// <summary>
    /// Showing is deferred to Update through the flag and the stashed blueprint; hiding happens
    /// immediately.
    /// </summary>
    public void DisplayInfo(bool setActive, LevelSelectorViewModel.ButtonBlueprint blueprint)
    {
        if (setActive == true)
        {
            thereIsStringDataWaitingToBeShown = true;
           

            levelStash = blueprint;
           
        }
        else
        {
            Hide();
        }
    }
}
