/*
 * Keeps saved progress and derives the current level and message from it. RefreshSaveData resolves
 * the selected level name to a definition, its conversation graph and its saved LevelPers record.
 * GetCurrentMonoMessage then finds the saved message in that graph or falls back to the graph's
 * start, writing the choice back to the record, so RefreshSaveData must run first.
 */
using BigOS.SaveSystem;
using Medicine;
using System;
using System.Linq;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using BigOS.UIAnimations;
using UnityEngine;
using UnityEngine.UI;
using XNode;
using Debug = UnityEngine.Debug;

[Register.Single]
[DefaultExecutionOrder(-1)]
public class DialogueSave : MonoBehaviour
{
	#region HardSave
	[Space] [Header("HARD SAVE")]
	public LevelsPersData levelsPersData = new LevelsPersData("LevelsPersData");
	public PersString currentlySelectedLevel = new PersString("CurrentlySelectedLevel");
	public PersInt elapsedTime = new PersInt("ElapsedTime");
	public PersIntList abilityLevels = new PersIntList("AbilitiesLevel");
	#endregion
	[Header("EXTRAPOLATED FROM SAVE")]
	public LevelPers currentlevelPers;
	[Inject.Single] private DialogueSave _dialogueSave { get { return RuntimeHelpers.Singleton<DialogueSave>.GetInstance(); } }
	[Inject.Single] private LevelManager _levelManager { get { return RuntimeHelpers.Singleton<LevelManager>.GetInstance(); } }
	public DTSGraph currentGraph;
	public DTSGraph directionsGraph;
	public MonoMessage currentMonoMessage;
	public LevelDefinition currentDef;
	public int maxDirections;
	/// <summary>
	/// Reads and writes the zoom of the current level record, so it needs RefreshSaveData to have
	/// set currentlevelPers.
	/// </summary>
	public int currentZoom { get { return currentlevelPers.zoom; } set { currentlevelPers.zoom = value; } }
	public bool firstMessageLoaded;

	[Header("DEPENDENCIES")]
	public Level.GatheredLevels gatheredLevels;
	[Inject.Single] private DialogueView _dialogueView { get { return RuntimeHelpers.Singleton<DialogueView>.GetInstance(); } }
	[Inject.Single] private DialogueUI _dialogueUI { get { return RuntimeHelpers.Singleton<DialogueUI>.GetInstance(); } }

	[Header("Editor only debug")]
	[SerializeField] private Text whatPuzzleIsThis;

	public void Start () {
		maxDirections = directionsGraph.GetAllNodesOfType<DialogueLabel>().Count;
		// Adds one to elapsedTime every second after a one-second delay, so the saved value counts
		// seconds while this runs.
		InvokeRepeating(nameof(IncrementTime), 1f, 1f);

		whatPuzzleIsThis.gameObject.SetActive(false);
	}

	public void IncrementTime (){
		elapsedTime.value++;
	}

	public void Update(){
		UpdateDiagnostics();
	}

	public void RefreshSaveData() {
		// A name shorter than three characters is replaced by the start level.
		if (currentlySelectedLevel.value.Length < 3) {
			currentlySelectedLevel.value = "A 0 0";
		}
		// A name with no definition also falls back to the start level, as does "Finished" when no
		// level is available.
		currentDef = gatheredLevels.GetLevelDef(currentlySelectedLevel.value);
		if(currentDef == null && (String.CompareOrdinal(currentlySelectedLevel.value, "Finished") != 0 || _levelManager.GetListOfAvailableLevels().Count == 0))
        {
			Debug.LogError(currentlySelectedLevel.value + " this level does not have a graph, reverting to start level");
			currentDef = gatheredLevels.GetLevelDef("A 0 0");
			currentlySelectedLevel.value = "A 0 0";
        }

		// Reached only when some level is available, since otherwise the check above already
		// reverted to the start level; the first available level becomes the selection.
		if (String.CompareOrdinal(currentlySelectedLevel.value, "Finished") == 0) {
			LevelDefinition firstAvailableLevelDefinition = _levelManager.GetListOfAvailableLevels()[0];
			Debug.Log("Previously all levels have been finished but there is new one available this time around = "+firstAvailableLevelDefinition.name);
			currentlySelectedLevel.value = firstAvailableLevelDefinition.name;
			currentDef = firstAvailableLevelDefinition;
		}
		Debug.Log("Currently selected level is: " + currentlySelectedLevel.value);

		// Matches the exact name, ordinally. The result is null if no entry matches.
		currentlevelPers = levelsPersData.LevelPers.Where(p => String.CompareOrdinal(p.name, currentlySelectedLevel.value) == 0).FirstOrDefault();
		
		currentGraph = currentDef.conversationGraph;
		Debug.Log("refresh save data from " + currentDef.name);
	}

	public void RefreshMonoMessage() {
		currentMonoMessage = GetCurrentMonoMessage();
	}

	public void SetCameraDataToLevelDefinitions() {
		currentlevelPers.cameraPosX = currentDef.startViewData.x;
		currentlevelPers.cameraPosY = currentDef.startViewData.y;
		// The definition holds zoom as the z of a float vector; the cast truncates, so 2.9 becomes
		// 2.
		currentlevelPers.zoom = (int)currentDef.startViewData.z;
	}

	public MonoMessage GetCurrentMonoMessage() {
		// Do camera stuff
		if (!currentlevelPers.hasBeenOpened)
			SetCameraDataToLevelDefinitions();

		// Returns the MonoMessage whose id signature equals the one saved in the level record,
		// without changing the dialogue mode.
		foreach (Node node in currentGraph.nodes) {
			if (node is MonoMessage
			    && String.CompareOrdinal(((node as MonoMessage).id).ToSignature(), currentlevelPers.monoMessageID) == 0) {
				Debug.Log("current message: " + ((node as MonoMessage).id).ToSignature());
				return node as MonoMessage;
			}
		}
		// With no saved match, the next node after the first start is used and the mode follows
		// its type: a MonoMessage sets Dialogue, an Answer sets Answers, and an IfCulture node is
		// replaced by the node it resolves to while the mode stays as it was.
		firstMessageLoaded = true;
		DialogueNode startNode = currentGraph.GetStarts()[0].GetNextDialogueNode();
		if (startNode is IfCulture ifCulture) {
			startNode = ifCulture.GetIfCultureNode();
		}
		else if (startNode is MonoMessage) {
			_dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.Dialogue;
		}
		else if (startNode is Answer) {
			_dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.Answers;
		}
		else {
			Debug.LogError("Unrecognized Node attached to start");
		}

		MonoMessage startMessage = startNode as MonoMessage;
		// A start that leads to no message (an answer or any other node) leaves no current message.
		if (startMessage == null) return null;

		// Saving the signature lets the next call find this message in the loop above instead of
		// repeating the fallback.
		currentlevelPers.monoMessageID = startMessage.id.ToSignature();
		Debug.Log("start message: " + startMessage.id.ToSignature());
		return startMessage;
	}

	public void SetViewData() {
		// Copies the record's camera position and zoom back into the definition, the reverse of
		// SetCameraDataToLevelDefinitions.
		currentDef.SetStartViewData(currentlevelPers.cameraPosX, currentlevelPers.cameraPosY, currentlevelPers.zoom);
		Debug.Log("Set View data in " + currentDef.name + " to " + currentDef.startViewData);
	}

	public void UpdateDiagnostics() {
	}

	void OnEnable() {
		RuntimeHelpers.Singleton<DialogueSave>.RegisterInstance(this);
	}

	void OnDisable() {
		RuntimeHelpers.Singleton<DialogueSave>.UnregisterInstance(this);
	}
}
