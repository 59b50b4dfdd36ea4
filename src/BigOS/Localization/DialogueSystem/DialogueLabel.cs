// A numbered text of a graph (scene name, stage direction, ability name ...), found by its index.
namespace BigOS.Localization.DialogueSystem
{
    public class DialogueLabel : DialogueSummaryIDNode
    {
        public int index;
        public string content;
    }
}
