/*
 * Offers the player perk cards whenever spare ability points exist. A poll starts one second after
 * Start and repeats every half second. When points are left and plain dialogue is showing with no
 * cinematic, it draws up to three random undiscovered skills that the tree makes available, builds
 * cards for them and switches the dialogue mode to choosePerk. That mode change stops further
 * prompts. Picking a card calls SelectedSkill, which spends a point, raises that skill's level and
 * restores the dialogue mode, so remaining points bring up a new round on a later poll.
 */
using UnityEngine;
using BigOS;
using BigOS.SaveSystem;
using System.Collections.Generic;
using System.Linq;
using BigOS.Localization;
using System;
using BigOS.Localization.DialogueSystem;

public class SkillDiscoveryPanel : MonoBehaviour
{
    #region Persistence
    [Header("Persistence")]
    public PersIntList SkillLevel = new PersIntList("SkillLevel");
    public PersInt AbilityPoints = new PersInt("AbilityPoints");
    #endregion

    [Header("Card Creation")]
    public DTSGraph skillGraph;
    public GameObject skillCardPrefab;
    public GameObject skillCardParent;


    List<SkillDefinition> skillDefinitions;

    [Header("UIAnimators")]
    public UIAnimator mainAnimator;
    public UIAnimator mainAnimator2;
    public UIAnimator violetenAnimator;

    /// <summary>
    /// Switched off while cards are offered and switched back on after a pick.
    /// </summary>
    public List<UIAnimator> forceDisableIfDiscovery; 

    [Header("Dependencies")]
    public BigOSMenusManagerExtension MenusManagerExtension;
    public CameraShaker _CameraShaker;
    public DialogueView _dialogueView;
    public DialogueUI _dialogueUI;
    public DialogueSave _dialogueSave;

    [Header("Audio")]
    public AudioSource selectedPerkAudioSource;
    public AudioSource enterAudioSource;
    public AudioSource OnHoverAudioSource;
    public AudioClip cardMusic;
    public SmoothAudioLoopPlayer _smoothAudioLoopPlayer;

    [Header("Particles")]
    public ParticleSystem winParticle;
    public ParticleSystem acceptParticle;

    void Start()
    {
        skillCardPrefab.SetActive(false);
        // The method is called by its name as a string, so renaming it stops the poll without any
        // compile error.
        InvokeRepeating("SeeIfAnySpareAbilityPointsAndOpenUpTheGiveCardsPanel", 1f, 0.5f);
    }

    void Update()
    {

    }

    public void SeeIfAnySpareAbilityPointsAndOpenUpTheGiveCardsPanel()
    {
        // Each of the four checks must pass. While cards are showing, the mode is choosePerk, so
        // the poll does not open a second set. For example, with 2 points the player gets two
        // rounds of cards, one after the other.
        if(AbilityPoints.value > 0 && MenusManagerExtension.menusState == BigOS.BigOSMenusManager.MenusState.dialogue
            && _dialogueUI.currentDialogueMode == DialogueUI.DialogueModeEnum.Dialogue && ! _dialogueView.cinematicEntryIsOn)
        {
            PromptCardDiscovery();
        }
    }

    public void PromptCardDiscovery()
    {
        bool success = false;
        // Fails when no skill is left to offer; nothing opens then, and the poll keeps retrying
        // while the conditions hold.
        SkillCardDisplayMaybe(out success);

        if (success)
        {
            Debug.Log("Perk Discovery. Ability points = " + AbilityPoints.value.ToString());
            mainAnimator.SetEnabled(true);
            mainAnimator2.SetEnabled(true);
            _dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.choosePerk;
            violetenAnimator.SetEnabled(true);
            _smoothAudioLoopPlayer.StartClip(cardMusic);
            winParticle.Play();
            enterAudioSource.Play();

            foreach (var animator in forceDisableIfDiscovery)
            {
                animator.SetEnabled(false);
            }
        }
    }

