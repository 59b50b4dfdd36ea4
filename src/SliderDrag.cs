/*
 * Logs a message when a pointer pressed on this object is released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SliderDrag : MonoBehaviour, IPointerUpHandler {

	public void OnPointerUp (PointerEventData eventData)
	{
		Debug.Log ("Sliding finished");
	}
}
