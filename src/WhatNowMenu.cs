/*
 * Drives a level-choice menu in two forms: a list of up to five buttons with hover tooltips, and a
 * phone-style carousel of cover-art slides. Update polls every frame. UpdateBeingOn detects
 * changes in the persisted _whatNowMenuIsOn flag by comparing it with deltaIsOn, and opens or
 * closes the animators, music and slides on each change. It also shows a congratulations window
 * when no levels remain. UpdatePhoneSlides eases the slide rail toward the persisted selected
 * index. Picking a level through either form switches the dialogue UI to dialogue mode and passes
 * that level's Int3 to DialogueView.
 */
using System.Collections.Generic;
using Medicine;
using UnityEngine;
using UnityEngine.UI;
using BigOS;
using BigOS.SaveSystem;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using Level;

public class WhatNowMenu : MonoBehaviour
{
    public UIAnimator violetAnimator;
    public UIAnimator mainAnimator;
    public GameObject[] listOfButtons;
    public UIAnimator[] listOfTooltipAnimators;
    public Text[] listOfTooltipTexts;
    public Image[] listOfTootlipImages;
    public Text[] listOfTooltipTitles;
    public Text[] listOfText;
    public GatheredLevels _gatheredLevels;
    public DefInt3Helper _int3Helper;
    public LevelManager _levelManager;
    /// <summary>
    /// Both flags are persisted under the given keys, so their values carry across sessions.
    /// </summary>
    public PersBool _whatNowMenuIsOn = new PersBool("WhatNowMenuIsOn");
    public PersBool levelMenuAllowed = new PersBool("LevelMenuAllowed");
    /// <summary>
    /// Value of _whatNowMenuIsOn seen on the previous UpdateBeingOn pass, used to react only when
    /// the flag changes.
    /// </summary>
    public bool deltaIsOn = false;
    public VocabularyAccess _Vocabulary;
    public DialogueView _DialogueView;
    public BigOSMenusManagerExtension menusManagerExtension;
    public DialogueUI _dialogueUI;
    /// <summary>
    /// Persisted carousel index; RefreshSignsForPhone clamps it into range of the current level
    /// list.
    /// </summary>
    public PersInt selectedIndexInWhatNowMenu = new PersInt("SelectedIndexInWhatNowMenu");
    [SerializeField]
    LevelSelectorViewModel _levelSelectorViewModel;
    [SerializeField] 
    private UIAnimator congratulationsWindow = null;
    
    [Inject.Single]
    DialogueSave _dialogueSave;
    
    /// <summary>
    /// Snapshot of available levels taken by ShowMenu(true); it stays null until then.
    /// </summary>
    List<LevelDefinition> availableDefs = null;
        
    [Header("Dependencies")]
    [SerializeField]
    BigOSMenusManagerExtension _menusManagerExtension;
    
    /// <summary>
    /// Found lazily by HoverOnButton or AttachPhotoToSlideRail the first time either needs a
    /// cover-art sprite.
    /// </summary>
    AssetBundleImportManager _assetBundleImportManager;

