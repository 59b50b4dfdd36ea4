// The summary text of a level's conversation graph.
namespace BigOS.Localization.DialogueSystem
{
    public class Summary : DialogueSummaryIDNode
    {
    }
}
