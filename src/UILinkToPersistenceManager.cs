/*
 * Shows a persisted integer entry as text every frame. Without a LocalizationReporter the number
 * goes straight into the Text component. With one on the same object, the number fills one
 * formatting argument and the reporter reformats its text. Start fetches both components before
 * registering the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using BigOS.SaveSystem;
using BigOS.Localization;

public class UILinkToPersistenceManager : MonoBehaviour {
	public string entryName;
	Text textComponent;

	private PersInt storageManagerLink;
	[SerializeField] private int numberOfFormattingData = 0;
	private LocalizationReporter reporter;

	void Start () {
		textComponent = GetComponent<Text>();
		if(textComponent == null) {
			Debug.LogError(gameObject.name + "has no text - but it should be there");
		}
		reporter = GetComponent<LocalizationReporter>();
		AssignPersistenceEntries();
	}

	public void AssignPersistenceEntries() {
		storageManagerLink = new PersInt(entryName);
		PersistenceManager.RegisterPers(ref storageManagerLink);
		if(storageManagerLink == null) {
			Debug.LogError(gameObject.name + "has a wrong string");
		}
	}

	private void Update() {
		if(storageManagerLink != null) {
			if(!reporter) {
				textComponent.text = storageManagerLink.value.ToString();
				return;
			}
			// numberOfFormattingData picks which slot of the reporter's formatting data receives
			// the number; it is slot 0 by default.
			reporter.formattingData[numberOfFormattingData] = storageManagerLink.value.ToString();
			reporter.FormatText();
		}
	}
}
