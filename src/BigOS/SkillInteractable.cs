/*
 * Skill-tree button that, when the pointer enters, runs the base hover handling and then fills its
 * tooltip with text the tree manager composes for this skill's id.
 */
using BigOS.Localization.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BigOS
{
    public class SkillInteractable : BigosSkillTreeInteractable, IPointerEnterHandler
    {
        [SerializeField]
        private BigosTooltipDisplayer _tooltipDisplayer = default;

        void Start()
        {

        }

        public override void InitButton(int skillId, Sprite icon, BigosSkillTreeManager skillTreeManager, DTSGraph skillGraph, SkillDefinition skillDefinition)
        {
            base.InitButton(skillId, icon, skillTreeManager, skillGraph, skillDefinition);
        }

        /// <summary>
        /// Because the class re-lists IPointerEnterHandler, the event system's interface call
        /// reaches this hiding method; the tooltip changes only when a manager is set.
        /// </summary>
        public new void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            if (_skillTreeManager)
            {
                _tooltipDisplayer.content = _skillTreeManager.ComposeATextForTheInteractableTooltip(_skillId);
            }

        }
    }
}
