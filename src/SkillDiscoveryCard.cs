/*
 * Shows one skill card in the discovery panel. Init fills the localized header and description and
 * the icon, rebuilds one entry per stat bonus from a template, and then starts the card's
 * animator. Hovering plays the panel's hover sound, and releasing reports the card's skill ID back
 * to SkillDiscoveryPanel, which applies the choice. Init must run before a release, because the
 * release reads thisSkillDefinition.
 */
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillDiscoveryCard : MonoBehaviour, IPointerUpHandler, IPointerEnterHandler
{
    [Medicine.Inject.Single]
    VocabularyAccess _vocabularyAccess { get {
            return Medicine.RuntimeHelpers.Singleton<VocabularyAccess>.GetInstance();
        } }
    public GameObject parentOfParameterBoosts;
    public GameObject prefabBonus;
    public Text header;
    public Text description;
    public Image iconImage;
    public SkillDiscoveryPanel _SkillDiscoveryPanel;
    public UIAnimator mainAnimator;

    /// <summary>
    /// Maps a bonus's paramType to the label used for both its display text and its object name.
    /// </summary>
    public DTSGraph _baseStatsLocalizationGraph;

    public AnonSkillDefinition thisSkillDefinition;
    void Start()
    {
    }

    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _SkillDiscoveryPanel.OnHoverAudioSource.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _SkillDiscoveryPanel.SelectedSkill(thisSkillDefinition.skillID);
    }

    public void Init(AnonSkillDefinition skillDefinition)
    {
        thisSkillDefinition = skillDefinition;
        description.text = _vocabularyAccess.GetDialogueString(skillDefinition.GetID(), true);
        // The description uses the definition's first ID and the header its second.
        header.text = _vocabularyAccess.GetDialogueString(skillDefinition.GetSecondID(), true);
        iconImage.sprite = skillDefinition.skillIcon;

        // Removes any bonus entries left from an earlier Init, so re-initialising does not stack
        // duplicates.
        BIGosUtils.DeleteAllChildren(parentOfParameterBoosts);
        // The template stays inactive; each clone is switched on only after it has been filled in.
        prefabBonus.SetActive(false);
        foreach (var anonSkillBonus in skillDefinition.bonuses)
        {
            GameObject thisBonus = Instantiate(prefabBonus, parentOfParameterBoosts.transform);
            // Names the clone from the English string, so hierarchy names stay the same in every
            // language.
            thisBonus.name = _vocabularyAccess.GetDialogueStringEnglish(_baseStatsLocalizationGraph.GetLabel(anonSkillBonus.paramType).GetID());
            thisBonus.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // The template needs a child named BonusText with a Text. If none exists, Find returns
            // null and this line throws.
            thisBonus.transform.Find("BonusText").GetComponent<Text>().text = TranslateAnonSkillBonusToString(anonSkillBonus);
            thisBonus.SetActive(true);
        }

        mainAnimator.SetEnabled(true);
    }

    string TranslateAnonSkillBonusToString(ParamTypeBonus bonus)
    {
        // For example, a bonus of 2 whose label reads Strength gives "+ 2 Strength".
        return "+ " + bonus.paramBonus.ToString() + " " + _vocabularyAccess.GetDialogueString(_baseStatsLocalizationGraph.GetLabel(bonus.paramType).GetID(),true);
    }
}