    void Start()
    {

    }
    void Update()
    {
        UpdateBeingOn();
        UpdatePhoneSlides();
    }
    public void PressedButtonNumber(int number)
    {
        Debug.Log("What do do menu, option: " + number);
        _dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.Dialogue;
        RefreshButtons();
        // number indexes the live available-level list in the same order RefreshButtons uses to
        // label buttons 0 to 4.
        _DialogueView.RefreshLevelFromButton(DefInt3Helper.GetInt3FromDef(_levelManager.GetListOfAvailableLevels()[number]));
        violetAnimator.SetEnabled(false);
        _whatNowMenuIsOn.value = false;
    }
    public void ShowMenu(bool activate)
    {
        if (activate){
            Debug.Log("Showing -What Now- Menu");
            // Clearing this lets UpdateBeingOn treat an empty level list as all levels finished
            // rather than still loading.
            hasNotYetDownloadedLevels = false;
            availableDefs = _levelManager.GetListOfAvailableLevels();
        } else {
            Debug.Log("Hiding -What Now- Menu");
        }
        _whatNowMenuIsOn.value = activate;
    }
    public void UpdateBeingOn(){
        if(_menusManagerExtension.menusState == BigOSMenusManager.MenusState.CLOSED){
            //Relax, the pause menu is closed, nothing to update here
            return;
        }
        // An empty or null list only means all levels are done once ShowMenu has cleared
        // hasNotYetDownloadedLevels; before that the method waits for it.
        if(availableDefs == null || availableDefs.Count == 0)
        {
            if(hasNotYetDownloadedLevels)
            {
                //Ok, we haven't even downloaded the levels yet.
                //Lets relax here until we actually get to download stuff
                return;
            }
            else
            {
                //Hmm we have tried to load levels, but none have appeared...
                //It could be that we have completed all the levels, but we need to make sure we haven't hit the reset button
                //While the other buttons are closed, lets open these tiny buttons, to ensure that the player knows they can do it.
                
                //Start hiding away all the other menus
                //Offer restart experience button
                mainAnimator.SetEnabled(false);
                // The phone, main and violet animators are all hidden so only the congratulations
                // window remains.
                mainPhoneAnimator.SetEnabled(false);
                violetAnimator.SetEnabled(false);
                //... or completely reset experience
                if(!levelMenuAllowed.value)
                {
                    // Setting the flag makes the congratulations window open once. The activation
                    // branch below clears the flag again when levels reappear.
                    levelMenuAllowed.value = true;
                    congratulationsWindow.SetEnabled(true);
                }

                return;
            }
        }
        // This second check uses the other menu-manager reference, so both must be assigned.
        if(menusManagerExtension.GetMenuState() == BigOSMenusManager.MenusState.CLOSED){
            //No actions to be taken if the whole menu system is closed
            return;
        }
        // Nothing changes unless the flag differs from the value seen last pass, so the open and
        // close work runs once per transition.
        if(_whatNowMenuIsOn.value == deltaIsOn){
            return;
        }
                
        if(_whatNowMenuIsOn.value && !deltaIsOn ){
            Debug.Log("Activating Phone Menu - old what now menu");

            if(levelMenuAllowed.value)
            {
                Debug.Log("The left hand menu window was allowed, but now since new levels appeared it is disallowed once more");
                levelMenuAllowed.value = false;
            }

            mainPhoneAnimator.SetEnabled(true);
            mainAnimator.SetEnabled(true);
            violetAnimator.SetEnabled(true);
            // Starts the menu music loop, then builds the carousel and buttons from the current
            // level list.
            SmoothAudioLoopPlayer.StartClip(musicClip);
            PopulateSlides();
            RefreshButtons();
            
            enterMenuAudio.Play();
        }
        if(!_whatNowMenuIsOn.value && deltaIsOn){
            mainAnimator.SetEnabled(false);
            mainPhoneAnimator.SetEnabled(false);
            violetAnimator.SetEnabled(false);
        }
        // Recording the new state is what stops the branches above from repeating next frame.
        deltaIsOn = _whatNowMenuIsOn.value;
    }
    public void RefreshButtons(){
        Debug.Log("Refresh What not menu buttons");
        // Every button is hidden first, so levels that disappeared since the last refresh leave no
        // stale buttons.
        foreach(GameObject button in listOfButtons){
            button.SetActive(false);
        }
        
        List<LevelDefinition> _listOfAvailableLevels = _levelManager.GetListOfAvailableLevels();
        // Only the first five levels get buttons; with 7 levels, buttons 0 to 4 show.
        // listOfButtons and listOfText need at least that many entries.
        for(int i = 0; i < Mathf.Min(_listOfAvailableLevels.Count, 5); i++){
            listOfButtons[i].SetActive(true);
            // Label 2 is preferred for the button text, with label 0 as the fallback.
            DialogueLabel labelCompleted = _listOfAvailableLevels[i].conversationGraph.GetLabel(2);
            if(labelCompleted == null){
                labelCompleted = _listOfAvailableLevels[i].conversationGraph.GetLabel(0);
            }
            if(labelCompleted == null){
                Debug.LogError("There is a problem with graph: " + _listOfAvailableLevels[i].conversationGraph.name + " Can't find dialogue label marked 0 or 2");
            }
            listOfText[i].text = _Vocabulary.GetDialogueString(labelCompleted.id, false);
        }
    }
    public void HoverOnButton(int number){
        foreach(UIAnimator tooltipAnimator in listOfTooltipAnimators)
        {
            tooltipAnimator.SetEnabled(false);    
        }
        
        // The tooltip needs the import manager only to load cover art.
        if(_assetBundleImportManager == null)
        {
            _assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();
        }
        
        // All tooltips were hidden above, so at most this one stays visible.
        listOfTooltipAnimators[number].SetEnabled(true);
        listOfTooltipTexts[number].text   = _Vocabulary.GetDialogueString(_levelManager.GetListOfAvailableLevels()[number].conversationGraph.GetSummary().id, false);
        listOfTooltipTitles[number].text = _Vocabulary.GetDialogueString(_levelManager.GetListOfAvailableLevels()[number].conversationGraph.GetLabel(0).id, false);
        
        // Without cover art the image keeps whatever sprite it had before.
        if(_levelManager.GetListOfAvailableLevels()[number].coverArt)
        {
            listOfTootlipImages[number].sprite = _assetBundleImportManager.GetFromBundles<Sprite>(_levelManager.GetListOfAvailableLevels()[number].coverArt, out var extracted);
        }
    }
    public void UnhoverOnButton(int number){
        listOfTooltipAnimators[number].SetEnabled(false);
    }
    public void PopulateSlides(){
        // The prefab acts as a hidden template; each instance is reactivated in
        // AttachPhotoToSlideRail.
        slideablePrefab.SetActive(false);
        availableDefsPhone = _levelManager.GetListOfAvailableLevels();
        // Old slides are removed so repeated calls don't stack duplicates.
        BIGosUtils.DeleteAllChildren(parentOfSlideablePhotos);
        List<string> levelNames = new List<string>();
        for(int i = 0; i < availableDefsPhone.Count; i++){
            levelNames.Add(availableDefsPhone[i].name);
        }
        Debug.Log("Populating Slides, found " + availableDefsPhone.Count + " scenes.\n" + string.Join('\n',levelNames));

        // Slide i sits at x = -i * fixedSlideWidth. UpdatePhoneSlides moves the rail to +index *
        // fixedSlideWidth, so the selected slide lands at offset 0.
        for(int i = 0; i < availableDefsPhone.Count; i++){
            AttachPhotoToSlideRail(i);
        }
        RefreshSignsForPhone();
        // With a single level there is nothing to cycle through, so both arrow buttons are hidden.
        if(availableDefsPhone.Count == 1){
            phoneButtons[0].SetActive(false);
            phoneButtons[1].SetActive(false);
        }else{
            phoneButtons[0].SetActive(true);
            phoneButtons[1].SetActive(true);
        }
        
        // Two extra copies make wrapping look continuous: a copy of slide 0 after the last slide
        // and a copy of the last slide before slide 0. With 3 levels and a width of 400, the
        // slides sit at 0, -400 and -800, the slide 0 copy at -1200 and the last-slide copy at
        // +400.
        if(availableDefsPhone.Count > 1){
            AttachPhotoToSlideRail(0).GetComponent<RectTransform>().anchoredPosition 
                = new Vector2(-availableDefsPhone.Count * fixedSlideWidth,0);
            AttachPhotoToSlideRail(availableDefsPhone.Count-1).GetComponent<RectTransform>().anchoredPosition 
                = new Vector2(fixedSlideWidth,0);

        }
 } 
    public GameObject AttachPhotoToSlideRail(int i){
        // Slides are parented under parentOfSlideablePhotos; the code expects this to be the rail
        // moved by sliderTransform.
        GameObject photo = Instantiate(slideablePrefab, parentOfSlideablePhotos.transform);
        photo.SetActive(true);
        photo.name = "Sliding Photo " + i + " " + availableDefsPhone[i].name;
        photo.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i * fixedSlideWidth, 0);
        // The prefab must contain a first child holding an object named "Photo" with an Image.
        Image photoImage = photo.transform.GetChild(0).transform.Find("Photo").GetComponent<Image>();
            
