/*
 * Binds a UI slider to a persisted float entry. Start registers the entry, copies its stored value
 * into the slider, then runs SliderValueChanged. That method writes the slider value back to the
 * entry and, depending on displayType, labels it as a percent or as a localised quality name.
 */
using UnityEngine;
using UnityEngine.UI;
using BigOS.SaveSystem;
using BigOS.Localization;
using Medicine;

public class SliderPersistenceLink : MonoBehaviour {
	
	public string entryName;
	[SerializeField] private Text textComponent;
	[SerializeField] private Slider slider;
	public DisplayType displayType;
	public bool playSoundAtSliderChange;
	private bool hasStarted;
	[Header("Runtime")]
	private PersFloat storageManagerLink;
	[Medicine.Inject.Single]
	private VocabularyAccess vocabularyAccess => RuntimeHelpers.Singleton<VocabularyAccess>.GetInstance();

	public enum Datatype {
		Int,
		Float
	}

	public enum DisplayType {
		None,
		Percent,
		Quality
	}

	private void Start() {
		Debug.Log("registering Pers in " + GetType() + " " + gameObject.name);
		storageManagerLink = new PersFloat(entryName);
		PersistenceManager.RegisterPers(ref storageManagerLink);
		hasStarted = true;
		// The explicit call below refreshes the label and writes the value back even when this
		// assignment leaves the value unchanged and the slider raises no change event.
		slider.value = storageManagerLink.value;
		SliderValueChanged();
	}

	private void Update() {
	}

	[ContextMenu("Refersh")]
	public void SliderValueChanged() {

		//Display
		if(displayType == DisplayType.Percent) {
			textComponent.text = StringUtils.FloatToPercent(slider.value);
		}
		if(displayType == DisplayType.Quality) {
			// Only quality levels 0 to 3 get a localised name; any other result keeps the
			// placeholder text.
			int quality = LocalQualitySettings.ConvertFloatQualityToIntQuality(slider.value);
			string quality_string = "XXX";
			if(quality == 0) {
				quality_string = vocabularyAccess.GetString(LocEnum_UIGeneral.QualitySetting_1);
			} else if(quality == 1) {
				quality_string = vocabularyAccess.GetString(LocEnum_UIGeneral.QualitySetting_2);
			} else if(quality == 2) {
				quality_string = vocabularyAccess.GetString(LocEnum_UIGeneral.QualitySetting_3);
			} else if(quality == 3) {
				quality_string = vocabularyAccess.GetString(LocEnum_UIGeneral.QualitySetting_4);
			} 
			textComponent.text = quality_string;
		}

		//Set
		storageManagerLink.value = slider.value;
	}
}