    public void LangRefresh()
    {
        if (mainAnimator.active)
        {
            Debug.Log("Todo: Make this not trigger new cards");
            // Rebuilds the open cards so their text follows the new language; the set is drawn at
            // random again.
            PromptCardDiscovery();
        }
    }

    public void SkillCardDisplayMaybe(out bool success)
    {
        skillDefinitions = skillGraph.GetAllNodesOfType<SkillDefinition>();

        List<SkillDefinition> theRandomSkillDefinitionAvailables = new List<SkillDefinition>();

        List<int> availableSkills = BigosSkillTreeManager.GetAvailableSkills(skillGraph, SkillLevel, skillDefinitions);
        // Each index i is treated as a skill ID. First throws if no definition has that ID.
        // Example: levels [1,0,0,0] with available skills {1,3} give candidates 1 and 3.
        for (int i = 0; i < SkillLevel.value.Count; i++)
        {
            var discoveredAlready = SkillLevel.value[i] > 0;
            if (!discoveredAlready && availableSkills.Contains(i))
            {
                theRandomSkillDefinitionAvailables.Add(skillDefinitions.First(p => p.skillID == i));
            }
        }
        
        if(theRandomSkillDefinitionAvailables.Count == 0)
        {
            Debug.Log("No perk discovery possible as all of them have been discovered already");
            success = false;
            return;
        } else
        {
            Debug.Log("Perk Discovery: Found " + theRandomSkillDefinitionAvailables.Count.ToString() + " Perks to discover");
        }

        success = true;
        skillCardPrefab.SetActive(false);

        // Shuffling and then trimming from the end leaves a random pick of at most three; five
        // candidates lose indices 4 and 3.
        theRandomSkillDefinitionAvailables = theRandomSkillDefinitionAvailables.Randomize();

        //try to remove any skillCards so as to make the list 3 or less definitions
        for (int i = theRandomSkillDefinitionAvailables.Count - 1; i >= 3; i--) 
        {
            theRandomSkillDefinitionAvailables.RemoveAt(i);
        }

        BIGosUtils.DeleteAllChildren(skillCardParent);
        for (int i = 0; i < theRandomSkillDefinitionAvailables.Count; i++)
        {
            GameObject cardObject = Instantiate(skillCardPrefab, skillCardParent.transform);
            cardObject.name = "Perk " + i.ToString() + ": " + theRandomSkillDefinitionAvailables[i].name;

            
            var skillCard = cardObject.GetComponent<SkillDiscoveryCard>();
            cardObject.SetActive(true);

            // Staggers the cards' entrance: 0, 0.2 and 0.4 seconds.
            skillCard.mainAnimator.enterDelay = i * 0.2f;
            // A definition that is not an AnonSkillDefinition casts to null, and Init then throws.
            skillCard.Init(theRandomSkillDefinitionAvailables[i] as AnonSkillDefinition);
        }
    }

    public void SelectedSkill(int skillId)
    {
        AbilityPoints.value--;
        // Raising the level marks the skill as discovered, so later draws skip it.
        SkillLevel.value[skillId] += 1;
        if (selectedPerkAudioSource)
        {
            selectedPerkAudioSource.Play();
        }
        acceptParticle.Play();
        Debug.Log("Selected Perk " + skillId.ToString());
        _CameraShaker.StartShake(3f, 0.8f);
        mainAnimator.SetEnabled(false);
        mainAnimator2.SetEnabled(false);
        // Goes back either to plain dialogue, reloading the current definition, or to the what-now
        // menu when that menu is on.
        if (!_dialogueUI._whatNowMenuIsOn.value)
        {
            _dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.Dialogue;
            _dialogueView.RefreshLevel(_dialogueSave.currentDef);
        } else
        {
            _dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.whatNowMenu;
        }
        violetenAnimator.SetEnabled(false);
        winParticle.Stop();

        // Turns back on the animators that PromptCardDiscovery switched off.
        foreach (var animator in forceDisableIfDiscovery)
        {
            animator.SetEnabled(true);
        }
    }
}
