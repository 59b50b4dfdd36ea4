/*
 * Marks an object that TutorialManager shows or hides according to whether tutorialDef is done.
 */
using UnityEngine;

public class DisableObjectIfTutorialNotFulfilled : MonoBehaviour {
	
	public TutorialDefinitionsEnum tutorialDef;
}
