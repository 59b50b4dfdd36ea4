/*
 * Lets the player step through the display's supported resolutions and apply one, fullscreen or
 * windowed according to the persisted WindowedMode flag. It also sets vsync from the persisted
 * VSync flag. The chosen index is saved to PlayerPrefs only when a resolution is applied; browsing
 * with the next and previous methods only updates the label.
 */
using System.Collections.Generic;
using BigOS;
using BigOS.SaveSystem;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class WindowedModeComponent : MonoBehaviour {
	
	[SerializeField] private Text resolutionUIText;
	private const string RESOLUTION_PREF_KEY = "resolution";

	private List<Resolution> resolutions;
	private int currentResolutionIndex;

	private void Start() {
		resolutions = Screen.resolutions.ToList();
		// With no saved index, the default is the second-last entry; with 5 resolutions that is
		// index 3. The clamp below pulls a saved index back into range if the list has shrunk, and
		// with a single resolution turns the default of -1 into 0.
		currentResolutionIndex = PlayerPrefs.GetInt(RESOLUTION_PREF_KEY, resolutions.Count - 2);
		currentResolutionIndex = Mathf.Clamp(currentResolutionIndex, 0, resolutions.Count - 1);
		SetCurrentResText();
		Refersh();
	}

	private void Update() {
	}

	public void PrintResolutions() {
		foreach(Resolution res in Screen.resolutions) {
			Debug.Log("resolution " + res );
		}
	}

	public void Refersh() {
		//Set vsync
		if(PersistenceManager.GetBool("VSync")) {
			QualitySettings.vSyncCount =  1;
		} else {
			QualitySettings.vSyncCount =  0;
		}
	}

	public void SetCurrentResText() {
		SetResoluitonText(resolutions[currentResolutionIndex]);
	}

	public void SetResoluitonText(Resolution resolution) {
		resolutionUIText.text = resolution.width.ToString() + " x " + resolution.height.ToString();
	}

	public void SetNextResolution() {
		// Changes only the index and the label. Nothing is applied or saved until
		// ApplyCurrentResolution runs.
		currentResolutionIndex = BIGosUtils.GetNextWrapperIndex<Resolution>(resolutions, currentResolutionIndex);
		SetResoluitonText(resolutions[currentResolutionIndex]);
		Debug.Log("res = " + resolutions[currentResolutionIndex]);
	}

	public void SetPrevioustResolution() {
		currentResolutionIndex = BIGosUtils.GetPreviousWrapperIndex<Resolution>(resolutions, currentResolutionIndex);
		SetResoluitonText(resolutions[currentResolutionIndex]);
		Debug.Log("res = " + resolutions[currentResolutionIndex]);
	}

	/// <summary>
	/// The index saved to PlayerPrefs is always currentResolutionIndex, whichever resolution is
	/// passed in.
	/// </summary>
	public void ApplyCurrentResolution(Resolution resolution) {
		bool fullscreen = !PersistenceManager.GetBool("WindowedMode");
		SetResoluitonText(resolution);
		Screen.SetResolution(resolution.width, resolution.height, fullscreen);
		// The mode is set again after SetResolution: ExclusiveFullScreen when WindowedMode is
		// false, Windowed otherwise.
		Screen.fullScreen = fullscreen;
		if(fullscreen) {
			Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
			Debug.Log("Resolution is fullscreen");
		} else {
			Screen.fullScreenMode = FullScreenMode.Windowed;
			Debug.Log("Resolution is windowed");
		}
		PlayerPrefs.SetInt(RESOLUTION_PREF_KEY, currentResolutionIndex);
	}

	public void ApplyCurrentResolution() {
		ApplyCurrentResolution(resolutions[currentResolutionIndex]);
	}
}
