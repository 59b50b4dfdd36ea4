/*
 * Resolves a graph label to text. It returns "ERROR" when no label exists at the index; otherwise
 * it reads the label's id as a DialogueSummaryIDNode and fetches the current-language string, or
 * the English one with forceEnglish. AbilityHub uses it to build affection statements.
 */
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Audio;
using BigOS.UiAnimations;
using BigOS.Utils;
using Medicine;
using UnityEngine.Rendering;
using XNode;
using Object = UnityEngine.Object;

public static class AnonHelper {
    public static string GetStringFromLabelGraph(int number, DTSGraph graph, VocabularyAccess vocabularyAccess, bool forceEnglish = false) {
        if (graph.GetLabel(number) == null) {
            return "ERROR";
        }

        if (!forceEnglish) {
            return vocabularyAccess.GetDialogueString((graph.GetLabel(number) as DialogueSummaryIDNode).id);
        }
        
        return vocabularyAccess.GetDialogueStringEnglish((graph.GetLabel(number) as DialogueSummaryIDNode).id);
    }
}
