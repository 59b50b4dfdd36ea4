// BigOS's access to the current save slot for Pers values, custom pers lists and settings.
using System.Collections.Generic;
using Medicine;

namespace BigOS.SaveSystem
{
    public static class PersistenceManager
    {
        private static readonly HashSet<string> customKeys = new HashSet<string>();

        internal static DataContainer CurrentSlot
        {
            get
            {
                SaveSystemCore core = RuntimeHelpers.Singleton<SaveSystemCore>.GetInstance();
                return core == null ? null : core.currentSlot;
            }
        }

        // Keeps the pers if the current slot knows its key (a default or a written entry), else gives null.
        public static void RegisterPers<T>(ref T pers) where T : Pers
        {
            DataContainer slot = CurrentSlot;
            if (pers != null && (slot == null || !slot.Has(pers.key))) pers = null;
        }

        public static void CreatePersistence(CustomPers pers)
        {
            customKeys.Add(pers.key);
        }

        // The list stored under owner/name, or null (also for an owner never created).
        public static PersList<T> GetValue<T>(CustomPers owner, string name)
        {
            DataContainer slot = CurrentSlot;
            if (slot == null || !customKeys.Contains(owner.key)
                || !slot.TryGet(owner.key + "/" + name, out PersList<T> list) || list == null) return null;
            list.Name = name;
            return list;
        }

        public static void SetValue<T>(CustomPers owner, PersList<T> list, string name)
        {
            list.Name = name;
            CurrentSlot?.Set(owner.key + "/" + name, list);
        }

        public static bool GetBool(string key)
        {
            DataContainer slot = CurrentSlot;
            return slot != null && slot.TryGet(key, out bool value) && value;
        }
    }
}
