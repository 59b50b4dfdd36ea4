/*
 * Holds per-level configuration as an asset: cover art, backdrops, the conversation graph, the
 * character definition and the camera start view. Its methods turn the conversation graph into
 * localized text through the vocabulary singleton and pass camera requests on to the dialogue save
 * singleton.
 */
using System;
using System.Linq;
using Medicine;
using BigOS.UI;
using BigOS.Localization.DialogueSystem;
using BigOS;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelDefinition", menuName = "Config/LevelDefinition", order = 1)]
public class LevelDefinition : ScriptableObject {
#region Fields
#region DataFilledAutomagically
    [Header("Data Filled Automagically")]
    public Sprite coverArt;
    public int aspect;
    public bool nudity;
    public GirlDefinition girlDefinition;
    public DTSGraph conversationGraph;
    public string autoname;
    public Sprite backdrop;
    public Sprite ifCultureBackdrop;

    [Inject.Single]
    DialogueCore _dialogueCore => RuntimeHelpers.Singleton<DialogueCore>.GetInstance();

    [Inject.Single]
    DialogueSave _dialogueSave => RuntimeHelpers.Singleton<DialogueSave>.GetInstance();
#endregion
#region DataFilledManually
    [Header("Data Filled Manually")]
    public int indexOfCharacter = -1;
    public int particleSystem = -1;
    public int defaultEmote = 0;
    public int expOnFinishFirstTime = 40;
    [Header("StartViewData")]
    public Vector3 startViewData = new Vector3(0.0f, 2.0f, 2.0f);
    public bool disableLevel = false;
    public bool viewLockedinSFW = false;
    public string conditionalUnlock = "";
    public Vector3 offsetScale = new Vector3(0f, 0f, 1f);

    private int offsetHash = 0;
#endregion
#endregion

#region Behaviour
    public void SetStartViewData(float x, float y, int zoom) {
        startViewData.x = x;
        startViewData.y = y;
        startViewData.z = zoom;
    }
#endregion

    [Inject.Single]
    BigOS.Localization.VocabularyAccess vocabularyAccess => RuntimeHelpers.Singleton<BigOS.Localization.VocabularyAccess>.GetInstance();
    public string GetSummary() {
        // When the singleton is missing, the summary falls back to a VocabularyAccess found by
        // searching the loaded scenes.
        if(vocabularyAccess == null) {
            Debug.Log("medicine doesn't work");
            return GameObject.FindObjectOfType<BigOS.Localization.VocabularyAccess>().GetDialogueString(conversationGraph.GetSummary().id, false);
        }
        return vocabularyAccess.GetDialogueString(conversationGraph.GetSummary().id, false);
    }

    public string GetNameOfCharacter() {
        // Returns the character name and the scene name (the label with index 0) on two lines. It
        // returns an empty string when no interlocutor node has the index set in girlDefinition.
        string sceneName = vocabularyAccess.GetDialogueString(conversationGraph.GetLabels().First(p => p.index == 0).id, true);
        var interlocutor = _dialogueCore.interlocutorsGraph.GetAllNodesOfType<InterlocutorData>().FirstOrDefault(p => p.index == girlDefinition.interlocutorDataIndex);
        if(interlocutor) {
            return $"{vocabularyAccess.GetDialogueString(interlocutor.GetID(), true)}\n{sceneName}";
        } else {
            return "";
        }
    }

    /// <summary>
    /// Both camera methods only forward to DialogueSave, which does the actual work.
    /// </summary>
    public void SetCamera() {
        _dialogueSave.SetViewData();
    }

    public void ResetCamera() {
        _dialogueSave.SetCameraDataToLevelDefinitions();
    }

    public void SetOffsetScaleHash () {
    }
}
