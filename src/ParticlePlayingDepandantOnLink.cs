/*
 * Plays a particle system while a persisted integer entry lies strictly between moreThan and
 * lessThan, and stops it otherwise. The entry is registered once in Start and then read every
 * frame.
 */
using UnityEngine;
using BigOS.SaveSystem;

public class ParticlePlayingDepandantOnLink : MonoBehaviour {
	private PersInt storageManagerLink;
	public string entryName;
	public ParticleSystem particleSystem;
	public int lessThan = 99999;
	public int moreThan;

	void Start () {
		Debug.Log("registering Pers in " + GetType() + " " + gameObject.name);
		storageManagerLink = new PersInt(entryName);
		PersistenceManager.RegisterPers(ref storageManagerLink);
		if(storageManagerLink == null) {
			Debug.LogError(gameObject.name + "has a wrong string");
		}
	}
	
	private void Update() {
		// Both bounds are exclusive: with the defaults 0 and 99999, a value of 0 stops the
		// particles and 1 plays them.
		if(storageManagerLink.value > moreThan && storageManagerLink.value < lessThan) {
			if(!particleSystem.isPlaying) {
				particleSystem.Play();
			}
		} else {
			particleSystem.Stop();
		}
	}
}
