/*
 * Runs one-shot UI tutorials from a queue and records which have been seen in a persisted list of
 * booleans. RefreshAtStartOfLevel registers that list, copies its flags onto each
 * TutorialDefinition, empties the queue, and gathers every DisableObjectIfTutorialNotFulfilled in
 * the scene to show or hide. Callers enqueue through MaybeRunTutorial. Update starts the queue
 * head while isPossibilityToRunTutorial is set, marking it done at once, and the close-button
 * routine ends it and lets the next one start. Definitions are found by
 * TutorialDefinitionsEnum.GetIndex, so the order of tutorials must match those indices and the
 * persisted list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using BigOS;
using BigOS.SaveSystem;
using Medicine;
using System.Linq;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last instance to wake holds it.
	/// </summary>
	private static TutorialManager instance;

	[Header("Setup")]
	[SerializeField] private float timeToActivateCloseButton;
	[Header("Runtime")]
	[SerializeField] private bool isCloseButtonActive;
	[SerializeField] private int currentTutorialIndex;
	[SerializeField] private List<TutorialDefinitionsEnum> tutorialQueue;
	[SerializeField] private bool isPossibilityToRunTutorial;
	[SerializeField] private PersBool showTutorialPers =  new PersBool("TutorialEnabled");
	[SerializeField] private PersBoolList tutorialDataPers =  new PersBoolList("TutorialData");
	/// <summary>
	/// Last seen value of showTutorialPers. It starts true, so a setting that is false at startup
	/// counts as a change on the first Update and shows all gated objects.
	/// </summary>
	private bool persTutorialBoolDelta = true;

	/// <summary>
	/// Shared by every instance; set when a tutorial starts and cleared only after the close
	/// routine's delay.
	/// </summary>
	private static bool isAnyTutorialRunning;
	public static bool IsAnyTutorialRunning {
		get {
			return isAnyTutorialRunning;
		}
	}

	[Header("Dependencies")]
	[SerializeField] private RectTransform overlayCloseButton;
	[SerializeField] private UIAnimator closeButton;
	public PersBoolList tutorialData;

	[Header("Tutorial List")]
	public List<TutorialDefinition> tutorials;

	[Header("Choose for Debug")]
	public TutorialDefinitionsEnum debugTutorial;
	[SerializeField] private TutorialDefinition currentTutorial;
	
	[Header("Choose for Debug")]
	public List<DisableObjectIfTutorialNotFulfilled> disableObjectIfTutorialNotFulfilledObjects;

	[Header("PersistenceCheck")]
	public PersIntList TestIntList;
	public PersString TestString;

	private void Start() {
		overlayCloseButton.gameObject.SetActive(false);
	}

	public void RefreshAtStartOfLevel() {
		PersistenceManager.RegisterPers<PersBoolList>(ref tutorialData);
		tutorialQueue = new List<TutorialDefinitionsEnum>();
		CheckDoneTutorials();
		disableObjectIfTutorialNotFulfilledObjects = FindObjectsOfType<DisableObjectIfTutorialNotFulfilled>(true).ToList();
		ActivateObjectsDisabledByTutorialMaybe();
	}

	private void Awake() {
		instance = this;
	}

	void Update() {
		// The head stays in the queue while it runs. The false written by ActivateTutorial stops
		// it from restarting each frame, and CloseAllTutorialsRoutine removes it.
		if(tutorialQueue.Count > 0 && isPossibilityToRunTutorial) {
			ActivateTutorial(tutorialQueue[0], true);
		}
		ListenToTutorialInactivation();
	}

	private void CheckDoneTutorials() {
		for(int i = 0; i < tutorials.Count ; i++) {
			// Index i in tutorialData and in tutorials refers to the same tutorial, so
			// tutorialData needs at least as many entries as tutorials.
			if(tutorialData.value[i]) {
				tutorials[i].done = true;
			} else {
				tutorials[i].done = false;
			}
		}
	}

	public void MaybeRunTutorial(TutorialDefinitionsEnum tutorial) {
		// With tutorials switched off nothing is queued, and every gated object is shown.
		if(! showTutorialPers.value) {
			InactivateAllTutorials();
			return;
		}
		TutorialDefinition tutorialDef = tutorials[tutorial.GetIndex()];
		
		if(!tutorialDef.done) {
			// A tutorial with a requirement is queued only once its required tutorial is done.
			// Until then the call does nothing, and a later call has to try again.
			if(tutorialDef.requirement != null && tutorialDef.requirement.requiresTutorial) {
				if(tutorials[tutorialDef.requirement.requiredTutorial.GetIndex()].done) {
					Debug.Log("Adding Tutorial: " + tutorial.ToString() + " to queue - because it has fulfilled the requirement");
					AddToTutorialQueue(tutorial);
				}
			} else {
				Debug.Log("Adding Tutorial: " + tutorial.ToString() + " to queue");
				AddToTutorialQueue(tutorial);
			}
		}
	}

	private void ListenToTutorialInactivation() {
		if(showTutorialPers.value != persTutorialBoolDelta) {
			InactivateAllTutorials();
		}
		persTutorialBoolDelta = showTutorialPers.value;
	}

	private void InactivateAllTutorials() {
		ActivateObjectsDisabledByTutorialMaybe();
	}

	private void AddToTutorialQueue(TutorialDefinitionsEnum tutorial) {
		// A tutorial already waiting is not added twice.
		if(!tutorialQueue.Contains(tutorial)) {
			tutorialQueue.Add(tutorial);
		}
	}

	private void ActivateTutorial(TutorialDefinitionsEnum tutorial, bool state) {
		// Starting a tutorial withdraws permission to run, so Update won't restart it. Calling
		// with false, as DeactivateTrigger does, grants it again.
		isPossibilityToRunTutorial = !state;
		
		closeButton.SetEnabled(state);

		currentTutorial = tutorials[tutorial.GetIndex()];
		// IndexOf returns the first position that holds this definition.
		currentTutorialIndex = tutorials.IndexOf(currentTutorial);
		
		if(state) {
			isAnyTutorialRunning = true;
			StartCoroutine(ActivateCloseButtonWithDelayRoutine());
			// The tutorial is marked done in memory and in the persisted list as soon as it is
			// shown, so closing it early still counts as seen.
			tutorials[currentTutorialIndex].done = true;
			tutorialData.value[currentTutorialIndex] = true;

			currentTutorial.nest.gameObject.SetActive(true);
			foreach(UIAnimator uiAnim in currentTutorial.nest.animators) {
				if(uiAnim != null) {
					uiAnim.gameObject.SetActive(state);
					uiAnim.SetEnabled(state);
				}
			}
			// Runs after the done flag is set, so objects gated on this tutorial appear together
			// with it.
			ActivateObjectsDisabledByTutorialMaybe();
			ResizeRect(ref overlayCloseButton, currentTutorial.exitButton);

			ResizeRect(ref overlayCloseButton, currentTutorial.exitButton);
			
			// Invoked by method name after half a second, so renaming SetActiveOverlay silently
			// stops the overlay from appearing.
			Invoke("SetActiveOverlay", 0.5f);
		}
		currentTutorial.nest.Active = state;
	}

	private IEnumerator ActivateCloseButtonWithDelayRoutine() {
		// Until this delay passes, CloseAllTutorialsButton ignores presses.
		yield return new WaitForSeconds(timeToActivateCloseButton);
		isCloseButtonActive = true;
	}

	public void CloseAllTutorialsButton() {
		if(isCloseButtonActive) {
			StartCoroutine(CloseAllTutorialsRoutine());
		}
	}

	/// <summary>
	/// Hides every nest, waits 0.25 seconds, then drops the queue head and allows the next queued
	/// tutorial to start on a later Update.
	/// </summary>
	private IEnumerator CloseAllTutorialsRoutine() {
		foreach(TutorialDefinition tDef in tutorials) {
			tDef.nest.Active = false;
		}
		isCloseButtonActive = false;

		closeButton.SetEnabled(false);

		yield return new WaitForSeconds(0.25f);
		if(tutorialQueue.Count > 0) {
			tutorialQueue.RemoveAt(0);
		}
		isPossibilityToRunTutorial = true;
		isAnyTutorialRunning = false;
	}

	public void ActivateTrigger() {
		ActivateTutorial(debugTutorial, true );
	}

	public void DeactivateTrigger() {
		ActivateTutorial(debugTutorial, false );
	}

	public void HideAllTutorials() {
		foreach(TutorialDefinition tDef in tutorials) {
			tDef.nest.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With tutorials on, each gated object is shown only if its tutorial is done; with tutorials
	/// off, all of them are shown.
	/// </summary>
	public void ActivateObjectsDisabledByTutorialMaybe() {
		foreach(var disablerObject in disableObjectIfTutorialNotFulfilledObjects) {
			if(showTutorialPers.value) {
				int index = disablerObject.tutorialDef.GetIndex();
			
				if(tutorials[index].done) {
					disablerObject.gameObject.SetActive(true);
				} else {
					disablerObject.gameObject.SetActive(false);
				}
			} else {
				disablerObject.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Copies position, anchors, offsets, pivot and scale from usedRect, so the overlay lands
	/// exactly over the tutorial's exit button.
	/// </summary>
	static public void ResizeRect(ref RectTransform transformedRect, RectTransform usedRect) {
		transformedRect.localPosition  = usedRect.localPosition;
		transformedRect.anchoredPosition = usedRect.anchoredPosition;
		transformedRect.anchorMax  = usedRect.anchorMax;
		transformedRect.anchorMin  = usedRect.anchorMin;
		transformedRect.offsetMax  = usedRect.offsetMax;
		transformedRect.offsetMin  = usedRect.offsetMin;
		transformedRect.pivot  = usedRect.pivot;
		transformedRect.localScale = usedRect.localScale;
	}

	/// <summary>
	/// Fires the current tutorial's event, then hides the overlay, the close button and the
	/// tutorial's nest.
	/// </summary>
	public void ExitTurorialEvent() {
		Debug.Log("Tutorial Progress Tick");
		overlayCloseButton.gameObject.SetActive(false);
		currentTutorial.eventtoFire.Invoke();
		closeButton.SetEnabled(false);
		currentTutorial.nest.SetEnabled(false);
	}

	public void SetActiveOverlay() {
		overlayCloseButton.gameObject.SetActive(true);
	}

	[System.Serializable]
	public class TutorialDefinition : EnumGenParent {
		public bool done;
		public UIAnimatorHub nest;
		public Requirement requirement;
		[System.Serializable]
		public class Requirement {
			public bool requiresTutorial;
			public TutorialDefinitionsEnum requiredTutorial;
		}
		public UnityEvent eventtoFire;
		public RectTransform exitButton;
	}
}
