// A BigOS save slot: entries by key, kept as JSON tokens and turned into live values on first use.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BigOS.SaveSystem
{
    [Serializable]
    public class DataContainer
    {
        [JsonProperty("data")] private Dictionary<string, JToken> data = new Dictionary<string, JToken>();
        // The objects handed out, so every reader of a key shares one value (lists by reference).
        private readonly Dictionary<string, object> live = new Dictionary<string, object>();

        public bool Has(string key) => live.ContainsKey(key) || data.ContainsKey(key);

        public bool TryGet<T>(string key, out T value)
        {
            if (!live.TryGetValue(key, out object stored))
            {
                if (!data.TryGetValue(key, out JToken token))
                {
                    value = default;
                    return false;
                }
                live[key] = stored = token.ToObject<T>();
            }
            value = (T)stored;
            return true;
        }

        public void Set(string key, object value)
        {
            live[key] = value;
        }

        // Gives this slot every entry of `defaults` it lacks (a copy, not shared).
        public void FillMissing(DataContainer defaults)
        {
            defaults.Flush();
            foreach (KeyValuePair<string, JToken> entry in defaults.data)
            {
                if (!Has(entry.Key)) data[entry.Key] = entry.Value.DeepClone();
            }
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            Flush();
        }

        private void Flush()
        {
            foreach (KeyValuePair<string, object> entry in live)
            {
                data[entry.Key] = entry.Value == null ? JValue.CreateNull() : JToken.FromObject(entry.Value);
            }
        }
    }

    // The gameplay slot: what one save-slot file holds.
    [Serializable]
    public class DataContainerGameplay : DataContainer
    {
    }
}
