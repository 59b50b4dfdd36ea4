// A collectible card: hangs from the `card` output of the AffectionNode that awards it, into its `enter`.
using UnityEngine;

namespace BigOS.Localization.DialogueSystem
{
    public class CollectibleCardDefinition : DialogueNode
    {
        public uint id;
        public uint secondID;
        public Sprite primaryImage;
        public Sprite secondaryImage;

        public uint GetID()
        {
            return id;
        }

        public uint GetSecondID()
        {
            return secondID;
        }
    }
}
