// BigOS save core: holds the current slot, loads it from and (while SaveAllowed) writes it to a JSON file.
using System.IO;
using Medicine;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace BigOS.SaveSystem
{
    [Register.Single]
    [DefaultExecutionOrder(-1)]
    public class SaveSystemCore : MonoBehaviour
    {
        public static bool SaveAllowed;

        public int slotIndex;
        public float autoSaveInterval = 10f;
        public PersistenceInitializationExtension initializationExtension;
        // Raised after a slot is loaded and its defaults are filled in.
        public UnityEvent afterSlotLoaded = new UnityEvent();
        public DataContainerGameplay currentSlot;
        // Only a loaded slot is ever written, so the in-memory defaults never overwrite a save.
        private bool slotLoaded;

        private string SlotPath => Path.Combine(Application.persistentDataPath, "Slot" + slotIndex + ".json");

        // Starts an unsaved slot from the scene's defaults, so Pers values work before the slot is loaded.
        void Awake()
        {
            currentSlot = new DataContainerGameplay();
            if (initializationExtension != null) initializationExtension.InitializeExternal(currentSlot);
        }

        void Start()
        {
            InvokeRepeating(nameof(Save), autoSaveInterval, autoSaveInterval);
        }

        // Called at scene start (TestSaveSystem): loads the slot; nothing is written until SaveAllowed.
        public void InitializeSave()
        {
            LoadCurrentSlot();
        }

        // Loads the slot file (a missing one gives a fresh slot), fills in defaults, tells the scene, then saves.
        public void LoadCurrentSlot()
        {
            currentSlot = File.Exists(SlotPath)
                ? JsonConvert.DeserializeObject<DataContainerGameplay>(File.ReadAllText(SlotPath))
                : new DataContainerGameplay();
            slotLoaded = true;
            Debug.Log("Loaded save slot " + SlotPath);
            if (initializationExtension != null) initializationExtension.InitializeExternal(currentSlot);
            afterSlotLoaded.Invoke();
            Save();
        }

        public void Save()
        {
            if (!SaveAllowed || !slotLoaded) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SlotPath, JsonConvert.SerializeObject(currentSlot, Formatting.Indented));
        }

        void OnApplicationQuit()
        {
            Save();
        }

        void OnEnable()
        {
            RuntimeHelpers.Singleton<SaveSystemCore>.RegisterInstance(this);
        }

        void OnDisable()
        {
            RuntimeHelpers.Singleton<SaveSystemCore>.UnregisterInstance(this);
        }
    }
}
