/*
 * Runs a twenty-sided dice check during dialogue. StartDiceTest sets activated, and the next
 * UpdateVisibility fades the panel in; RollButton then picks a face and starts
 * WaitForAnimToConclude. That coroutine compares the face value with the ability difficulty, may
 * add the bonus of learned perks on a miss, and stores the success or failure node in
 * sequenceConcludedWithThisNode. ConcludeAnimation hands that node to the dialogue UI and clears
 * activated, which fades the panel out. Update calls it once finishTimer passes 1.9 seconds, and
 * the continue button can call it earlier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;


using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;

public class DiceUI : MonoBehaviour
{
    [HeaderAttribute("POTATOES")]
    public CanvasGroup group;
    public Material diceMaterial;
    public float visibilityTimer;

    public bool activated;
    public Animation diceAnimation;
    /// <summary>
    /// timer and finishTimer stay at 0 while idle. Setting one to 0.01 makes Update count it up
    /// each frame, so a positive value means roughly the seconds since that start.
    /// </summary>
    public float timer;
    public float finishTimer;
    public float disappearTimer;

    /// <summary>
    /// Index of the rolled face, from 0 to 19; the value rolled is this index plus one.
    /// </summary>
    public int rolledNumberStash;

    /// <summary>
    /// Set when a roll is made, so further roll presses are ignored until a new test clears it.
    /// </summary>
    public bool aleaIactaEst;
    public DiceTest currentDiceTest;

    public bool successInTheEnd;

    public DialogueNode sequenceConcludedWithThisNode;

    public WowEffectScript wowEffectScript;
    public WowEffectScript wowEffectScriptSmall;

    public AnimationCurve shineAnimationCurve;
    public AnimationCurve MatcapOffsetAnimationCurve;

    public CameraShaker cameraShaker;

    public GameObject invisibleButtonCover;

    [Header("Particle Effects")]
    public ParticleSystem disappearParticleSystem;
    public ParticleSystem winParticleSystem;
    public ParticleSystem defeatParticleSystem;

    [SerializeField] private bool activatedDelta;

    [Header("Text")]
    public Text difficultyText;
    public Text statHeader;
    public DiceTest diceTest;

    [HeaderAttribute("Persistence")]
    public BigOS.SaveSystem.PersBool perksAreActive
        = new BigOS.SaveSystem.PersBool("PerksAreActive");

    [HeaderAttribute("DEPENDENCIES")]
    public VocabularyAccess _vocabularyAccess;
    public AbilityHub AbilityHub;
    public DialogueUI _dialogueUI;
    public DialogueView _dialogueView;

    public SkillTreeManager _skillTreeManager;
    [HeaderAttribute("AUDIO")]
    [SerializeField] private AudioSource diceEmergeSound;
    [SerializeField] private AudioSource diceRollSound;
    [SerializeField] private AudioSource diceRolledSound;
    [SerializeField] private AudioSource diceWinSound;
    [SerializeField] private AudioSource diceLoseSound;
    [SerializeField] private AudioSource disappearSound;





    [HeaderAttribute("UI ANIMATORS")]
    [SerializeField] private BigOS.UIAnimator successAnimation;
    [SerializeField] private BigOS.UIAnimator failureAnimation;
    [SerializeField] private BigOS.UIAnimator welcomeAnimation;

    [SerializeField] private BigOS.UIAnimator perksEnablerDisablerAnimator;
    [SerializeField] private BigOS.UIAnimator rollDiceButtonAnimator;

    [HeaderAttribute("DICE OBJECTS")]
    [SerializeField] private GameObject[] diceObjects;

    void Start()
    {
        group.gameObject.SetActive(false);
        _perkReminderPrefab.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateVisibility();

        if (timer > 0f) { timer += Time.deltaTime; }
        if (finishTimer > 0f) { finishTimer += Time.deltaTime; }

        UpdateDiagnostics();
        UpdatePerksActive();

        // Concludes on its own 1.9 seconds after the result. Because ConcludeAnimation clears
        // activated, this does not repeat.
        if (finishTimer > 1.9 && activated) { Debug.Log("finish dice roll"); ConcludeAnimation(); }
    }

    public void UpdatePerksActive() {

        // The holder animator changes only on the frame the persisted toggle changes;
        // deltaPerksActive holds last frame's value.
        if (deltaPerksActive == false && perksAreActive.value == true) {
        Debug.Log("perks enabled");
            _perksHolderAnimator.SetEnabled(perksAreActive.value);
        }
        else if (deltaPerksActive == true && perksAreActive.value == false)
        { 
        Debug.Log("perks disabled");
            _perksHolderAnimator.SetEnabled(perksAreActive.value);
        }
        
        deltaPerksActive = perksAreActive.value;

    }

    public void StartDiceTest(DiceTest diceTest)
    {
        this.diceTest = diceTest;

        Debug.Log("Start Dice Test: "
            + AbilityHub.GetStringOfAbilityEnglish(diceTest.paramType).ToUpper()
            + " with difficulty " + AbilityHub.GetDifficulty(diceTest)
            );

        
        invisibleButtonCover.SetActive(true);

        diceAnimation.Play("Start");
        diceMaterial.SetFloat("_Opacity", 0f);

        welcomeAnimation.SetEnabled(true);
        failureAnimation.SetEnabled(false);
        successAnimation.SetEnabled(false);

        currentDiceTest = diceTest;
        activated = true;
        timer = 0.01f;
        finishTimer = 0f;
        sequenceConcludedWithThisNode = null;
        diceEmergeSound.Play();
        aleaIactaEst = false;
        LanguageRefresh();
        foreach (GameObject d in diceObjects) { d.SetActive(false); }
        // Index 19 is the face for 20 and is shown as the idle die, so diceObjects needs at least
        // 20 entries.
        diceObjects[19].SetActive(true);


        // Reminders are created on the first test only. Later tests reuse them and only choose
        // which ones to show.
        if (_perkReminders.Count == 0) {
            SpawnPerkRemindersAndHideThemForLaterUse();
        }
                    DisplayOnlyThosePerkRemindersThatAreRelevantToTheCurrentTest();

              _perksPromptAnimator.SetEnabled(false);
    }

    [HeaderAttribute("perk reminders")]
    [SerializeField] private GameObject parentOfPerkReminders;
    [SerializeField] private List<PerkReminder> _perkReminders;
    [SerializeField] private GameObject _perkReminderPrefab;

    /// <summary>
    /// Before the result this rolls; more than 0.6 seconds after the result, once its outcome is
    /// set, it ends the test early.
    /// </summary>
    public void ContinueButtonPressed()
    {
        Debug.Log("continue during dice roll");
        // finishTimer stays 0 until the coroutine reaches the result, so this branch rolls only
        // before the result. RollButton also refuses an early or repeated press.
        if (timer > 0f && finishTimer == 0f)
        {
            Debug.Log("roll");
            RollButton();
        }
        if (finishTimer > 0.6 && sequenceConcludedWithThisNode)
        {
            Debug.Log("finish dice roll");
            ConcludeAnimation();
        }
    }

    [ContextMenu("Roll")]
    public void DebugRoll()
    {
        // Clearing the flag allows a repeat roll from the context menu, but RollButton still needs
        // timer to be 0.3 or more.
        aleaIactaEst = false;
        welcomeAnimation.SetEnabled(true);
        failureAnimation.SetEnabled(false);
        successAnimation.SetEnabled(false);

        RollButton(); 
    }

    public void RollButton()
    {
        // These animators are hidden before the guards, so a press that the guards then reject
        // still hides them.
        perksEnablerDisablerAnimator.SetEnabled(false);
        rollDiceButtonAnimator.SetEnabled(false);

        if (timer < 0.3f) { return; }
        if (aleaIactaEst) { return; }

        welcomeAnimation.SetEnabled(false);

        aleaIactaEst = true;
        // The integer overload excludes its upper bound. This gives 0 to 19 as the face index and
        // 1 to 20 as the roll.
        rolledNumberStash = UnityEngine.Random.Range(0, 20);

        diceRollSound.Play();

        ShowCorrectDice(rolledNumberStash);

        diceAnimation.Stop();
        diceAnimation.Play("DiceRoll");
        DialogueUI.IncrementStat("dice");
        StartCoroutine(WaitForAnimToConclude());
    }

    public void ShowCorrectDice(int diceIndex) {
        foreach (GameObject d in diceObjects) { d.SetActive(false); }
        diceObjects[diceIndex].SetActive(true);
    }


    public void UpdateVisibility()
    {
        // On the frame activated turns on, the panel is shown and the fade-in starts. On the frame
        // it turns off, the fade-out and the disappear particles start.
        if (activated == true && activatedDelta == false) { visibilityTimer = 0.01f; 
            group.gameObject.SetActive(true);
            disappearTimer = 0f;
            finishTimer = 0f;

            perksEnablerDisablerAnimator.SetEnabled(true);
        rollDiceButtonAnimator.SetEnabled(true);
        }
        else if (activated == false && activatedDelta == true)
        { visibilityTimer = 0f; 
            disappearTimer = 0.01f;

            disappearParticleSystem.Play();
        }

        // The fade-in uses visibilityTimer times 2, so capping it at 0.5 leaves the panel fully
        // opaque; at 0.25 seconds it is half visible.
        if (visibilityTimer > 0f) { visibilityTimer += Time.deltaTime; }
        if (visibilityTimer > 0.5f) { visibilityTimer = 0.5f; }

        if (disappearTimer > 0f) { disappearTimer += Time.deltaTime;
            // The fade-out runs three times faster: after 0.2 seconds the opacity is 0.4, and it
            // reaches 0 at about 0.33 seconds.
            diceMaterial.SetFloat("_Opacity", Mathf.Clamp01(1f - disappearTimer * 3));

            group.alpha = (1f - disappearTimer * 3);
        }
        else { 
            diceMaterial.SetFloat("_Opacity", Mathf.Clamp01(visibilityTimer * 2));
            group.alpha = (visibilityTimer*2);
        }

        // Shine and matcap offset follow their curves from finishTimer, so they animate from the
        // result onward. Before the result they hold the curves' value at 0.
        diceMaterial.SetFloat("_Shine", shineAnimationCurve.Evaluate(finishTimer));
        diceMaterial.SetFloat("_MatcapOffset", MatcapOffsetAnimationCurve.Evaluate(finishTimer));
        
        activatedDelta = activated;
    
        // The group stays active for 2.6 seconds after the fade-out starts, well after it has
        // become transparent.
        if (disappearTimer > 2.6f) { disappearTimer = 0f; 
            group.gameObject.SetActive(false);
        }
    }

    IEnumerator WaitForAnimToConclude() {

        // The 1.9 and 0.5 second waits put the result 2.4 seconds after the roll.
        yield return new WaitForSeconds(1.9f);

    diceRolledSound.Play();

    yield return new WaitForSeconds(0.5f);

    Debug.Log("rolled " + (rolledNumberStash+1).ToString() + " against " + AbilityHub.GetDifficulty(currentDiceTest) + " difficulty" );

    // finishTimer starts here, before the outcome is known. In the perk branch the node is set
    // about 0.9 seconds later, still before Update concludes at 1.9 seconds.
    finishTimer = 0.01f;
    int realRoll = rolledNumberStash + 1;
    int threshold = AbilityHub.GetDifficulty(currentDiceTest);
        // A roll equal to the difficulty wins: a 14 against difficulty 14 succeeds, and a 13
        // fails.
        if (realRoll >= threshold)
        {
            VitoryRoutine(realRoll);
        }
        else
        {
            bool lose = true;

            int finalModifiedRoll = realRoll;

            // Perks apply only on a miss, only when the persisted toggle is on, and only when the
            // summed bonus is positive. For example, a 12 against 15 with a bonus of 3 becomes 15,
            // shows face index 14 and wins.
            if (perksAddingToCurrentTestAmount > 0 && perksAreActive.value == true) {
                yield return new WaitForSeconds(0.6f);
                finalModifiedRoll =
                    Mathf.Clamp(finalModifiedRoll + perksAddingToCurrentTestAmount, 1, 20);

                ShowCorrectDice(finalModifiedRoll - 1);

                diceAnimation.Stop();
                diceAnimation.Play("Jolt");

                cameraShaker.StartShake(2, 0.4f);

                _perksPromptAnimator.SetEnabled(true);
                yield return new WaitForSeconds(0.3f);
                if (finalModifiedRoll >= threshold)
                {
                    lose = false;
                }
            }

            if (lose) {
                diceLoseSound.Play();
                failureAnimation.SetEnabled(true);
                sequenceConcludedWithThisNode = currentDiceTest.GetTestOutcomeNode(false);
                _dialogueView.ChangeCharacterAnimToHappyOrSad(false);

            defeatParticleSystem.Play();
                cameraShaker.StartShake(4, 0.6f);

            diceAnimation.Play("Jolt");
            }
            else {
             // The modified roll is passed on, so a roll boosted to 20 also gets the large effect.
             VitoryRoutine(finalModifiedRoll);   
            }
        }
        yield return new WaitForSeconds(0.6f);
    }

    public void VitoryRoutine(int realRoll) {
        diceWinSound.Play();
        successAnimation.SetEnabled(true);
        sequenceConcludedWithThisNode = currentDiceTest.GetTestOutcomeNode(true);
        _dialogueView.ChangeCharacterAnimToHappyOrSad(true);

        // A 20 fires the large wow effect; any other win fires the small one. Each uses its own
        // shake values.
        if (realRoll == 20)
        {
            wowEffectScript.Fire();
            cameraShaker.StartShake(7, 0.6f);
        }
        else
        {
            wowEffectScriptSmall.Fire();
            cameraShaker.StartShake(3, 0.8f);
        }

        winParticleSystem.Play();

    }


    public void ConcludeAnimation() {
        // Clearing activated afterwards lets the next UpdateVisibility start the fade-out.
        _dialogueUI.RecieveNewNodeFromDiceTest(sequenceConcludedWithThisNode);

        failureAnimation.SetEnabled(false);
        successAnimation.SetEnabled(false);

        activated = false;
        invisibleButtonCover.SetActive(false);

                _perksPromptAnimator.SetEnabled(false);
                _perksHolderAnimator.SetEnabled(false);
                HideAllPerkReminders();
        perksAddingToCurrentTestAmount = 0;

    }

    public void UpdateDiagnostics()
    {
    }

    IEnumerator DiagRoll(bool win)
    {
        diceRollSound.Play();
        diceAnimation.Play("DiceRoll");

        foreach (GameObject d in diceObjects) { d.SetActive(false); }
        diceObjects[rolledNumberStash].SetActive(true);

        yield return new WaitForSeconds(0.5f);
        diceAnimation.Play("Jolt");

        finishTimer = 0.01f;
        sequenceConcludedWithThisNode = currentDiceTest.GetTestOutcomeNode(win);
    }

    public void LanguageRefresh()
    {
        // Both fields refer to the test passed to StartDiceTest. The checks use Unity's object
        // truth test, so an unset field leaves its text unchanged.
        if (currentDiceTest)
        {
            difficultyText.text = AbilityHub.GetDifficulty(currentDiceTest).ToString();
        }
        if (diceTest)
        {
            statHeader.text = AbilityHub.GetStringOfAbility(diceTest.paramType);
        }
    }


   public void SpawnPerkRemindersAndHideThemForLaterUse(){

        _perkReminders = new List<PerkReminder>();

       var skillDefinitions = _skillTreeManager.GetAllSkillDefinitions();
       // Sorting by skillID places each reminder at the list position equal to its ID when the IDs
       // run from 0 without gaps. The display step relies on this when it indexes the list by
       // skillID.
       skillDefinitions = skillDefinitions.OrderBy(p => p.skillID).ToList();

        BIGosUtils.DeleteAllChildren(parentOfPerkReminders);
       for (int i = 0; i < skillDefinitions.Count; i++)
       {
           GameObject go = Instantiate(_perkReminderPrefab, parentOfPerkReminders.transform);
           go.name = "Perk Reminder " + i.ToString() + " - " + skillDefinitions[i].skillName;

          PerkReminder perkReminder = go.GetComponent<PerkReminder>();
          _perkReminders.Add(perkReminder);

           var anon = skillDefinitions[i] as AnonSkillDefinition;
           var tagString = _vocabularyAccess.GetDialogueString(anon.GetSecondID());
           var nameString = _vocabularyAccess.GetDialogueString(anon.GetID());
           var bonusesString = _skillTreeManager.TranslateAllBonusesIntoString(anon);

           // The tooltip shows the tag from the second ID in bold, the name in italics, a blank
           // line, and then the bonus list.
           perkReminder.TooltipDisplayer.content = "<b>" + tagString + "</b>\n" +
             "<i>" + nameString + "</i>\n" +
             "\n" + bonusesString;

             perkReminder.icon.sprite = anon.skillIcon;

           go.SetActive(false);
       }

   }

   public void HideAllPerkReminders(){
        BIGosUtils.HideAllChildren(parentOfPerkReminders);
   }

    [SerializeField] private BigOS.UIAnimator _perksHolderAnimator;
    [SerializeField] private BigOS.UIAnimator _perksPromptAnimator;
    [SerializeField] private int perksAddingToCurrentTestAmount;
    public bool deltaPerksActive;

   public void DisplayOnlyThosePerkRemindersThatAreRelevantToTheCurrentTest(){

        perksAddingToCurrentTestAmount = 0;

     HideAllPerkReminders();

     _perksHolderAnimator.SetEnabled(perksAreActive.value);

     var skillDefinitions = _skillTreeManager.GetAllSkillDefinitions();

    List<SkillDefinition> relevantSkills = new List<SkillDefinition>();

      // The loop looks up the skill whose ID equals i, so it expects IDs from 0 to Count-1. It
      // also uses i to read that skill's learned level.
      for (int i = 0; i < skillDefinitions.Count; i++)
       {
           var skill = skillDefinitions.FirstOrDefault(p => p.skillID == i) as AnonSkillDefinition;
           
           for (int j = 0; j < skill.bonuses.Count; j++)
           {
                var currentBonus = skill.bonuses[j];
                // A skill counts when its level is above 0 and a bonus targets the tested
                // parameter. Every matching bonus adds to the total; for example, learned skills
                // giving +2 and +1 yield 3.
                if (currentBonus.paramType == diceTest.paramType)
                {
                    if (_skillTreeManager.SkillLevel.value[i] > 0) {
                        relevantSkills.Add(skill);
                        perksAddingToCurrentTestAmount += currentBonus.paramBonus;
                    }
                }
           }
       }

       // A skill with several matching bonuses was added once per bonus, so duplicates are removed
       // before the reminders are shown.
       relevantSkills = relevantSkills.Distinct().ToList();
       for (int i = 0; i < relevantSkills.Count; i++)
       {
             _perkReminders[relevantSkills[i].skillID].gameObject.SetActive(true);
       }
   }
}
