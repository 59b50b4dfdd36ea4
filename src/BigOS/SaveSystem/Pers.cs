// BigOS save values: each Pers reads and writes the current slot by its key whenever it is accessed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BigOS.SaveSystem
{
    [Serializable]
    public abstract class Pers
    {
        public string key = "";

        protected Pers(string key)
        {
            this.key = key ?? "";
        }
    }

    [Serializable]
    public abstract class Pers<T> : Pers
    {
        protected Pers(string key) : base(key) { }

        // What a key with no stored entry reads as.
        protected virtual T Empty() => default;

        public T value
        {
            get
            {
                DataContainer slot = PersistenceManager.CurrentSlot;
                if (slot == null) return Empty();
                if (!slot.TryGet(key, out T stored))
                {
                    stored = Empty();
                    // A new list is stored at once, so mutating it in place persists.
                    if (stored is IList) slot.Set(key, stored);
                }
                return stored;
            }
            set { PersistenceManager.CurrentSlot?.Set(key, value); }
        }

        // Logs that print a Pers show its stored value.
        public override string ToString() => Convert.ToString(value);
    }

    [Serializable] public class PersInt : Pers<int> { public PersInt(string key) : base(key) { } }

    [Serializable] public class PersBool : Pers<bool> { public PersBool(string key) : base(key) { } }

    [Serializable] public class PersFloat : Pers<float> { public PersFloat(string key) : base(key) { } }

    [Serializable]
    public class PersString : Pers<string>
    {
        public PersString(string key) : base(key) { }
        protected override string Empty() => "";
    }

    [Serializable]
    public class PersIntList : Pers<List<int>>
    {
        public PersIntList(string key) : base(key) { }
        protected override List<int> Empty() => new List<int>();
    }

    [Serializable]
    public class PersBoolList : Pers<List<bool>>
    {
        public PersBoolList(string key) : base(key) { }
        protected override List<bool> Empty() => new List<bool>();
    }

    [Serializable]
    public class PersStringList : Pers<List<string>>
    {
        public PersStringList(string key) : base(key) { }
        protected override List<string> Empty() => new List<string>();
    }

    [Serializable]
    public class PersStringStringList : Pers<List<KeyValuePair<string, string>>>
    {
        public PersStringStringList(string key) : base(key) { }
        protected override List<KeyValuePair<string, string>> Empty() => new List<KeyValuePair<string, string>>();
    }

    // A named list kept inside a custom pers (stored as a JSON array; Name is given by PersistenceManager).
    public class PersList<T> : List<T>
    {
        public string Name { get; set; }
    }

    // Base of project save data that keeps its own named lists under its key.
    [Serializable]
    public class CustomPers
    {
        public string key = "";

        public virtual void PersClear() { }
    }

    // Base of a record kept in a PersList (its public fields and properties are the JSON keys).
    [Serializable]
    public class StructPers
    {
    }
}
