// A character who speaks in conversations: its index (MonoMessage.interlocutor), name text id and diagnostics look.
using UnityEngine;
using XNode;

namespace BigOS.Localization.DialogueSystem
{
    public class InterlocutorData : Node
    {
        public int index;
        public uint id;
        public Sprite miniaturePortrait;
        public Color color = Color.white;

        public uint GetID()
        {
            return id;
        }
    }
}
