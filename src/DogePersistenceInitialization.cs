/*
 * Passes the slot on to the base initializer cast with `as` to DataContainerGameplay, so a slot of
 * any other type arrives there as null.
 */
using UnityEngine;
using BigOS.SaveSystem;

public class DogePersistenceInitialization : PersistenceInitializationExtension {
	public override void InitializeExternal(DataContainer currentSlot) {
		base.InitializeExternal(currentSlot as DataContainerGameplay);
	}
}
