/*
 * Builds the tooltip text for skill tree buttons on top of the base skill tree manager. A skill's
 * state comes from its level and availability, and its name and description come from the skill's
 * two localization ids. Its bonuses are rendered through a graph of stat labels, and a colored
 * line describing the state closes the text.
 */
using BigOS.Localization.DialogueSystem;
using BigOS.UI;
using BigOS;
using BigOS.Localization;
using UnityEngine;

public class SkillTreeManager : BigosSkillTreeManager
{
    [SerializeField]
    DTSGraph baseStatsLocalizationGraph;
    [SerializeField]
    VocabularyAccess _vocabularyAccess;

    /// <summary>
    /// Runs the base-class setup at startup, collecting dummies before interactables are injected
    /// into them.
    /// </summary>
    private void Start() {
        CollectDummies();
        InjectInteractablesIntoDummies();
    }

    public void OnSceneStartPopulateSkillTree() {

    }

    /// <summary>
    /// Generate total description of passive, it's current status and instructions. It is a complete tooltip for interactable component.
    /// </summary>
    public override string ComposeATextForTheInteractableTooltip(int skillId) {
        // A level above 0 means the perk is owned; otherwise the skill is an affordable upgrade
        // when it is available, and unavailable when it is not.
        var desiredButtonState = ReflexiveButton.ReflexiveButtonState.Unavailable;
        if(this.SkillLevel.value[skillId] > 0) {
            desiredButtonState = ReflexiveButton.ReflexiveButtonState.PerkOwned;
        } else {
            if (IsSkillAvailable(skillId)) {
                desiredButtonState = ReflexiveButton.ReflexiveButtonState.AffordableUpgrade;
            }
        }
        // The as-cast gives null for other definition types, and the lines below then throw.
        var skillDefinition = GetSkill(skillId) as AnonSkillDefinition;

        // The name comes from the second id and the description from the first.
        var localizedSkillName = _vocabularyAccess.GetDialogueString(skillDefinition.GetSecondID(), false);
        var localizedSkillDescription = _vocabularyAccess.GetDialogueString(skillDefinition.GetID(), false);

        string localizedMechanicalPart;

        var holdLeftMouse = _vocabularyAccess.GetString(LocEnum_Glossary.HoldLeftMouseToLevelUp);

        switch (desiredButtonState) {
            case ReflexiveButton.ReflexiveButtonState.PerkOwned:
                localizedMechanicalPart = "<color=#6bfff0>" + _vocabularyAccess.GetString(LocEnum_Glossary.YouOwnThisPerk) + "</color>";
                break;
            case ReflexiveButton.ReflexiveButtonState.Unavailable:
                localizedMechanicalPart = "<color=#ff529d>" + _vocabularyAccess.GetString(LocEnum_Glossary.ThisPerkIsUnavailable) + "</color>";
                break;
            // Reached for AffordableUpgrade, the only state that adds the hold-left-mouse
            // instruction.
            default:
                localizedMechanicalPart = "<color=#87ff85>" + _vocabularyAccess.GetString(LocEnum_Glossary.YouCanUnlockThisPerkBySpendingOnePerkPoint) + "\n" + holdLeftMouse + "</color>";
                break;
        }
        return $"<b>{localizedSkillName}</b>\n<i>{localizedSkillDescription}</i>\n\n{TranslateAllBonusesIntoString(skillDefinition)} \n{localizedMechanicalPart}";

    }

    /// <summary>
    /// Each bonus gets its own line ending in a newline, so bonuses of 2 and 1 give "+ 2 stat" and
    /// "+ 1 stat" on two lines. A skill with no bonuses gives an empty string.
    /// </summary>
    public string TranslateAllBonusesIntoString(AnonSkillDefinition theSkill) {
        var result = "";
        foreach (var bonus in theSkill.bonuses) {
            result += TranslateAnonSkillBonusToString(bonus) + "\n";
        }
        return result;
    }

    string TranslateAnonSkillBonusToString(BigOS.Localization.DialogueSystem.ParamTypeBonus bonus) {
        // The stat name is the label in baseStatsLocalizationGraph chosen by the bonus's
        // paramType.
        return ("+ " + bonus.paramBonus.ToString() + " " + _vocabularyAccess.GetDialogueString(baseStatsLocalizationGraph.GetLabel(bonus.paramType).GetID(), false));
    }

    public void ClickedOKOnSkillTree() {
        Hide();
    }


    public override void Show() {
        base.Show();
    }
}
