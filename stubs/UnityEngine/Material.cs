// Stand-in for the Unity engine API: Material (named float/texture properties), Shader and Renderer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Replaced on every write, so a copy made by cloning never shares its values with the original.
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source) { shader = source.shader; props = source.props; name = source.name; }
        public Shader shader { get; set; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetFloat(string name, float value) => Set(name, value);
        public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? v as Texture : null;
        public void SetTexture(string name, Texture value) => Set(name, value);
        void Set(string key, object value) => props = new Dictionary<string, object>(props) { [key] = value };
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (!loaded.TryGetValue(name, out Shader s) || s == null) loaded[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Renderer : Component
    {
        Material instance;
        public Material sharedMaterial { get; set; }
        // The first read makes a copy for this renderer alone and uses it from then on, as Unity does.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && instance != sharedMaterial)
                    sharedMaterial = instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return sharedMaterial;
            }
            set => sharedMaterial = instance = value;
        }
    }
}
