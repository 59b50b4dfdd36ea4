// Where a conversation begins: its `exit` leads to the first message.
namespace BigOS.Localization.DialogueSystem
{
    public class Start : DialogueNode
    {
    }
}
