/*
 * Writes a persisted integer entry into this object's Text component every frame.
 * AssignPersistenceEntries runs from Start and can be called again to register a changed
 * entryName. It fetches the Text and then registers the entry that Update reads.
 */
using UnityEngine;
using UnityEngine.UI;
using BigOS.SaveSystem;

public class UILinkToStorageManager : MonoBehaviour {
	public string entryName;
	Text textComponent;

	private PersInt storageManagerLink;
	
	void Start () {
		AssignPersistenceEntries();
	}

	public void AssignPersistenceEntries() {
		Debug.Log("registering Pers in " + GetType() + " " + gameObject.name);
		textComponent = GetComponent<Text>();
		if(textComponent == null) {
			Debug.LogError(gameObject.name + "has no text - but it should be there");
		}
		storageManagerLink = new PersInt(entryName);
		PersistenceManager.RegisterPers(ref storageManagerLink);
		if(storageManagerLink == null) {
			Debug.LogError(gameObject.name + "has a wrong string");
		}
	}

	private void Update() {
		textComponent.text = storageManagerLink.value.ToString();
	}
}
