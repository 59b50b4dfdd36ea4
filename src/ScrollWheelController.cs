/*
 * Keeps an integer zoom step between 0 and maxValue, moved by one for each frame of wheel movement
 * unless blocked, and eases currentScrollWheelValue toward that step expressed as a 0 to 1
 * fraction. Start seeds the eased value with the fraction so it doesn't glide in from zero.
 */
using UnityEngine;
using BigOS;

public class ScrollWheelController : MonoBehaviour {
	
	public int CurrentDistance {
		get {
			return currentDistance;
		}
		set {
			currentDistance = value;
		}
	}
	[SerializeField] private int currentDistance = 5 ;
	[SerializeField] private int maxValue = 10 ;
	[SerializeField] private float speed = 1f;
	public float currentScrollWheelValue;
	public bool blockScrollWheel;

	private void Start() {
		currentScrollWheelValue = GetHardValue();
	}

	void Update () {

		if(!blockScrollWheel) {
			if(Input.GetAxis("Mouse ScrollWheel") > 0f ) {
				currentDistance ++;
			}

			if(Input.GetAxis("Mouse ScrollWheel") < 0f ) {
				currentDistance --;
			}
		}

		// The clamp also runs while the wheel is blocked, so a value written through
		// CurrentDistance is brought into range on the next frame.
		currentDistance = Mathf.Clamp(currentDistance, 0, maxValue);
	
		currentScrollWheelValue = BIGosUtils.SimpleTween(GetHardValue(), currentScrollWheelValue, speed);
		
	}

	public float GetHardValue() {
		// With currentDistance 5 and maxValue 10 this returns 0.5. GetZoomDistanceFraction
		// computes the same value.
		return (float)currentDistance/maxValue;
	}

	public void SetBlock(bool activeBlock) {
		blockScrollWheel = activeBlock;
	}

	public float GetZoomDistanceFraction() {
		return (float)currentDistance / maxValue;
	}

}
