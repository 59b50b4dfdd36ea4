/*
 * Turns ability, interlocutor and affection indices into display strings by finding label nodes in
 * the assigned DTS graphs and resolving their ids through the vocabulary access, either in the
 * current language or in English. GetAffectionStatement joins several of these lookups into one
 * format string and fills its placeholder with the interlocutor's name. MassSwap and
 * LogDialogueStats walk the dialogue core's graphs, generating them first when fewer than three
 * are loaded, to rewrite dice-test parameters or to print usage counts to the Unity log. The
 * component registers itself as the singleton while enabled and runs before default-order scripts.
 */
using System.Linq;
using BigOS;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using BigOS.Localization;
using UnityEngine.SceneManagement;
using XNode;
using UnityEngine.EventSystems;
using BigOS.UiAnimations;
using BigOS.Utils;
using Medicine;

[DefaultExecutionOrder(-1)]
[Register.Single]
public class AbilityHub : MonoBehaviour {
    void OnEnable()
    {
        RuntimeHelpers.Singleton<AbilityHub>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<AbilityHub>.UnregisterInstance(this);
    }
    [Header("Graphs")]
    public DTSGraph abilityGraph;

    public DTSGraph interlocutorGraph;
    public DTSGraph affectionPositiveGraph;
    public DTSGraph affectionNegativeGraph;

    [Header("Dependencies")]
    [SerializeField]
    VocabularyAccess _vocabularyAccess;
    [SerializeField]
    DialogueCore _dialogueCore;
    [SerializeField]
    Level.LevelGatherer _levelGatherer;
    [Header("Curve")]
    public AnimationCurve curve;

    private void Start() {
    }
    
    /// <summary>
    /// Returns "ERROR" when the graph has no label at this index. Otherwise it reads the label as a
    /// DialogueSummaryIDNode and looks up its id in English.
    /// </summary>
    public string GetStringOfAbilityEnglish(int number) {
        if (abilityGraph.GetLabel(number) == null) {
            return "ERROR";
        }

        return _vocabularyAccess.GetDialogueStringEnglish((abilityGraph.GetLabel(number) as DialogueSummaryIDNode).id);
    }
    /// <summary>
    /// Does the same lookup as GetStringOfAbilityEnglish, but goes through the current-language
    /// vocabulary path.
    /// </summary>
    public string GetStringOfAbility(int number) {
        if (abilityGraph.GetLabel(number) == null) {
            return "ERROR";
        }

        return _vocabularyAccess.GetDialogueString((abilityGraph.GetLabel(number) as DialogueSummaryIDNode).id);
    }

    /// <summary>
    /// Interlocutors are found by matching each InterlocutorData node's index field, not through
    /// GetLabel, so the numbers need not follow node order. It returns "ERROR" when no node carries
    /// that index.
    /// </summary>
    public string GetStringOfInterlocutor(int number, bool forceEnglish = false) {
        var node = interlocutorGraph.GetAllNodesOfType<InterlocutorData>().FirstOrDefault(p => p.index == number);

        if (node == null) {
            return "ERROR";
        }

        if (!forceEnglish) {
            return _vocabularyAccess.GetDialogueString(node.id);
        }
        return _vocabularyAccess.GetDialogueStringEnglish(node.id);
    }

    public string GetStringOfAffection(int number, bool positive, bool forceEnglish = false) {
        // The same number can name different labels in the two graphs, so the sign flag is part of
        // the key.
        var dtsGraph = positive ? affectionPositiveGraph : affectionNegativeGraph;
        if (dtsGraph.GetLabel(number) == null) {
            return "ERROR";
        }

        if (!forceEnglish) {
            return _vocabularyAccess.GetDialogueString((dtsGraph.GetLabel(number) as DialogueSummaryIDNode).id);
        }

        return _vocabularyAccess.GetDialogueStringEnglish((dtsGraph.GetLabel(number) as DialogueSummaryIDNode).id);
    }

    public string GetAffectionStatement(AffectionNode affectionNode, bool forceEnglish = false) {
        var statWho = GetStringOfInterlocutor(affectionNode.AffectedGirl, forceEnglish);
        // The trailing scores text is always label 0 of the positive graph, whatever the sign of
        // scoreType.
        var statScores = AnonHelper.GetStringFromLabelGraph(0, affectionPositiveGraph, _vocabularyAccess, forceEnglish);
        // The sign of scoreType picks the graph and its absolute value picks the label. For
        // example, -3 reads label 3 of the negative graph, 3 reads label 3 of the positive graph,
        // and 0 falls to the negative graph.
        var statAbility = AnonHelper.GetStringFromLabelGraph(Mathf.Abs(affectionNode.scoreType), affectionNode.scoreType > 0 ? affectionPositiveGraph : affectionNegativeGraph, _vocabularyAccess, forceEnglish);
        // The joined ability and scores text is used as the format string, so a {0} in either
        // label becomes the interlocutor name. English puts the scores on a new line; other
        // languages put them after a space.
        if (forceEnglish) {
            return string.Format(statAbility + "\n" + statScores, statWho);
        }
        return string.Format(statAbility + " " + statScores, statWho);
    }