        if(_assetBundleImportManager == null)
        {
            _assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();
        }
        
        if(availableDefsPhone[i].coverArt)
        {
            photoImage.sprite = _assetBundleImportManager.GetFromBundles<Sprite>(availableDefsPhone[i].coverArt, out var extracted); 
        }
        
        return photo;
    }
    public void RefreshSignsForPhone(){
        // Clamping keeps a saved index valid when the list shrinks; a saved 4 with 3 levels
        // becomes 2.
        selectedIndexInWhatNowMenu.value = Mathf.Clamp(selectedIndexInWhatNowMenu.value, 0, availableDefsPhone.Count - 1);
        DTSGraph graph = availableDefsPhone[selectedIndexInWhatNowMenu.value].conversationGraph;
        DialogueLabel labelCompleted = graph.GetLabel(2);
        if(labelCompleted == null){
            labelCompleted = graph.GetLabel(0);
        }
        if(labelCompleted == null){
            Debug.LogError("There is a problem with graph: " + graph.name + " Can't find dialogue label marked 0 or 2");
        }
        actionPhoneText.text = _Vocabulary.GetDialogueString(labelCompleted.id, true);
        flavorPhoneText.text = _Vocabulary.GetDialogueString(graph.GetSummary().id, true);
        // The texts come from label 2 or 0 for the action, the graph summary for the flavor line
        // and label 0 for the title.
        phoneTitle.text = _Vocabulary.GetDialogueString(graph.GetLabel(0).id, true);
    }
    
    //Slider logic
    public float slideSpeed = 5;
    public void UpdatePhoneSlides(){
        float position = selectedIndexInWhatNowMenu.value * fixedSlideWidth; 
        // Lerping by slideSpeed * deltaTime each frame gives an eased approach; at 60 fps and
        // speed 5 the rail closes about 8% of the remaining gap per frame.
        float newX = Mathf.Lerp(sliderTransform.anchoredPosition.x, position, slideSpeed * Time.deltaTime);  
        sliderTransform.anchoredPosition = new Vector2(newX, 0);
    }
    [Header("Phone Visuals")]
    public GameObject parentOfSlideablePhotos;
    public UIAnimator mainPhoneAnimator;
    public UIAnimator flavorAnimator;
    public RectTransform sliderTransform;
    public GameObject slideablePrefab;
    public int fixedSlideWidth;
    public Text actionPhoneText;
    public Text flavorPhoneText;
    public Text phoneTitle;
    public GameObject[] phoneButtons;
    public List<LevelDefinition> availableDefsPhone;

    /// <summary>
    /// Starts true; only ShowMenu(true) clears it.
    /// </summary>
    public bool hasNotYetDownloadedLevels = true;
    
    public void PreviousSlideButton(){
        Debug.Log("previousSlide " + selectedIndexInWhatNowMenu.value);
        selectedIndexInWhatNowMenu.value--;
        // Wrapping from the first slide jumps the rail to count * width, where the copy of slide 0
        // sits. The rail then eases back to the last slide, so the jump itself isn't visible.
        if(selectedIndexInWhatNowMenu.value < 0){
            selectedIndexInWhatNowMenu.value = availableDefsPhone.Count-1;
            sliderTransform.anchoredPosition = new Vector2(fixedSlideWidth * availableDefsPhone.Count, 0);
        }
        RefreshSignsForPhone();
        slideAudio.Play();
    }     
    public void NextSlideButton(){
        Debug.Log("NextSlide = " + selectedIndexInWhatNowMenu.value);
        selectedIndexInWhatNowMenu.value++;
        if(selectedIndexInWhatNowMenu.value > availableDefsPhone.Count-1){
            selectedIndexInWhatNowMenu.value = 0;
            // At -width the rail shows the copy of the last slide placed before slide 0, then
            // eases to 0.
            sliderTransform.anchoredPosition = new Vector2(fixedSlideWidth * -1, 0);//Cheat hack, move the slider over next to the first image, so the player doesn't get a chance to see the slider rail
        }
        RefreshSignsForPhone();
        slideAudio.Play();

    } 
    public void PhotoHasBeenClicked(){
        // The level comes from the carousel's list, which was captured by the last PopulateSlides
        // call.
        LevelDefinition level = availableDefsPhone[selectedIndexInWhatNowMenu.value];
        Debug.Log("photo clicked " + selectedIndexInWhatNowMenu.value + " " + level.name);
        // Clearing the flag here makes the next UpdateBeingOn pass take its closing branch and
        // sync deltaIsOn.
        _whatNowMenuIsOn.value = false;
        violetAnimator.SetEnabled(false);
        mainAnimator.SetEnabled(false);
        mainPhoneAnimator.SetEnabled(false);
        _dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.Dialogue;
        _DialogueView.RefreshLevelFromButton(DefInt3Helper.GetInt3FromDef(level));
        acceptAudio.Play();
    }

    //Audio
    public SmoothAudioLoopPlayer SmoothAudioLoopPlayer;
    public AudioClip musicClip;
    public AudioSource acceptAudio;
    public AudioSource slideAudio;
    public AudioSource enterMenuAudio;

    //On Hover
    public void PointerEnterScreen(){
        Debug.Log("pointer enter screen ");
        // The flavor text animator follows the pointer, showing while it is over the screen and
        // hiding when it leaves.
        flavorAnimator.SetEnabled(true);
    }
    public void PointerExitScreen(){
        Debug.Log("pointer exit screen ");
        flavorAnimator.SetEnabled(false);
    }
}
