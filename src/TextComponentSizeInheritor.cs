/*
 * Places this RectTransform directly below the referenced text by moving it down by the text's
 * preferred height.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextComponentSizeInheritor : MonoBehaviour {
	
	[SerializeField] private Text text;

	private void Start() {
	}

	[ContextMenu("Refresh")]
	public void Refresh() {
		// A preferred height of 40 gives an anchored position of (0, -40).
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-LayoutUtility.GetPreferredHeight(text.GetComponent<RectTransform>()));
		Canvas.ForceUpdateCanvases();
	}

	void Update() {
	}
}
