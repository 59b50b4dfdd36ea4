/*
 * Runs the conversation screen. It walks the current message's node graph, switches between plain
 * dialogue, answer choice, dice test and the what-now menu, and redraws the speaker window, stage
 * directions, voice clip and answer buttons from the message held in the dialogue save. Each
 * frame, Update reveals stashedText letter by letter, counts down the continue cooldown that gates
 * the continue button, and turns a left click into ContinueButton when no menu, panel or blocking
 * raycast layer is in the way. ContinueButton, PressedAnswerButton and RecieveNewNodeFromDiceTest
 * move the save to the next node, and RefreshUIFromCurrentMonoMessageStoredInSave then rebuilds
 * the view. A null next node finishes the conversation, grants experience, unlocks the level and
 * opens the what-now menu, while achievements and stats go to Steam user stats only when the Steam
 * manager is initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelraRen;
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;
using Medicine;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



/// <summary>
/// Runs with execution order -1, so its Awake, OnEnable and Update come before those of
/// default-order scripts, and it registers itself as the single DialogueUI instance.
/// </summary>
[Medicine.Register.Single]
[DefaultExecutionOrder(-1)]
public class DialogueUI : MonoBehaviour
{
    /// <summary>
    /// Registration is paired with the unregister call in OnDisable, so the instance is only
    /// registered while it is enabled.
    /// </summary>
    void OnEnable()
    {
        RuntimeHelpers.Singleton<DialogueUI>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<DialogueUI>.UnregisterInstance(this);
    }
    /// <summary>
    /// Update only counts the continue cooldown and only accepts clicks in Dialogue.
    /// RefreshUIFromCurrentMonoMessageStoredInSave returns at once in whatNowMenu.
    /// </summary>
    public enum DialogueModeEnum
    {
        Dialogue = 0,
        Answers = 1,
        Dice = 2,
        whatNowMenu = 3,
        choosePerk = 4,
    }

    /// <summary>
    /// Set by Init, the what-now menu path, node advancing, answer presses, dice results and the UI
    /// refresh. Every click, cooldown and refresh check reads it.
    /// </summary>
    public DialogueModeEnum currentDialogueMode;
    
    [Header("TEST")] 
    public Text dialogueWindowTextAnon;
    public Text girlInterlocutorText;
    public Text directionsTextGirl;
    public Text dialogueWindowTextGirl;
    public Text continueText;
    

    [Header("SCENE OBJECTS")] 
    public UIAnimator MainAnimatorGirl;
    public UIAnimator MainAnimatorAnon;
    public UIAnimator continueButtonAnimator;
    public UIAnimator startTalkingAnimator;
    public UIAnimator violetAnimator;
    public UIAnimator girlDirectionsAnimator;

    /// <summary>
    /// These two fields point at either the Anon or the Girl objects. The refresh swaps them when
    /// the speaker changes: interlocutor 0 picks Anon, and any other index picks Girl.
    /// </summary>
    [Header("SCENE OBJECTS - DYNAMIC")] 
    public Text dialogueWindowText;
    public UIAnimator MainAnimator;
    
    

    [Header("DEPENDENCIES")] 
    public VocabularyAccess vocabularyAccess;
    public Level.GatheredLevels gatheredLevels;
    [SerializeField] private DialogueSave dialogueSave; 
    [SerializeField] private LevelManager _levelManager;
    [SerializeField] private LevelSelectorViewModel _levelSelectorViewModel;
    [SerializeField] private DialogueView _dialogueView;
    
    
    [SerializeField] private VoiceActingManager _voiceActingManager;

    /// <summary>
    /// Resolved through the singleton lookup on every access, not stored in a field.
    /// </summary>
    [Inject.Single] private CollectibleCardsUI _collectibleCardsUI => RuntimeHelpers.Singleton<CollectibleCardsUI>.GetInstance();
    [SerializeField] private Animator directionsShakeAnimator;
    [SerializeField] private BigOSMenusManagerExtension _menusManagerExtension;
    [SerializeField] private DefInt3Helper _int3Helper;
    [SerializeField] private DiceUI _diceUI;
    [SerializeField] private WhatNowMenu _nowWhatMenu;
    [SerializeField] private UIAnimator congratulationsWindow;
    [Inject.Single] private DialogueDiagnosticsManager _dialogueDiagnosticsManager => RuntimeHelpers.Singleton<DialogueDiagnosticsManager>.GetInstance();
    [SerializeField] private SkillTreeManager _skillTreeManager;
    [SerializeField] private UIRaycast _uiRaycast;
    [SerializeField] private SkillDiscoveryPanel _skillDiscoveryPanel;

    [Header("CONFIG")] 
    public float pausePerLetter = 0.05f; // also controlls the pause before the next dialogue text is revieled

    /// <summary>
    /// Letters revealed per second of textFillTimer. At 55, after 0.5 s the first 27 letters are
    /// shown.
    /// </summary>
    public float textDisplaySpeed = 55f;

    [Header("DIALOGUE")] 
    [SerializeField] private float continueCooldown; // this a timer that goes down all the time, hence it counts down.
    [SerializeField] private float continueCooldownDelta; // this is the last continousCountdown. Using it lets me decect what point the counter passed.

    /// <summary>
    /// Copied from the current message on each full refresh. Index 0 is the Anon side, which has no
    /// stage directions.
    /// </summary>
    public int currentInterlocutor;
    public DTSGraph stageDirectionsGraph;
    public DTSGraph interlocutorsGraph;

    [Header("Voice")] 
    public AudioSource dialogueAudioSource;
    /// <summary>
    /// Set every frame by UpdateTextFillTimer. It is true once the revealed count reaches
    /// stashedText's length, or when no reveal is running.
    /// </summary>
    [SerializeField] private bool finishedTyping;
    /// <summary>
    /// The full line being typed out, including any leading blank lines added for stage directions.
    /// </summary>
    [SerializeField] private string stashedText;

    [Header("Answers")] 
    [SerializeField] private UIAnimator answerAnimator;
    /// <summary>
    /// Both arrays are indexed by answer position, so each needs at least as many entries as the
    /// message has answers.
    /// </summary>
    [SerializeField] private GameObject[] answerGameObjects; // they are not proper lists for now
    [SerializeField] private Text[] answerTexts; // they are not proper lists for now

    [Header("Statements")] 
    [SerializeField] private UIAnimator statementAnimator;
    [SerializeField] private Text affectionStatement;
    [SerializeField] private AbilityHub _abilityHub;
    /// <summary>
    /// Only counted down inside UpdateCooldown, and so only while in Dialogue mode.
    /// </summary>
    [SerializeField] private float statementTimer;

    [Header("SAVE")] 
    public PersStringStringList dialogueProgress = new PersStringStringList("DialogueProgress");
    public PersFloat dialogueVolume = new PersFloat("DialogueVolume");
    public PersBool _whatNowMenuIsOn = new PersBool("WhatNowMenuIsOn");
    public PersBool levelMenuAllowed = new PersBool("LevelMenuAllowed");
    public PersInt exp = new PersInt("Experience");
    /// <summary>
    /// Holds every affection statement identifier shown so far. On a first showing, the identifier
    /// is also added to the second list.
    /// </summary>
    public PersIntList affectionStatementPers = new PersIntList("AffectionStatementPers");
    public PersIntList affectionStatementPersNewAndNotwrothy = new PersIntList("AffectionStatementPersNewAndNotwrothy");
    
    [Header("Debug")]
    [SerializeField] private DebugSetup _debugSetup;

    /// <summary>
    /// Only used when no new levels are available. The first visit raises it to 1 and offers to
    /// talk again, and the next visit resets it to 0 and marks the level Finished.
    /// </summary>
    public int wentToWhatNowMenuTimes;

    /// <summary>
    /// The last speaker the windows were set up for. It starts at -1 so that the first refresh
    /// differs from any non-negative interlocutor index and sets the windows up.
    /// </summary>
    public int deltaInterlocutor = -1;

    [HeaderAttribute("Timer")] 
    [SerializeField] private float textFillTimer = -1;

    void Start()
    { 
        
        
    }
    
    /// <summary>
    /// If the level menu was allowed and new levels are available, the flag is used up and the
    /// what-now menu is forced on. Otherwise the saved message is reloaded.
    /// </summary>
    public void Init()
    {
        var newPossibleLevels = _levelManager.GetListOfAvailableLevels();
        
        if (levelMenuAllowed.value && newPossibleLevels.Count > 0)
        {
            Debug.Log("Since the lst time the game was started, new levels appeared: "+ newPossibleLevels.Count);
            levelMenuAllowed.value = false;
            _whatNowMenuIsOn.value = true;
            currentDialogueMode = DialogueModeEnum.whatNowMenu;
        }
        
        if (_whatNowMenuIsOn.value)
        {
            GoToWhatNowMenuOrOfferTalkingAgain();
        }
        else
        {
            dialogueSave.RefreshMonoMessage();
        }
    }
    
    /// <summary>
    /// The text reveal runs before the cooldown, and the click check comes last, so a click in this
    /// frame sees the cooldown after this frame's decrement.
    /// </summary>
    void Update()
    {
        UpdateTextFillTimer();

        UpdateCooldown();
        UpdateContinueKey();
        DebugUpdate();
        
    }

    /// <summary>
    /// Keypad Enter clears the current message, so the advance below goes straight to the what-now
    /// menu.
    /// </summary>
    private void DebugUpdate()
    {
        
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            dialogueSave.currentMonoMessage = null;
            GotoNextMessageOrFinishTheConversation();
        }
    }

    

    #region Continue Button

    /// <summary>
    /// Compares this frame's cooldown with last frame's to catch edges, so the button is toggled
    /// only when the value crosses zero and not every frame.
    /// </summary>
    public void UpdateCooldown()
    {
        if (currentDialogueMode == DialogueModeEnum.Answers)
        {
            continueButtonAnimator.SetEnabled(false);
        }

        if (currentDialogueMode != DialogueModeEnum.Dialogue)
        {
            return;
        }

        continueCooldown -= Time.deltaTime;

        // The cooldown was raised from zero or below since the last frame, for example by a
        // refresh setting it to 3, so the button hides.
        if (continueCooldown > 0 && continueCooldownDelta <= 0)
        {
            continueButtonAnimator.SetEnabled(false);
        }

        // Crossing from positive to non-positive, for example from 0.02 to -0.01 after a 0.03 s
        // frame, shows the button once.
        if (continueCooldown <= 0 && continueCooldownDelta > 0 && currentDialogueMode == DialogueModeEnum.Dialogue)
        {
            continueButtonAnimator.SetEnabled(true);
        }


        if (statementTimer > 0)
        {
            statementTimer -= Time.deltaTime;
        }
        
        // Kept for the next frame's edge checks. Note that the cooldown keeps falling below zero
        // while the dialogue is idle.
        continueCooldownDelta = continueCooldown;
    }
    

    /// <summary>
    /// Returns early until a dialogue window has been chosen by the refresh.
    /// </summary>
    public void UpdateTextFillTimer()
    {
        if (dialogueWindowText == null) return;
        
        
        // The default text colour, which is replaced by black while the girl window is active.
        Color dialogueWindowColor = new Color(1,160f/255f,235f/255f);
        
        if (MainAnimatorGirl.active)
        {
            dialogueWindowColor = Color.black;
        }

        if(textFillTimer > 0)
        {
           
            textFillTimer += Time.deltaTime;
            // The count is not capped here, so it can exceed the text length. The comparison below
            // treats that as finished typing.
            int revealedLetters = (int) (textFillTimer*textDisplaySpeed);
            StringUtils.FillText(revealedLetters, ref dialogueWindowText, dialogueWindowColor,
                stashedText);

            if(revealedLetters < stashedText.Length)
            {
                finishedTyping = false;
            }
            else
            {
                finishedTyping = true;
            }
        }
        else
        {
            // With no reveal running, the window is drawn with zero letters revealed.
            StringUtils.FillText(0, ref dialogueWindowText, dialogueWindowColor,
                    stashedText);
            finishedTyping = true;
        }
        
        
    }

    public void UpdateContinueKey()
    {
        // Clicks are ignored while the current raycast layers include 6.
        if (_uiRaycast.currentRaycastLayer != null && _uiRaycast.currentRaycastLayer.Contains(6))
        {
            return;
        }

        if (_skillTreeManager.isCurrentlyDisplayedAndFocused())
        {
            return;
        }

        // GetMouseButton is true for every frame the button is held, so holding it calls
        // ContinueButton repeatedly. The cooldown set by each refresh is what spaces these
        // advances apart. The 0.5 s wait after menus close keeps the click that closed a menu from
        // also advancing.
        if(currentDialogueMode == DialogueModeEnum.Dialogue &&
           Input.GetMouseButton(0) &&
           !Input.GetKey(KeyCode.Escape) && 
           !_levelSelectorViewModel.IsLevelPanelUp() && 
           _menusManagerExtension.GetMenuState() == BigOSMenusManager.MenusState.WantsToBeOff && // cause this constraint before, the click was captured in the menu 
           !Input.GetMouseButton(1) && 
           !Input.GetMouseButton(2) &&
           _menusManagerExtension.timeSinceMenusGotDisabled > 0.5f)
        {
            ContinueButton();
        }
      
    }

    public void ContinueButton()
    {

        // The card and diagnostics overlays, and a running cooldown, all block advancing.
        if (_collectibleCardsUI.mainAnimator.active)
        {
            return;
        }
        
        if (_dialogueDiagnosticsManager.mainAnimator.active)
        {
           return;
            
        } 
        
        if (continueCooldown > 0)
        {
            return;
        }
        
        // At the start of a conversation, the first press only raises messageLevel and clears the
        // flag. The refresh below then sees the flag cleared and draws the loaded message.
        if(dialogueSave.firstMessageLoaded)
        {
            dialogueSave.firstMessageLoaded = false;
            dialogueSave.currentlevelPers.messageLevel++; //oof just for loading to message
        }
        else
        {
            GotoNextMessageOrFinishTheConversation();
        }
        
        // In Answers mode, the refresh is called with softRefresh true, which sends it to its
        // advancing branch instead of redrawing the message.
        bool isAnswer = currentDialogueMode == DialogueModeEnum.Answers;
        RefreshUIFromCurrentMonoMessageStoredInSave(isAnswer);
        
    }
    
    public void DisableCongratulations()
    {
        
        congratulationsWindow.SetEnabled(false);
        violetAnimator.SetEnabled(false);
    
    }

    
    /// <summary>
    /// Shows the what-now menu. The branch taken depends on whether the level manager lists any
    /// available levels.
    /// </summary>
    public void GoToWhatNowMenuOrOfferTalkingAgain()
    {
        Debug.Log("Go To What now Menu");
        var newPossibleLevels = _levelManager.GetListOfAvailableLevels();
        
        violetAnimator.SetEnabled(true);
            _nowWhatMenu.ShowMenu(true);
            // With nothing new, visits alternate: the first offers to talk again after a delay,
            // and the second marks the level Finished and reloads.
            if (newPossibleLevels.Count == 0)
            {
                if (wentToWhatNowMenuTimes > 0)
                {
                    wentToWhatNowMenuTimes = 0;
                    
                    dialogueSave.currentlySelectedLevel.value = "Finished";
                    dialogueSave.RefreshMonoMessage();
                }
                else
                {
                    wentToWhatNowMenuTimes++;
                    _levelSelectorViewModel.showPaneltimer = 0.4f;
                    continueButtonAnimator.SetEnabled(false);
                    StartCoroutine(DelayedContinueButtonShow());
                    dialogueSave.currentZoom = 4;
                }

                // The congratulations window appears only while levelMenuAllowed is false. Setting
                // the flag here is what lets Init later route to the menu when new levels appear.
                if (!levelMenuAllowed.value)
                {
                    Debug.Log("Congratulations window popped up");
                    levelMenuAllowed.value = true;
                    congratulationsWindow.SetEnabled(true);
                    
                }
            }
            else
            {
                // New levels exist, so the menu flag is saved and the continue button is shown
                // right away.
                _whatNowMenuIsOn.value = true;
                continueButtonAnimator.SetEnabled(true);
            }
        
        currentDialogueMode = DialogueModeEnum.whatNowMenu;


    }

    /// <summary>
    /// Relabels the continue button as a talk-again offer 1.3 s after it was hidden.
    /// </summary>
    private IEnumerator DelayedContinueButtonShow()
    {
        yield return new WaitForSeconds(1.3f);
        continueButtonAnimator.SetEnabled(true);
        continueText.text = vocabularyAccess.GetString<LocEnum_Glossary>(LocEnum_Glossary.TalkAgain);
    }

    private void GotoNextMessageOrFinishTheConversation()
    {
        
        // No current message means there is nothing to advance, so the menu opens instead.
        if(dialogueSave.currentMonoMessage == null)
        {
           GoToWhatNowMenuOrOfferTalkingAgain();
           return;
        }
        
        
       
       DialogueNode nextDialogue = dialogueSave.currentMonoMessage.GetNextDialogueNode();
       
       // A culture branch is resolved to its chosen node before the type checks below.
       if (nextDialogue is IfCulture)
       {
           nextDialogue = (nextDialogue as IfCulture).GetIfCultureNode();
       }

        
        // The girl achievement is checked on every advance, using the x of the Int3 derived from
        // the current level definition.
        Int3 int3FromDef = DefInt3Helper.GetInt3FromDef(dialogueSave.currentDef);
       
        //hardcode the achievements
        TriggerGirlAchievementMaybe(int3FromDef);

        // End of the conversation. The level is marked Finished, experience is granted, the level
        // is unlocked, and messageLevel is set to -1 so that the next increment brings it to 0.
        if (nextDialogue == null)
        {
            Debug.Log("Conversation "+dialogueSave.currentGraph.name +" finished");
            dialogueSave.currentlevelPers.monoMessageID = "Finished";
            MainAnimator.SetEnabled(false);
            dialogueSave.currentMonoMessage = null;
            exp.value += dialogueSave.currentDef.expOnFinishFirstTime;
            _levelManager.UnlockLevel(dialogueSave.currentDef);
            dialogueSave.currentlevelPers.messageLevel = -1; //cause 1 will be added again to get a nextDialogue
            
            GoToWhatNowMenuOrOfferTalkingAgain();
            
            return;
        }
        else
        {
            _nowWhatMenu.ShowMenu(false);
        }
        
       
       
        // Answer and dice nodes only change the mode, and the current message stays in the save.
        // The refresh then lists the answers from it.
        if(nextDialogue is Answer)
        {
            currentDialogueMode = DialogueModeEnum.Answers;
            return;
        }
        
        if(nextDialogue is DiceTest)
        {
            Debug.Log("DiceTest");
            currentDialogueMode = DialogueModeEnum.Dice;
            return;
        }
        
        if(nextDialogue is MonoMessage)
        {
            
            currentDialogueMode = DialogueModeEnum.Dialogue;
            
            violetAnimator.SetEnabled(false);
            
            // messageLevel and monoMessageID are written before RefreshMonoMessage is called, so
            // that call runs with the new position.
            dialogueSave.currentlevelPers.messageLevel++;
            dialogueSave.currentlevelPers.monoMessageID = IDHelper.ToSignature((nextDialogue as MonoMessage).id);
            


            dialogueSave.RefreshMonoMessage();
            
        }
    }

    /// <summary>
    /// Ignored outside Answers mode. The number indexes the current message's answer list, so it
    /// must be below that list's count.
    /// </summary>
    public void PressedAnswerButton(int number)
    {
        if (currentDialogueMode != DialogueModeEnum.Answers)
        {
            return;
        }
        
        answerAnimator.SetEnabled(false);



        DialogueNode chosenDialogue = dialogueSave.currentMonoMessage.GetAllAnswers()[number].GetNextDialogueNode();
        
        if (chosenDialogue is IfCulture)
        {
           chosenDialogue = chosenDialogue.GetNextDialogueNode();
        }
        
        // A dice answer hands the test to the dice UI and hides both portraits. The result comes
        // back through RecieveNewNodeFromDiceTest.
        if(chosenDialogue is DiceTest)
        {
            _diceUI.StartDiceTest(chosenDialogue as DiceTest);
            currentDialogueMode = DialogueModeEnum.Dice;
            
          //to hide the interlocutors after the dialogue was chosen. it helps with visibility of the dice.
          MainAnimatorGirl.SetEnabled(false);
          MainAnimatorAnon.SetEnabled(false);
            return;
        }
        
        if(chosenDialogue is MonoMessage)
        {
            currentDialogueMode = DialogueModeEnum.Dialogue;
            
            violetAnimator.SetEnabled(false);
            continueButtonAnimator.SetEnabled(true);
            
            
            
            // Here the chosen message is also assigned to the save directly before
            // RefreshMonoMessage is called.
            dialogueSave.currentlevelPers.messageLevel++;
            dialogueSave.currentlevelPers.monoMessageID = IDHelper.ToSignature((chosenDialogue as MonoMessage).id);
            dialogueSave.currentMonoMessage = (chosenDialogue as MonoMessage); 
           
           
            dialogueSave.RefreshMonoMessage(); 
            
            RefreshUIFromCurrentMonoMessageStoredInSave(false);

            continueText.text = vocabularyAccess.GetString<LocEnum_Glossary>(LocEnum_Glossary.Continue);
            
            // This replaces the length-based cooldown that the refresh just set, so the answered
            // line can be skipped after 0.5 s.
            continueCooldown = 0.5f;
            
            return;
        }

        
        Debug.LogError("This should not happen");
    }

    /// <summary>
    /// Called with the dice outcome. A culture node is unwrapped once with GetNextDialogueNode, and
    /// the result is then used as a MonoMessage.
    /// </summary>
    public void RecieveNewNodeFromDiceTest(DialogueNode incomingNode)
    {
        if (incomingNode is IfCulture)
        
            incomingNode = (incomingNode as IfCulture).GetNextDialogueNode();
            
        Debug.Log("Dialogue system revieved the Dice Test Result");
        currentDialogueMode = DialogueModeEnum.Dialogue;
        
        violetAnimator.SetEnabled(false);
        // When the refresh below reaches its message branch, it overwrites this 0.5 with length
        // times pausePerLetter.
        continueCooldown = 0.5f;
        dialogueSave.currentlevelPers.messageLevel++;
        dialogueSave.currentlevelPers.monoMessageID = IDHelper.ToSignature((incomingNode as MonoMessage).id);
        dialogueSave.currentMonoMessage = (incomingNode as MonoMessage);
        RefreshUIFromCurrentMonoMessageStoredInSave(false);
    }
    
    public void SetAllAnswerObjectsActive(bool active)
    {
        foreach (var item in answerGameObjects)
        {
            item.SetActive(active);
        }
    }

    //This is the most important when it comes down to switching nodes
    public void RefreshUIFromCurrentMonoMessageStoredInSave(bool softRefresh)
    {
        // Rebuilds the whole dialogue view from the save's current message. It does nothing in
        // what-now mode.
        if (currentDialogueMode == DialogueModeEnum.whatNowMenu)
        {
            return;
        }
        
        Debug.Log("RefreshUIFromCurrentMonoMessageStoredInSave()");
        

        violetAnimator.SetEnabled(false);
        
        
        
        // A freshly loaded conversation shows only the start label, with the text cleared and the
        // speaker window hidden.
        if(dialogueSave.firstMessageLoaded) // the start of a conversation.
        {
            continueText.text = vocabularyAccess.GetString<LocEnum_Glossary>(LocEnum_Glossary.StartConversation);
            continueButtonAnimator.SetEnabled(true);
            
            Debug.Log("Conversation Start");
            dialogueWindowText.text = "";
            MainAnimator.SetEnabled(false);
            currentDialogueMode = DialogueModeEnum.Dialogue;
            return;
        }
        else
        {
            continueText.text = vocabularyAccess.GetString<LocEnum_Glossary>(LocEnum_Glossary.Continue);
            startTalkingAnimator.SetEnabled(false);
            // With softRefresh true, or with no current message, the else branch advances through
            // GotoNextMessageOrFinishTheConversation instead of redrawing.
            if (dialogueSave.currentMonoMessage && !softRefresh)
            {

                // The mode is chosen by looking ahead: if the node after this message is an
                // Answer, the answer panel is shown below.
                DialogueNode nextDialogueNode = dialogueSave.currentMonoMessage.GetNextDialogueNode();
                if (nextDialogueNode is Answer)
                {
                    currentDialogueMode = DialogueModeEnum.Answers;
                }
                else
                {
                    currentDialogueMode = DialogueModeEnum.Dialogue;
                }
                
                
                currentInterlocutor = dialogueSave.currentMonoMessage.interlocutor;

                // Windows and the speaker name change only when the speaker differs from the last
                // refresh. The name lookup uses First, which throws if no InterlocutorData has
                // this index.
                if (currentInterlocutor != deltaInterlocutor)
                {
                    if (currentInterlocutor == 0)
                    {
                        dialogueWindowText = dialogueWindowTextAnon;
                        MainAnimator = MainAnimatorAnon;
                        MainAnimatorGirl.SetEnabled(false);
                    }
                    else
                    {
                        dialogueWindowText = dialogueWindowTextGirl;
                        MainAnimator = MainAnimatorGirl;
                        MainAnimatorAnon.SetEnabled(false);
                        girlInterlocutorText.text = vocabularyAccess.GetDialogueString(interlocutorsGraph.GetAllNodesOfType<InterlocutorData>()
                            .First(p => p.index == currentInterlocutor).id, true);
                    }
                }
                
                // set sound
                if (_voiceActingManager == null)
                {
                    // The manager is looked up in the scene on first use when it was not assigned.
                    _voiceActingManager = GameObject.FindObjectOfType<VoiceActingManager>();
                }


                AudioClip performanceClip = _voiceActingManager.GetVoiceActorPerformance(dialogueSave.currentMonoMessage.id);

                // A missing clip only logs a warning, and the text is still shown.
                if (performanceClip)
                {
                  PlayVOAudioClip(performanceClip);    
                }
                else
                {
                    Debug.LogWarning(IDHelper.ToSignature(dialogueSave.currentMonoMessage.id) +" was not present in Audio Clips");
                }
                
                
                // Starts the letter-by-letter reveal from a small positive time.
                textFillTimer = 0.01f;

                // set main dialogue line
                
                string desiredText = vocabularyAccess.GetDialogueString(dialogueSave.currentMonoMessage.id).Trim(new char[] { '\r','\n'}) ;
                
                // set directions
                UpdateJustDirectionsOnFemaleInterlocutor();
                //if stage directions are longer than 0, add 3 new lines in front for space removing previous text that was visible.
                if (GetStageDirections(dialogueSave.currentMonoMessage.directions).Trim(new char[]{'\r','\n',' '}).Length > 0)
                {
                    // The three added newlines count toward the cooldown below. For example, a
                    // 40-character line with directions becomes 43 characters, giving 43 × 0.05 =
                    // 2.15 s.
                    desiredText = "\n\n\n" + desiredText;
                    directionsShakeAnimator.SetTrigger("Trigger");
                }

                stashedText = desiredText;
                MainAnimator.SetEnabled(true);
                
                _dialogueView.ShowCharacterFromSaveData(false);
                
                // Longer lines lock the continue button for longer, with the lock proportional to
                // the stashed text's length.
                continueCooldown = desiredText.Length*pausePerLetter;

                // The debug setting caps the wait at 0.5 s.
                if (_debugSetup.noWaitDialoguesInBuild)
                {
                    continueCooldown = 0.5f;
                }

                // Remembers the speaker so that the next refresh can skip swapping windows.
                deltaInterlocutor = currentInterlocutor;
                
                
            }
            else
            {
                Debug.LogError("should this even happen?");
                GotoNextMessageOrFinishTheConversation();
            }
        }

        // update answer
        if (currentDialogueMode == DialogueModeEnum.Answers)
        {
            // Every answer object is hidden first, and then only the first allAnswers.Count are
            // enabled, so buttons left over from an earlier, longer list stay hidden.
            List<Answer> allAnswers = dialogueSave.currentMonoMessage.GetAllAnswers();
            
            string answersLog = "Answers: \n\n";
            
            SetAllAnswerObjectsActive(false);
            answerAnimator.SetEnabled(true);
            
            for (int i = 0; i < allAnswers.Count; i++)
            {
                Answer item = allAnswers[i];
                answersLog += item.content + "\n";
                answerGameObjects[i].SetActive(true);
               
                
                string answerString = vocabularyAccess.GetDialogueString(allAnswers[i].id);

              
                // Text is written only for answers that lead to a node, so an answer without one
                // keeps whatever text its slot had before.
                if(item.GetNextDialogueNode() != null)
                {
                    if(item.GetNextDialogueNode() is DiceTest)
                    {
                        DiceTest diceTest = (item.GetNextDialogueNode() as DiceTest);
                        // Dice answers show the tested ability and its difficulty in bold brackets
                        // after the answer text.
                        answerString += "<b> ["+ _abilityHub.GetStringOfAbility(diceTest.paramType) + " " + _abilityHub.GetDifficulty(diceTest)+"]</b>";
                    }

                    answerTexts[i].text = answerString;
                }
                 
            }

            Debug.Log(answersLog);
            // While choosing, the continue button and the Anon window are hidden.
            continueButtonAnimator.SetEnabled(false);
            MainAnimatorAnon.SetEnabled(false);
            return;
        }

        // Any mode other than Answers closes the answer panel.
        answerAnimator.SetEnabled(false);
    }

    public void UpdateJustDirectionsOnFemaleInterlocutor()
    {
        // The direction achievement is checked before the speaker test, so it fires for Anon
        // messages too. Only the female speaker's directions are displayed.
        string desiredDirections = GetStageDirections(dialogueSave.currentMonoMessage.directions);
        
        TriggerDirectionAchievementMaybe(dialogueSave.currentMonoMessage.directions);
                
        if (dialogueSave.currentMonoMessage.interlocutor == 0)
        {
            desiredDirections = "";
        }

        Debug.Log("directions = "+desiredDirections);
        // A single-character string counts as empty. Trailing dots and carriage returns are
        // trimmed for display.
        if (desiredDirections.Length > 1)
        {
            girlDirectionsAnimator.SetEnabled(true);
            directionsTextGirl.text = desiredDirections.Trim(new []{'.','\r'});
        }
        else
        {
            girlDirectionsAnimator.SetEnabled(false);
        }
    }

    private IEnumerator StatementShowAnim(AffectionNode affectionNode)
    {
        string statement = _abilityHub.GetAffectionStatement(affectionNode, false);
        
        Debug.Log("Affection Statement: "+statement);
        statementAnimator.SetEnabled(true);
        
        // On the first showing of an identifier, the card preview plays, the identifier is
        // recorded in both lists, and the "cards" stat goes up by one.
        if(!affectionStatementPers.value.Contains(affectionNode.GetIdentifier()))
        {
            _collectibleCardsUI.CardPreviewAnimationMaybe(affectionNode);
            affectionStatementPers.value.Add(affectionNode.GetIdentifier());
            
            
            
            affectionStatementPersNewAndNotwrothy.value.Add(affectionNode.GetIdentifier());

            IncrementStat("cards");
        }
        

        affectionStatement.text = statement;

        // Statements stay up for length × pausePerLetter × 3.2; for example, 50 characters at 0.05
        // give 8 s.
        yield return new WaitForSeconds(statement.Length*pausePerLetter*3.2f);
        
        
        statementAnimator.SetEnabled(false);

    }

    /// <summary>
    /// Experience grows by the node's score, or by 20 when the score is 0.
    /// </summary>
    public void ShowStatement(AffectionNode affectionNode)
    {
        StartCoroutine(StatementShowAnim(affectionNode));
        exp.value += affectionNode.score == 0 ? 20 : affectionNode.score;
    }

    
   

    


    #endregion

    
    #region Vocabulary Implementation

   

    /// <summary>
    /// The number is 1-based: 0 or less means no directions, and 3 reads label index 2. The Anon
    /// side always gets an empty string.
    /// </summary>
    public string GetStageDirections(int number)
    {
        if(currentInterlocutor == 0) //only for the female interlocutor the stage directions matter
        {
            return "";
        }
        
        number--;
        if (number < 0)
        {
            return "";
        }

        return vocabularyAccess.GetDialogueString((stageDirectionsGraph.GetLabels()[number]).id, true);
    }

    /// <summary>
    /// Assigning the clip and calling Play stops whatever this source was playing and starts the
    /// new clip.
    /// </summary>
    public void PlayVOAudioClip(AudioClip clip)
    {
        dialogueAudioSource.clip = clip;
        
        dialogueAudioSource.Play(); 
    }

    /// <summary>
    /// x values 0 to 3 each map to one achievement ID, and any other value triggers none. It is
    /// called on every advance, so the same ID may be sent many times.
    /// </summary>
    public void TriggerGirlAchievementMaybe(Int3 address)
    {
        Debug.Log("Trigger girl achievement maybe");
        if (address.x == 0)
        {
            TriggerAchievement("ACHIEVEMENT_1");
        }
        if (address.x == 1)
        {
            TriggerAchievement("ACHIEVEMENT_2");
        }
        if (address.x == 2)
        {
            TriggerAchievement("ACHIEVEMENT_3");
        }
        if (address.x == 3)
        {
            TriggerAchievement("ACHIEVEMENT_4");
        }
    }

    
    
    
    /// <summary>
    /// Each listed directions number maps to one achievement ID, and unlisted numbers trigger
    /// nothing. It runs on every directions update, so the same ID can be sent again.
    /// </summary>
    public void TriggerDirectionAchievementMaybe(int directionsNr)
    {
        Debug.Log("Trigger dir achievement maybe");

        if (directionsNr == 1)
        {
            TriggerAchievement("ACHIEVEMENT_5");
        }
        
        if (directionsNr == 11)
        {
            TriggerAchievement("ACHIEVEMENT_6");
        }
        if (directionsNr == 13)
        {
            TriggerAchievement("ACHIEVEMENT_7");
        }
        if (directionsNr == 19)
        {
            TriggerAchievement("ACHIEVEMENT_8");
        }
        if (directionsNr == 6)
        {
            TriggerAchievement("ACHIEVEMENT_9");
        }
        if (directionsNr == 46)
        {
            TriggerAchievement("ACHIEVEMENT_10");
        }
        if (directionsNr == 65)
        {
            TriggerAchievement("ACHIEVEMENT_13");
        }
        if (directionsNr == 71)
        {
            TriggerAchievement("ACHIEVEMENT_14");
        }
        if (directionsNr == 70)
        {
            TriggerAchievement("ACHIEVEMENT_15");
        }
        if (directionsNr == 48)
        {
            TriggerAchievement("ACHIEVEMENT_16");
        }
        if (directionsNr == 94)
        {
            TriggerAchievement("ACHIEVEMENT_17");
        }
        if (directionsNr == 95)
        {
            TriggerAchievement("ACHIEVEMENT_18");
        }
        if (directionsNr == 66)
        {
            TriggerAchievement("ACHIEVEMENT_19");
        }
        
        if (directionsNr == 100)
        {
            TriggerAchievement("ACHIEVEMENT_20");
        }
        
        if (directionsNr == 97)
        {
            TriggerAchievement("ACHIEVEMENT_21");
        }
        if (directionsNr == 101)
        {
            TriggerAchievement("ACHIEVEMENT_22");
        }
        
    }
    
    
    /// <summary>
    /// SetAchievement changes the local stats, and StoreStats sends them. Without an initialized
    /// Steam manager, the call is only logged.
    /// </summary>
    public static void TriggerAchievement(string achievementId)
    {
        if (SteamManager.Initialized) {    
        
            Debug.Log("SetAchievement: " +achievementId);
          
          SteamUserStats.SetAchievement(achievementId);
          SteamUserStats.StoreStats();
        }
        else
        {
            Debug.Log("Steam not initalized, so setting achievement not possible: " +achievementId);
        }
    }

    
    [ContextMenu("testIncrement")]
    public void IncrementTest()
    {
        IncrementStat("cards");
    }

    /// <summary>
    /// Read, add one, write back, and read again for the log, so a stored 4 becomes 5. The change
    /// is then sent with StoreStats.
    /// </summary>
    public static void IncrementStat(string statName)
    {

        if (SteamManager.Initialized) {    
        
            Debug.Log("increment Stat: " + statName);
            
            SteamUserStats.GetStat(statName, out int   originalValue);
            SteamUserStats.SetStat(statName, originalValue+1);
            SteamUserStats.GetStat(statName, out   originalValue);
            Debug.Log("SetStat: " +statName+" to " + originalValue);
        
            SteamUserStats.StoreStats();
        }
        else
        {
            Debug.Log("Steam not initalized, so setting achievement not possible: " + statName);
        }
    }


    /// <summary>
    /// Skipped in level mode. Otherwise the message, the speaker name, the dice UI, the cards and
    /// the skill panel are redrawn in the current language. The name lookup throws if no
    /// interlocutor matches currentInterlocutor.
    /// </summary>
    public void PerformLanguageRefresh()
    {
        if (
            _menusManagerExtension.GetUIstate() == BigOSMenusManager.UIState.LevelMode)
        {
            return;
        }
        
        Debug.Log("LanguageRefresh");
        RefreshUIFromCurrentMonoMessageStoredInSave(false);
        girlInterlocutorText.text = vocabularyAccess.GetDialogueString(interlocutorsGraph.GetAllNodesOfType<InterlocutorData>()
            .First(p => p.index == currentInterlocutor).id, true);
        _diceUI.LanguageRefresh();
        
        _collectibleCardsUI.AfterLanguageUpdate();
        _skillDiscoveryPanel.LangRefresh();
    }
    #endregion
}
