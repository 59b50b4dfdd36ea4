/*
 * Debug window, toggled with Ctrl+Shift+D, that lists the messages of one dialogue graph as pooled
 * buttons and loads a chosen message into the live dialogue view. Start keeps only graphs whose
 * names resolve to an enabled level definition, and PressingLeft and PressingRight cycle through
 * that list with wraparound. The selected graph name and message signature live in the
 * DiagnosticsSave asset. Refresh rebuilds the window from that asset, so each change writes the
 * asset first and then calls Refresh.
 */
using System.Collections.Generic;
using System.Linq;
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using Medicine;
using UnityEngine;
using UnityEngine.UI;

[Register.Single]
[DefaultExecutionOrder(-1)]
public class DialogueDiagnosticsManager : MonoBehaviour
{
    void OnEnable()
    {
        RuntimeHelpers.Singleton<DialogueDiagnosticsManager>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<DialogueDiagnosticsManager>.UnregisterInstance(this);
    }
    [Header("Dependencies")] public UIAnimator mainAnimator;
    public BigosPool buttonPool;
    public DiagnosticsSave _diagnosticsSave;

    [Header("UI Setup")] public bool pressingLeft;
    [Header("UI Setup")] public bool pressingRight;
    public Text headerText;

    [Header("Gameobjects")] public GameObject contentParent;

    [Header("ingame")] public List<DTSGraph> allDialogueGraphs;
    public DTSGraph currentGraph;
    public MonoMessage currentMessage;

    [Inject.Single] public DialogueCore _dialogueCore => RuntimeHelpers.Singleton<DialogueCore>.GetInstance();
    [Inject.Single] public DialogueView _dialogueView => RuntimeHelpers.Singleton<DialogueView>.GetInstance();
    [Inject.Single] public LevelManager _levelManager => RuntimeHelpers.Singleton<LevelManager>.GetInstance();

    [Inject.Single] public DefInt3Helper _DefInt3Helper => RuntimeHelpers.Singleton<DefInt3Helper>.GetInstance();

    [Inject.Single] private DialogueSave _dialogueSave => RuntimeHelpers.Singleton<DialogueSave>.GetInstance();

    private void Start()
    {
        allDialogueGraphs = _dialogueCore.GetJustDialogues();
        //remove disabled dialogues

        for (var i = allDialogueGraphs.Count - 1; i >= 0; i--)
        {
            // The loop runs backwards so RemoveAt does not shift entries still to be checked. A
            // graph is dropped when its name does not parse to an existing definition, or when
            // that definition is disabled.
            var def = _DefInt3Helper.GetLevelDefFromName(allDialogueGraphs[i].name);
            if (def)
            {
                if (def.disableLevel)
                    allDialogueGraphs.RemoveAt(i);
            }
            else
            {
                allDialogueGraphs.RemoveAt(i);
            }
        }
    }

    private void Update()
    {
        //enebling-disabling - shortcut CTRL + SHIFT + D
        if (Input.GetKeyDown(KeyCode.D) &&
            Input.GetKey(KeyCode.LeftControl) &&
            Input.GetKey(KeyCode.LeftShift))
        {
            // Refresh runs only on opening, so the window shows the saved selection each time it
            // appears.
            if (!mainAnimator.active)
            {
                mainAnimator.SetEnabled(true);
                Refresh();
                Debug.Log("Dialogue Diagnostics Enabled");
            }
            else
            {
                mainAnimator.SetEnabled(false); //ui
                Debug.Log("Dialogue Diagnostics Disabled");
            }
        }
    }


    public void PressingLeft()
    {
        Debug.Log("PressingLeft()");
        // If currentGraph is not in the filtered list, IndexOf gives -1, which also steps to the last.
        var index = allDialogueGraphs.IndexOf(currentGraph);
        // Index 0 wraps to the last graph; with five graphs, 0 becomes 4.
        if (index <= 0)
            index = allDialogueGraphs.Count - 1;
        else
            index--;
        currentGraph = allDialogueGraphs[index];
        // Only the name is stored, and Refresh looks the graph up again by it.
        _diagnosticsSave.currentlySelectedLevel = currentGraph.name;
        Refresh();
    }

