/*
 * Drives a zoom value from the mouse wheel, keeps the step in the shared DialogueSave.currentZoom,
 * and exposes the result through GetCurrentZoomValue. Each frame, Refresh returns early while the
 * card or diagnostics animators are active, the level selector flag is set, dialogue navigation is
 * blocked, or a Ctrl, Alt or Shift key is held. For a dialogue whose view is locked in SFW mode
 * and whose nudity bundle isn't loaded, the value is set straight to the dialogue's start zoom.
 * Otherwise the step is clamped, normalised, shaped by Curve, mapped between the two ends of
 * maxMinFinalValue and eased toward.
 */
using UnityEngine;
using BigOS;
using Medicine;


public class ScrollWheelZoomMark2 : MonoBehaviour {
	
	[Header("Config")]
	[SerializeField] private int maxZoomStep;
	[SerializeField] private AnimationCurve Curve;
	[SerializeField] private Vector2 maxMinFinalValue;
	[Header("Dynamic")]
	[SerializeField] private bool blockScrollWheel;

	[SerializeField] private float speed = 4f;
	[SerializeField] private float hardValue;
	[SerializeField] private float curvedValue;
	[SerializeField] private float currentScrollWheelValue;
	[SerializeField] private float targetScrollWheelValue;
	[Header("Dependencies")]
	[SerializeField] private DialogueSave _dialogueSave;
	[SerializeField] private LevelSelectorViewModel _levelSelectorViewModel;
	public DialogueView DialogueView;
	[Medicine.Inject.Single] private DialogueDiagnosticsManager _dialogueDiagnosticsManager => RuntimeHelpers.Singleton<DialogueDiagnosticsManager>.GetInstance();
	[Medicine.Inject.Single] private CollectibleCardsUI _collectibleCardsUI => RuntimeHelpers.Singleton<CollectibleCardsUI>.GetInstance();
	private AssetBundleImportManager _assetBundleImportManager;

	private void Start() {
	}

	private void Update() {
		Refresh();
	}

	public void Refresh() {
		// Looked up lazily and retried every frame until found. While it is missing, the SFW lock
		// below is skipped.
		if(_assetBundleImportManager == null) {
			_assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();
		}
		if(_collectibleCardsUI.mainAnimator.active) {
			return;
		}
		if(_dialogueDiagnosticsManager.mainAnimator.active) {
			return;
		}
		if(_levelSelectorViewModel.contains6) {
			return;
		}
		if(DialogueView.IsNavigationBlocked()) {
			return;
		}
		if(_dialogueSave.currentDef != null) {
			if(_dialogueSave.currentDef.viewLockedinSFW && _assetBundleImportManager && !_assetBundleImportManager.IsLoaded(AssetBundleEnum.nudity)){
				// Uses the dialogue's start zoom divided by maxZoomStep in place of the saved
				// step, and assigns the result directly, without easing.
				currentScrollWheelValue = Mathf.Lerp(maxMinFinalValue.x, maxMinFinalValue.y, Curve.Evaluate(_dialogueSave.currentDef.startViewData.z / maxZoomStep));
					return;
			}
		}
		
		if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) ||
			Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt) ||
			Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
			return;
		}
		if(!blockScrollWheel) {
			// Wheel up lowers the step and wheel down raises it, the reverse of
			// ScrollWheelController.
			if(Input.GetAxis("Mouse ScrollWheel") > 0f ) {
				_dialogueSave.currentZoom --;
			}

			if(Input.GetAxis("Mouse ScrollWheel") < 0f ) {
				_dialogueSave.currentZoom ++;
			}
		}

		_dialogueSave.currentZoom = Mathf.Clamp(_dialogueSave.currentZoom, 0, maxZoomStep);
	
		hardValue = GetHardValue(_dialogueSave.currentZoom);
		curvedValue = Curve.Evaluate(hardValue);
		// With maxZoomStep 4 and step 1, hardValue is 0.25. If Curve returns 0.25 there and
		// maxMinFinalValue is (10, 2), the target is 8.
		targetScrollWheelValue = Mathf.Lerp(maxMinFinalValue.x, maxMinFinalValue.y, curvedValue);
		currentScrollWheelValue = BIGosUtils.SimpleTween(targetScrollWheelValue, currentScrollWheelValue, speed);
		
	}

	public float GetHardValue(int currentZoom) {
		return (float)currentZoom/maxZoomStep;
	}

	public void SetBlock(bool activeBlock) {
		blockScrollWheel = activeBlock;
	}

	public float GetCurrentZoomValue() {
		return currentScrollWheelValue;
	}
	
}
