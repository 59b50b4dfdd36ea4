// A skill of the skill graph: `requires` is connected from the `exit` of each skill it needs.
using UnityEngine;
using XNode;

namespace BigOS.Localization.DialogueSystem
{
    public class SkillDefinition : Node
    {
        [Input] public Empty requires;
        [Output] public Empty exit;
        public int skillID;
        public string skillName;
        public Sprite skillIcon;
        public uint id;
        public uint secondID;

        /// <summary>The description text id.</summary>
        public uint GetID()
        {
            return id;
        }

        /// <summary>The name text id.</summary>
        public uint GetSecondID()
        {
            return secondID;
        }
    }
}
