// BigOS hook that prepares a new or loaded slot: it gives the slot the scene's default entries it lacks.
using UnityEngine;

namespace BigOS.SaveSystem
{
    public class PersistenceInitializationExtension : MonoBehaviour
    {
        // Default entries of a slot (e.g. one bool per girl folder, volumes); the scene fills them with Set.
        public DataContainerGameplay defaults = new DataContainerGameplay();

        public virtual void InitializeExternal(DataContainer currentSlot)
        {
            if (currentSlot != null) currentSlot.FillMissing(defaults);
        }
    }
}
