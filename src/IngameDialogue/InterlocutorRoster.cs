/*
 * Asset listing dialogue speakers with their prefabs, small image, emote count and pin colour,
 * addressed by a speaker-name enum.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IngameDialogue
{
    [CreateAssetMenu(fileName = "InterlocutorRoster", menuName = "Config/InterlocutorRoster", order = 1)]
    public class InterlocutorRoster :ScriptableObject
    {

        public List<Interlocutor> interlocutors;


        public int GetEmotCountFromInterlocutor(LocEnum_Interlocutor_Name interlocutor)
        {

             // The enum's index is used directly as the list position, so list order must match
             // the enum and an index past the end throws.
             return interlocutors[EnumUtility.GetIndex(interlocutor)].amountOfEmotes;

        }

        [System.Serializable]
        public class Interlocutor : BigOS.EnumGenParent
        {
            public LocEnum_Interlocutor_Name vocabularyName;
            public List<GameObject> visualPrefabWithLive2dResolver;
            public Sprite smallImage;

            public int amountOfEmotes = 3;
            public Color pinColor = Color.yellow;
        }

    }
}
