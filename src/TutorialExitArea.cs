/*
 * Component with empty Start and Update, holding no state.
 */
using UnityEngine;

public class TutorialExitArea : MonoBehaviour {
	
	private void Start() {
	}

	void Update() {
	}
}
