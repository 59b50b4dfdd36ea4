// A node the conversation passes through: its task runs once per pass, then the conversation goes on past it.
namespace BigOS.Localization.DialogueSystem
{
    public abstract class Thru : DialogueNode
    {
        public abstract void PerformTask();
    }
}
