/*
 * Turns a left-button mouse drag, measured in world space through cam, into a smoothed force
 * vector. Update records the press and the current pointer point. FixedUpdate moves lerpPlace
 * toward that point, treats the remaining gap as the raw drag, and eases currentDragForce toward
 * it before scaling it into outputValue. On release the tracked points are zeroed, so the force
 * decays back toward zero over the following fixed steps.
 */
using UnityEngine;

/// <summary>
/// Smooths mouse-drag motion into outputValue; a press is ignored while isBlocked, but a drag
/// already under way is still tracked until release.
/// </summary>
public class ScreenDrag : MonoBehaviour {

	[Header("Control")]
	public bool isBlocked;

	[Header("Dependencies")]
	[SerializeField] private Camera cam;

	[Header("Config")]
	[SerializeField] private bool logDebug;
	[SerializeField] private Vector2 adjustMultiplier = new Vector2(1,1);
	[SerializeField] private float speed;
	[SerializeField] private float drag;

	[Header("Dynamic")]
	[SerializeField] private bool leftButtonPressed;
	[SerializeField] private Vector2 pressedStartPlace;
	[SerializeField] private Vector2 pressedContinuusPlace;
	[SerializeField] private Vector2 lerpPlace;
	[SerializeField] private Vector2 offsetFromPressedPlace;
	[SerializeField] private float inertiaX;

	[Header("Output")]
	[SerializeField] private Vector2 currentDragForce;
	public Vector2 outputValue;
	void Update () {

		if(Input.GetMouseButtonDown(0) && !isBlocked){
			if(logDebug) Debug.Log("Dragging: pressed now");
			leftButtonPressed = true;
			// Puts lerpPlace on the press point, so the first offset of a new drag starts at zero
			// instead of jumping from a stale point.
			StopDrag();
		}

		if(Input.GetMouseButton(0) && leftButtonPressed){
			pressedContinuusPlace = cam.ScreenToWorldPoint(Input.mousePosition);
		}

		if( Input.GetMouseButtonUp(0)){
			leftButtonPressed = false;
			lerpPlace = Vector2.zero;
			pressedContinuusPlace = Vector2.zero;
			pressedStartPlace = Vector2.zero;
			if(logDebug) Debug.Log("Dragging: released now");
		}
	}

	void FixedUpdate(){
		// 1/speed is the fraction of the gap closed each fixed step, and Lerp clamps it to 1. With
		// speed 4, lerpPlace at 0 and the pointer at 8, lerpPlace becomes 2 and the offset is 6.
		lerpPlace = Vector2.Lerp(lerpPlace, pressedContinuusPlace, 1/speed);
		offsetFromPressedPlace = pressedContinuusPlace - lerpPlace;
		currentDragForce = Vector2.Lerp(currentDragForce, offsetFromPressedPlace, 1/drag);

		outputValue = currentDragForce * adjustMultiplier;
	}

	public void StopDrag() {
		pressedStartPlace = cam.ScreenToWorldPoint(Input.mousePosition);
		lerpPlace = pressedStartPlace;
		offsetFromPressedPlace = Vector2.zero;
	}

	/// <summary>
	/// Keeps the magnitude and points the horizontal drag right. The next FixedUpdate still eases
	/// it toward the current offset.
	/// </summary>
	public void SetDragToPositiveX() {
		currentDragForce = new Vector2(Mathf.Abs(currentDragForce.x), currentDragForce.y);
	}

	public void SetDragToNegativeX() {
		currentDragForce = new Vector2(-Mathf.Abs(currentDragForce.x), currentDragForce.y);
	}
}
