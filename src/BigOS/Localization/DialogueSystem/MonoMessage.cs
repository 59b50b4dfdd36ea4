// One line of a conversation, spoken by one interlocutor.
namespace BigOS.Localization.DialogueSystem
{
    public class MonoMessage : DialogueNode
    {
        public uint id;
        public int interlocutor;
        public int directions;
        public int emote;
        public string voiced = "";
        public bool hasAnError;

        public uint GetID()
        {
            return id;
        }

        public string GetIDS()
        {
            // An id of 255 gives "000000FF"; DialogueCore.GetMonoMessage finds messages by
            // comparing with this string.
            return id.ToSignature();
        }
    }
}
