// A branch of a conversation: continues on `exitTrue` or `exitFalse`.
using XNode;

namespace BigOS.Localization.DialogueSystem
{
    public abstract class If : DialogueNode
    {
        [Output] public Empty exitTrue;
        [Output] public Empty exitFalse;

        public abstract bool IsConditionMet();

        public override DialogueNode GetNextDialogueNode()
        {
            return GetNextDialogueNodeDeterministic(IsConditionMet());
        }

        /// <summary>
        /// A subclass can pick the branch with a condition it has already worked out; Pass then
        /// carries out any pending move onto this node and records the new one.
        /// </summary>
        protected DialogueNode GetNextDialogueNodeDeterministic(bool condition)
        {
            return Pass(condition ? "exitTrue" : "exitFalse");
        }
    }
}
