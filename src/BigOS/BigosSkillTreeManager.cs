// BigOS skill tree: skills of a skill graph, owned levels in the save, and interactables placed in the tree's slots.
using System.Collections.Generic;
using System.Linq;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BigOS
{
    /// <summary>
    /// Each slot needs CollectDummies to fill dummies before InjectInteractablesIntoDummies runs;
    /// every button gets this manager back, so tooltip text and availability checks come from here.
    /// </summary>
    public class BigosSkillTreeManager : MonoBehaviour
    {
        /// <summary>Level per skillID; above 0 means owned.</summary>
        public PersIntList SkillLevel = new PersIntList("SkillLevel");

        [SerializeField] protected DTSGraph skillGraph;
        /// <summary>Its children are the slots; slot i holds the skill with the i-th lowest skillID.</summary>
        [SerializeField] GameObject dummiesParent;
        [SerializeField] BigosSkillTreeInteractable interactablePrefab;
        [SerializeField] UIAnimator treeAnimator;

        /// <summary>
        /// This list stays empty until CollectDummies runs, and while it is empty
        /// InjectInteractablesIntoDummies makes no buttons.
        /// </summary>
        protected List<Transform> dummies = new List<Transform>();

        public void CollectDummies()
        {
            // Clearing first means a second call rebuilds the list instead of adding every child
            // twice.
            dummies.Clear();
            for (int i = 0; i < dummiesParent.transform.childCount; i++)
                dummies.Add(dummiesParent.transform.GetChild(i));
        }

        public void InjectInteractablesIntoDummies()
        {
            // Sorting by skillID ties slot order to id order. For example, skills with ids 5, 2
            // and 9 and three slots put 2 in slot 0, 5 in slot 1 and 9 in slot 2.
            List<SkillDefinition> skills = GetAllSkillDefinitions().OrderBy(s => s.skillID).ToList();
            // The loop stops at the shorter list, so extra slots stay empty and extra skills get
            // no button.
            for (int i = 0; i < dummies.Count && i < skills.Count; i++)
            {
                BigosSkillTreeInteractable interactable = Instantiate(interactablePrefab, dummies[i]);
                interactable.gameObject.SetActive(true);
                interactable.InitButton(skills[i].skillID, skills[i].skillIcon, this, skillGraph, skills[i]);
            }
        }

        public virtual string ComposeATextForTheInteractableTooltip(int skillId)
        {
            // skillId must belong to a skill of the graph, because GetSkill gives null otherwise.
            return GetSkill(skillId).skillName;
        }

        public bool IsSkillAvailable(int skillId)
        {
            // The whole available list is rebuilt from the graph and the save on every call.
            return GetAvailableSkills(skillGraph, SkillLevel, GetAllSkillDefinitions()).Contains(skillId);
        }

        public SkillDefinition GetSkill(int skillId)
        {
            // This is a linear search over the graph's nodes; if two skills share an id, the first
            // in node order wins.
            return GetAllSkillDefinitions().FirstOrDefault(s => s.skillID == skillId);
        }

        public void Hide()
        {
            treeAnimator.SetEnabled(false);
        }

        public virtual void Show()
        {
            treeAnimator.SetEnabled(true);
        }

        public bool isCurrentlyDisplayedAndFocused()
        {
            return treeAnimator.active;
        }

        public List<SkillDefinition> GetAllSkillDefinitions()
        {
            // Each call builds a new list in the graph's node order.
            return skillGraph.GetAllNodesOfType<SkillDefinition>();
        }

        /// <summary>Ids of the skills not owned yet whose required skills (linked into `requires`) are all owned.</summary>
        public static List<int> GetAvailableSkills(DTSGraph skillGraph, PersIntList skillLevel, List<SkillDefinition> skillDefinitions)
        {
            // Levels are indexed directly by skillID, so the saved list needs an entry at every
            // skillID the graph uses. For example, with levels [0, 1, 0] and skill 2 requiring
            // skill 1, skill 2 is available.
            List<int> levels = skillLevel.value;
            List<int> available = new List<int>();
            foreach (SkillDefinition skill in skillDefinitions)
            {
                if (Owned(levels, skill.skillID))
                    continue;
                // All is true for an empty set, so a skill with nothing linked into `requires` is
                // available from the start. A link from a node that is not a SkillDefinition keeps
                // the skill unavailable.
                bool requirementsOwned = skill.GetInputPort("requires").GetConnections()
                    .All(port => port.node is SkillDefinition required && Owned(levels, required.skillID));
                if (requirementsOwned)
                    available.Add(skill.skillID);
            }
            return available;
        }

        static bool Owned(List<int> levels, int skillId)
        {
            return levels[skillId] > 0;
        }
    }

    public class BigosSkillTreeInteractable : MonoBehaviour, IPointerEnterHandler
    {
        protected BigosSkillTreeManager _skillTreeManager;
        protected int _skillId;

        public virtual void InitButton(int skillId, Sprite icon, BigosSkillTreeManager skillTreeManager, DTSGraph skillGraph, SkillDefinition skillDefinition)
        {
            _skillId = skillId;
            _skillTreeManager = skillTreeManager;
            // GetComponentInChildren also checks this object itself; when no Image is found, the
            // icon is left unset.
            Image image = GetComponentInChildren<Image>();
            if (image)
                image.sprite = icon;
        }

        /// <summary>Base hover: nothing beyond what subclasses add.</summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
        }
    }
}
