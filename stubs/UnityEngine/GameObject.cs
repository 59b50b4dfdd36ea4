// Stand-in for the Unity engine API: GameObject (components, active state, tag, layer, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        string m_Name;

        public GameObject(string name) : this(name, new Transform()) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, Transform transform)
        {
            m_Name = name;
            Attach(transform);
            Host.objects.Add(this);
        }

        public override string name { get => m_Name; set => m_Name = value; }
        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public int layer { get; set; }
        /// <summary>
        /// Any string can be set as a tag here, whereas Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal Component Attach(Component c)
        {
            c.go = this;
            c.seq = Host.NextSeq();
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return componentType == typeof(RectTransform) && !(transform is RectTransform) ? transform.BecomeRect() : null;
            foreach (RequireComponent r in componentType.GetCustomAttributes<RequireComponent>(true))
                if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = Attach((Component)Activator.CreateInstance(componentType, true));
            if (c is MonoBehaviour mb) Host.Added(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                l.AddRange(g.GetComponents<T>());
                foreach (Transform ch in g.transform.children.ToArray()) Walk(ch.gameObject);
            }
            Walk(this);
            return l.ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
        }

        // A name holding '/' may be a path up the hierarchy ("Parent/Child"), as in Unity.
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.objects) if (!g.destroyed && g.activeInHierarchy && Named(g.transform, name)) return g;
            return null;
        }

        static bool Named(Transform t, string path)
        {
            // A path with a leading '/', which Unity reads as starting at a root object, matches
            // nothing here unless an object's name is that exact string: for "/Root" cut is 0, so
            // only the exact name test can succeed.
            int cut = path.LastIndexOf('/');
            return t.name == path || cut > 0 && t.parent != null && t.name == path.Substring(cut + 1) && Named(t.parent, path.Substring(0, cut));
        }
    }
}