    public void PressingRight()
    {
        Debug.Log("PressingRight()");
        var index = allDialogueGraphs.IndexOf(currentGraph);
        // The last graph wraps to 0. A currentGraph missing from the list gives IndexOf -1, which
        // increments to 0, the first graph.
        if (index == allDialogueGraphs.Count - 1)
            index = 0;
        else
            index++;
        currentGraph = allDialogueGraphs[index];
        _diagnosticsSave.currentlySelectedLevel = currentGraph.name;
        Refresh();
    }


    public void Refresh()
    {
        Debug.Log("Refreshing Dialogue Diagnostics Window");


        //set currently selected graph and mono Message
        currentGraph = _dialogueCore.GetGraphWithThisName(_diagnosticsSave.currentlySelectedLevel);
        // A saved name that resolves to no graph resets the selection to "A 0 0" and looks it up
        // again. That graph must exist, because currentGraph is used below with no further null
        // check.
        if (currentGraph == null) _diagnosticsSave.currentlySelectedLevel = "A 0 0";
        currentGraph = _dialogueCore.GetGraphWithThisName(_diagnosticsSave.currentlySelectedLevel);

        currentMessage = _dialogueCore.GetMonoMessage(_diagnosticsSave.currentlySelectedSignature);
        // The first message after the graph start is the fallback selection when the saved
        // signature no longer resolves; a start that leads to no message leaves none selected.
        var firstMono = (currentGraph.GetStart().GetNextDialogueNode() as MonoMessage);
        if (currentMessage == null && firstMono != null)
        {
            _diagnosticsSave.currentlySelectedSignature = firstMono.id.ToSignature();
            currentMessage = _dialogueCore.GetMonoMessage(_diagnosticsSave.currentlySelectedSignature);
        }

        //release everything from the pool

        buttonPool.ReleaseAllHeldObjects();


        // The pool is released first, and a new button is taken for each message of the current
        // graph.
        headerText.text = currentGraph.name;

        var allMonoMessages =
            currentGraph.GatherMonoMessagesForDiagnostics();
        // buttonId counts only non-null messages, so the numbering runs 1, 2, 3 with no gaps for
        // null entries.
        var buttonId = 0;
        foreach (var mono in allMonoMessages)
        {
            if (mono != null)
            {
                buttonId++;
                var newButton = buttonPool.GetObject();
                var diagScript = newButton.GetComponent<DialogueDiagnosticsButton>();

                var signature = mono.GetIDS();

                // First throws when no InterlocutorData has the message's interlocutor index, so
                // every listed message must point at an existing interlocutor.
                var interlocutor =
                    _dialogueCore.interlocutorsGraph.GetAllNodesOfType<InterlocutorData>()
                        .First(p => p.index == mono.interlocutor);
                diagScript.Init(mono, buttonId, interlocutor.miniaturePortrait, interlocutor.color);
                diagScript.transform.SetParent(contentParent.transform);
                newButton.name = "Diag Button " + signature;
                diagScript.selectionMarker.SetActive(false);

                // Each marker is switched off first, then on only for the button whose message id
                // equals the current message's id.
                if (currentMessage != null && currentMessage.GetID() == mono.id) diagScript.selectionMarker.SetActive(true);
            }
        }
    }


    public void MarkThisMessageAsSelectedNow(MonoMessage mono)
    {
        // Choosing the already selected message returns here, so the dialogue view is not
        // reloaded.
        if (currentMessage == mono) return;
        currentMessage = mono;
        _diagnosticsSave.currentlySelectedSignature = mono.GetIDS();
        // Children without a DialogueDiagnosticsButton are skipped.
        foreach (Transform child in contentParent.transform)
        {
            var diagScript = child.gameObject.GetComponent<DialogueDiagnosticsButton>();
            if (diagScript)
            {
                if (currentMessage.GetID() == diagScript._monoMessage.id)
                    diagScript.selectionMarker.SetActive(true);
                else
                    diagScript.selectionMarker.SetActive(false);
            }
        }

        //now simulate selecting this message

        _dialogueSave.currentlySelectedLevel.value = mono.graph.name;
        // The view calls come last, after the level name and the message id have been written to
        // the dialogue save.
        _dialogueSave.RefreshSaveData();
        _dialogueSave.currentlevelPers.monoMessageID = mono.GetIDS();
        _dialogueView.ShowCharacterFromSaveData(true);
        _dialogueView.LoadFromSaveData();
    }
}
