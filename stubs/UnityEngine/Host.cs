// Stand-in for the Unity engine's player loop: scene loading, the frame (lifecycle messages, coroutines, Invoke, deferred Destroy), input and pointer events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal double due; internal float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), pending = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Type[] engineBases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        const double FixedStep = 0.02, Eps = 1e-6;
        /// <summary>
        /// Each Frame advances time by exactly this step, unlike Unity, where deltaTime follows the
        /// real frame time. So Wait(0.5f) always runs 30 frames, and FixedUpdate runs 5 times in
        /// every 6 frames (0.0167 is added each frame and 0.02 is taken off per FixedUpdate).
        /// </summary>
        const float FrameStep = 1f / 60f;
        internal static double time, levelLoadTime;
        static double fixedAcc;
        static long frameCount;
        static int seq;
        static bool loading, sorted = true, inEndOfFrame;

        public static Vector3 MousePosition { get => Input.position; set => Input.position = value; }

        public static void Reset(string dataPath, string persistentDataPath)
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); pending.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); ops.Clear();
            loading = inEndOfFrame = false; sorted = true;
            time = levelLoadTime = fixedAcc = 0; frameCount = 0;
            Time.deltaTime = 0;
            Input.Clear(); Screen.Reset();
            EventSystem.current = null;
            Application.ClearListeners();
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Destroys the previous scene's objects (DontDestroyOnLoad ones stay), runs build, then Awake/OnEnable in execution order.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered with the host."); return; }
            // The old scene is torn down and the new one built within this call, whereas Unity's
            // SceneManager.LoadScene finishes loading in the next frame.
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
            levelLoadTime = time;
            loading = true;
            try { build(); } finally { loading = false; }
            List<MonoBehaviour> list = pending.Distinct().ToList();
            pending.Clear();
            list.Sort(Compare);
            foreach (MonoBehaviour b in list) Activate(b);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Wait(float seconds) { double end = time + seconds; while (time + Eps < end) Frame(); }

        public static void Frame()
        {
            frameCount++;
            float dt = FrameStep;
            Time.deltaTime = dt;
            time += dt;
            foreach (AsyncOperation op in ops.ToArray()) { op.Step(); if (op.isDone) ops.Remove(op); }
            ForEach(null);
            for (fixedAcc += dt; fixedAcc >= FixedStep - Eps; fixedAcc -= FixedStep) { Time.deltaTime = (float)FixedStep; ForEach("FixedUpdate"); Time.deltaTime = dt; }
            // Only Update is sent in this pass and no LateUpdate pass follows, unlike Unity, which
            // sends LateUpdate to enabled scripts after Update every frame.
            ForEach("Update");
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate();
            Resume(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.owner.destroyed || time + Eps < i.due || !i.owner.gameObject.activeInHierarchy) continue;
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                MethodInfo m = Method(i.owner.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Run(i.owner, m);
            }
            inEndOfFrame = true;
            Resume(true);
            inEndOfFrame = false;
            foreach (var d in doomed.ToArray()) if (d.at <= time + Eps) { doomed.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (Input.held.Add(key)) Input.down.Add(key); }
            else if (Input.held.Remove(key)) Input.up.Add(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down && !Input.mouse[button]) Input.mouseDown[button] = true;
            if (!down && Input.mouse[button]) Input.mouseUp[button] = true;
            Input.mouse[button] = down;
        }

        public static void SetScroll(float value) => Input.scroll = value;

        public static bool PointerEnter(string name) => Pointer<IPointerEnterHandler>(name, (h, d) => h.OnPointerEnter(d));
        public static bool PointerExit(string name) => Pointer<IPointerExitHandler>(name, (h, d) => h.OnPointerExit(d));
        public static bool PointerDown(string name) => Pointer<IPointerDownHandler>(name, (h, d) => h.OnPointerDown(d));
        public static bool PointerUp(string name) => Pointer<IPointerUpHandler>(name, (h, d) => h.OnPointerUp(d));

        /// <summary>
        /// Only the components on the object found by name get the event, and only if that object
        /// is active. Unity's event system picks its target by raycast and, for press and release,
        /// passes the event up to the nearest parent that handles it.
        /// </summary>
        static bool Pointer<T>(string name, Action<T, PointerEventData> send)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) return false;
            var data = new PointerEventData(EventSystem.current) { position = Input.position };
            foreach (Component c in go.components.ToArray())
                if (c is T h && (!(c is Behaviour b) || b.enabled))
                    try { send(h, data); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        // OnApplicationQuit to every active script, then everything is torn down (OnDisable, OnDestroy).
        public static void Quit()
        {
            foreach (MonoBehaviour b in Sorted()) if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationQuit");
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
        }

        // ---- messages and lifecycle ----

        internal static int NextSeq() => ++seq;
        internal static T Track<T>(T op) where T : AsyncOperation { ops.Add(op); return op; }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static void Call(object target, string name) { MethodInfo m = Method(target.GetType(), name); if (m != null) Run(target, m); }
        static void Run(object target, MethodInfo m)
        {
            // A message method that returns IEnumerator, such as an IEnumerator Start, is only
            // invoked here and its iterator dropped, so its body never runs. Unity instead starts
            // such a method as a coroutine.
            try { m.Invoke(target, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static int Order(MonoBehaviour b)
        {
            Type t = b.GetType();
            if (!orders.TryGetValue(t, out int o)) orders[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return o;
        }
        static int Compare(MonoBehaviour a, MonoBehaviour b) { int c = Order(a).CompareTo(Order(b)); return c != 0 ? c : a.seq.CompareTo(b.seq); }
        static MonoBehaviour[] Sorted() { if (!sorted) { behaviours.Sort(Compare); sorted = true; } return behaviours.ToArray(); }

        // name null: the Start pass; otherwise the message, with Start first for scripts that have not started.
        static void ForEach(string name)
        {
            foreach (MonoBehaviour b in Sorted())
            {
                if (b.destroyed || !b.awoken || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started) { b.started = true; Call(b, "Start"); }
                if (name != null && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, name);
            }
        }

        internal static void Added(MonoBehaviour b)
        {
            behaviours.Add(b);
            sorted = false;
            if (loading) pending.Add(b); else Activate(b);
        }

        static void Activate(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (!b.destroyed && b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour b) { if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); } }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || !b.gameObject.activeInHierarchy) return;
            if (!b.enabled) Deactivate(b);
            else if (loading) pending.Add(b);
            else Activate(b);
        }

        static List<MonoBehaviour> Scripts(Transform t, bool all, List<MonoBehaviour> list = null)
        {
            list ??= new List<MonoBehaviour>();
            foreach (Component c in t.gameObject.components.ToArray()) if (c is MonoBehaviour b) list.Add(b);
            foreach (Transform ch in t.children.ToArray()) if (all || ch.gameObject.activeSelf) Scripts(ch, all, list);
            return list;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (MonoBehaviour b in Scripts(go.transform, false))
            {
                if (!nowActive) { Deactivate(b); StopCoroutines(c => c.owner == b); }
                else if (loading) pending.Add(b);
                else Activate(b);
            }
        }

        internal static void DestroyLater(Object obj, float t) => doomed.Add((obj, time + t));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (o is GameObject g)
            {
                List<MonoBehaviour> scripts = Scripts(g.transform, true);
                foreach (MonoBehaviour b in scripts) Deactivate(b);
                foreach (MonoBehaviour b in scripts) if (b.awoken) Call(b, "OnDestroy");
                g.transform.m_Parent?.children.Remove(g.transform);
                g.transform.m_Parent = null;
                void Kill(GameObject x)
                {
                    x.destroyed = true;
                    objects.Remove(x);
                    foreach (Component c in x.components) Forget(c);
                    foreach (Transform ch in x.transform.children) Kill(ch.gameObject);
                }
                Kill(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) { Deactivate(b); if (b.awoken) Call(b, "OnDestroy"); }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else
            {
                if (o is ScriptableObject) { Call(o, "OnDisable"); Call(o, "OnDestroy"); }
                o.destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour b)) return;
            behaviours.Remove(b);
            invokes.RemoveAll(i => i.owner == b);
            StopCoroutines(k => k.owner == b);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.FindAll(match)) c.done = true;
            coroutines.RemoveAll(match);
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                bool more;
                try { more = c.routine.MoveNext(); } catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.done) return;
                if (!more)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    if (c.waiter != null && !c.waiter.done && c.waiter.wait == c) Step(c.waiter);
                    return;
                }
                object y = c.routine.Current;
                c.wait = y;
                c.frame = frameCount;
                if (y is IEnumerator inner) { Coroutine child = StartCoroutine(c.owner, inner); if (child.done) continue; child.waiter = c; c.wait = child; return; }
                if (y is Coroutine other) { if (other.done) continue; other.waiter = c; return; }
                if (y is WaitForSeconds w) c.until = time + w.seconds;
                if (y is WaitForEndOfFrame) c.endFrame = inEndOfFrame ? frameCount + 1 : frameCount;
                return;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                bool ready = c.wait switch
                {
                    Coroutine _ => false,
                    WaitForEndOfFrame _ => endOfFrame && frameCount >= c.endFrame,
                    _ when endOfFrame => false,
                    AsyncOperation op => op.isDone && frameCount > c.frame,
                    WaitForSeconds _ => frameCount > c.frame && time + Eps >= c.until,
                    _ => frameCount > c.frame
                };
                if (ready) Step(c);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var asset = (Object)memberwise.Invoke(original, null);
                asset.Renew();
                asset.name = original.name + "(Clone)";
                map[original] = asset;
                CopyFields(asset, map);
                if (asset is ScriptableObject) { Call(asset, "Awake"); Call(asset, "OnEnable"); }
                return asset;
            }
            GameObject root = CloneTree(src, map);
            foreach (Component k in map.Values.OfType<Component>().ToList()) if (!(k is Transform)) CopyFields(k, map);
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null) { rt.m_Parent = parent; parent.children.Add(rt); }
            else { rt.position = place ? position : src.transform.position; rt.rotation = place ? rotation : src.transform.rotation; }
            foreach (MonoBehaviour b in Scripts(rt, true)) { behaviours.Add(b); sorted = false; }
            foreach (MonoBehaviour b in Scripts(rt, true)) if (loading) pending.Add(b); else Activate(b);
            return map[original] as Object;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var tr = (Transform)memberwise.Invoke(src.transform, null);
            tr.Renew();
            tr.m_Parent = null;
            tr.children = new List<Transform>();
            var g = new GameObject(src.name, tr) { active = src.active, layer = src.layer, tag = src.tag };
            map[src] = g;
            map[src.transform] = tr;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var k = (Component)memberwise.Invoke(c, null);
                k.Renew();
                if (k is MonoBehaviour b) b.awoken = b.started = b.onEnabled = false;
                map[c] = g.Attach(k);
            }
            foreach (Transform ch in src.transform.children)
            {
                Transform ct = CloneTree(ch.gameObject, map).transform;
                ct.m_Parent = tr;
                tr.children.Add(ct);
            }
            return g;
        }

        // Deep-copies lists, arrays, dictionaries and [Serializable] classes held in fields, pointing references into the original hierarchy at the clones.
        static void CopyFields(object o, Dictionary<object, object> map)
        {
            // Every instance field declared below the engine base classes is carried into the
            // clone, private ones and dictionaries included. Unity's Instantiate copies only the
            // fields its serializer handles and leaves the others at their initial values.
            for (Type t = o.GetType(); Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(o, Copy(f.GetValue(o), map));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object done)) return done;
            Type t = v.GetType();
            if (v is Object || v is string || v is Delegate || v is Type || t.IsValueType) return v;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                map[v] = b;
                if (a.Rank == 1 && !t.GetElementType().IsPrimitive) for (int i = 0; i < a.Length; i++) b.SetValue(Copy(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object x in list) n.Add(Copy(x, map));
                return n;
            }
            if (v is IDictionary dict)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                map[v] = n;
                foreach (DictionaryEntry e in dict) n[Copy(e.Key, map)] = Copy(e.Value, map);
                return n;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = memberwise.Invoke(v, null);
            map[v] = copy;
            CopyFields(copy, map);
            return copy;
        }
    }
}