    public int GetDifficulty(DiceTest diceTest) {
        return diceTest.difficulty;
    }
    private void Update() {
    }



    [ContextMenu("MassSwap")]
    public void MassSwap() {
        // Generates the dialogue graphs when fewer than three are present, so the rewrite has a
        // populated list to walk.
        if (_dialogueCore.dtsGraphs.Count < 3) {
            _dialogueCore.GenerateDialoguesFromGraph();
        }

        foreach (var dtsGraph in _dialogueCore.dtsGraphs) {
            var nodes = dtsGraph.GetAllNodesOfType<DiceTest>();
            if (nodes == null) {
                continue;
            }
            foreach (var diceTest in nodes) {
                // Only dice tests with paramType 4 are changed, and they become 2; all other
                // values are left as they are.
                if (diceTest.paramType == 4) {
                    diceTest.paramType = 2;
                }
            }
        }
    }
    
    public void LogDialogueStats() {
        // Both arrays are indexed by paramType with 10 slots. The rows of perCharacter are the
        // graph-name letter position plus one, giving 21 rows.
        int[] total = new int[10];
        int[,] perCharacter = new int[21, 10];
        int affectionNodeCount = 0;
        string report = "Uses of abilities\n\nTotal used:\n\n";
        
        if (_dialogueCore.dtsGraphs.Count < 3) {
            _dialogueCore.GenerateDialoguesFromGraph();
        }
        
        // count affection nodes
        foreach (var dtsGraph in _dialogueCore.dtsGraphs) {
            var nodes = dtsGraph.GetAllNodesOfType<AffectionNode>();
            if (nodes == null) {
                continue;
            }
            foreach (var affectionNode in nodes) {
                affectionNodeCount++;
            }
        }
        foreach (var dtsGraph in _dialogueCore.dtsGraphs) {
            var nodes = dtsGraph.GetAllNodesOfType<DiceTest>();
            if (nodes == null) {
                continue;
            }
            foreach (var diceTest in nodes) {
                ++total[diceTest.paramType];
                // The graph name's first letter picks the row: its position in the 20-letter
                // string, plus one. A name starting with "A" counts in row 1 and one starting with
                // "C" in row 3. A letter not in the string gives -1 and lands in row 0, which the
                // per-character section never prints.
                int letterIndex = "ABCDEFGHIJKLMNOPRSTU".IndexOf(dtsGraph.name[0]);
                perCharacter[letterIndex + 1, diceTest.paramType] = perCharacter[letterIndex + 1, diceTest.paramType] + 1;
            }
        }

        // Only ability types 0 to 3 are reported, although the arrays hold 10 slots.
        for (int i = 0; i < 4; i++) {
            report += GetStringOfAbility(i) + ": " + total[i] + "\n";
        }

        report += "\nAffectionNodes in total = " + affectionNodeCount + "\n";

        report += "\nBy Character\n\n";
        var names = interlocutorGraph.GetInterlocutorNamesList();
        // Starts at 1 to match the +1 row offset, and labels row i with interlocutor i.
        for (int i = 1; i < names.Count; i++) {
            report += GetStringOfInterlocutor(i) + "\n";
            for (int j = 0; j < 4; j++) {
                report += GetStringOfAbility(j) + ": " + perCharacter[i, j] + "\n";
            }
        }
        
        report += "\nBy Graph\n\n";
        // Each graph line shows its name, the content of its first DialogueLabel in quotes, its
        // dice-test count and their ability names. Graphs with no labels are skipped even if they
        // contain dice tests.
        foreach (var dtsGraph in _dialogueCore.dtsGraphs) {
            var nodes = dtsGraph.GetAllNodesOfType<DiceTest>();
            string abilityNames = "";
            if (nodes != null) {
                foreach (var diceTest in nodes) {
                    abilityNames += " " + GetStringOfAbility(diceTest.paramType);
                }
            }
            var labels = dtsGraph.GetAllNodesOfType<DialogueLabel>();
            if (labels == null || labels.Count == 0) {
                continue;
            }
            report += dtsGraph.name + " \"" + labels[0].content + "\"" + (nodes != null ? " total: " + nodes.Count + (nodes.Count > 0 ? abilityNames : "") : " - no dice tests") + "\n";
        }
        
        Debug.Log(report);
    }

    [Header("Save")]
    PersIntList abilityParams = new("AbilitiesLevel");
    
    /// <summary>
    /// Pairs a character index with 10 ability slots, the same width as the count arrays above.
    /// </summary>
    public class CharacterAbilityStat {
        public int character;
        public int[] abilities = new int[10];
    }
}
