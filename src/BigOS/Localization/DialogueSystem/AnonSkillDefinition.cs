/*
 * Declares a dark-grey, 400-wide skill node carrying a serializable list of integer parameter-type
 * and bonus pairs.
 */
using XNode;
using System.Collections.Generic;


namespace BigOS.Localization.DialogueSystem

{
    [Node.NodeTint(55, 55, 55), Node.NodeWidth(400)]
    public class AnonSkillDefinition : SkillDefinition
    {


        public List<ParamTypeBonus> bonuses;

    }

    [System.Serializable]
    public class ParamTypeBonus
    {
        public int paramType;
        public int paramBonus;

    }
}
