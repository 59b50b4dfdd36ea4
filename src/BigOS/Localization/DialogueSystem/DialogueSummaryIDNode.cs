// A node that only carries the id of a text (labels, summaries).
using XNode;

namespace BigOS.Localization.DialogueSystem
{
    public abstract class DialogueSummaryIDNode : Node
    {
        public uint id;

        public uint GetID()
        {
            return id;
        }
    }
}
