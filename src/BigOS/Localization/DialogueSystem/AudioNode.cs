// A sound of a level: `metadata` says what it is for ("Ambience" or "Music").
using UnityEngine;
using XNode;

namespace BigOS.Localization.DialogueSystem
{
    public class AudioNode : Node
    {
        public string metadata;
        public AudioClip clip;
    }
}
