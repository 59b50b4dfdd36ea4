// A choice the player can answer with; several follow the message that asks.
namespace BigOS.Localization.DialogueSystem
{
    public class Answer : DialogueNode
    {
        public uint id;
        public string content;
    }
}
