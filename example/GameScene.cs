// The game's one scene, built in code: the objects, components and serialized references a Unity
// scene file would hold. Each part of the scene lives in its own GameScene.*.cs file.
using System;
using System.Collections.Generic;
using System.Reflection;
using BigOS;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class GameScene
{
    public const string Name = "Game";

    /// <summary>The UI button bindings a scene file would hold: `press NAME` runs one.</summary>
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    public static Canvas canvas;
    /// <summary>Whether the scene holds an enabled SteamManager (the Steam client is running).</summary>
    public static bool WithSteam = true;

    public static void Register()
    {
        Host.RegisterScene(Name, Build);
        Host.RegisterScene(LoadingName, BuildLoading);
    }

    static void Build()
    {
        Buttons.Clear();
        Content.Create();
        GameObject canvasObject = UI("Canvas", null);
        canvas = canvasObject.AddComponent<Canvas>();
        RectTransform root = (RectTransform)canvasObject.transform;
        root.anchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
        root.sizeDelta = new Vector2(Screen.width, Screen.height);
        CreateCore();
        CreateDialogue();
        CreateMenus();
        CreatePlatform();
        WireCore();
        WireDialogue();
        WireMenus();
        WireComponents();
    }

    // ---- helpers for the parts ----

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI object (with a RectTransform) under parent, or under the canvas when parent is null.</summary>
    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        Transform under = parent != null ? parent : (canvas != null ? canvas.transform : null);
        if (under != null) go.transform.SetParent(under, false);
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Adds a component and sets its serialized fields (public or private), as the inspector would;
    /// as Unity's serializer does, no serialized string, list, array, curve or [Serializable] class is left null.</summary>
    public static T Add<T>(GameObject go, params object[] fieldsAndValues) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        Set(c, fieldsAndValues);
        for (Type t = typeof(T); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                if (f.GetValue(c) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || typeof(Object).IsAssignableFrom(ft)) continue;
                bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                bool plain = !ft.IsGenericType && !ft.IsAbstract && (ft == typeof(AnimationCurve) || ft.IsDefined(typeof(SerializableAttribute), false)) && ft.GetConstructor(Type.EmptyTypes) != null;
                object v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : list || plain ? Activator.CreateInstance(ft) : null;
                if (v != null) f.SetValue(c, v);
            }
        return c;
    }

    /// <summary>A panel driven by a UIAnimator; a hidden panel starts inactive.</summary>
    public static UIAnimator Panel(string name, Transform parent, bool active = false)
    {
        GameObject go = UI(name, parent, active);
        go.AddComponent<CanvasGroup>();
        return go.AddComponent<UIAnimator>();
    }

    public static AudioSource Sound(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<AudioSource>();
    }

    /// <summary>Sets fields by name: Set(target, "field", value, "other", value2, ...).</summary>
    public static void Set(object target, params object[] fieldsAndValues)
    {
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            string name = (string)fieldsAndValues[i];
            FieldInfo field = FindField(target.GetType(), name);
            if (field == null) throw new ArgumentException(target.GetType().Name + " has no field " + name);
            field.SetValue(target, fieldsAndValues[i + 1]);
        }
    }

    public static object GetField(object target, string name)
    {
        return FindField(target.GetType(), name).GetValue(target);
    }

    static FieldInfo FindField(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (field != null) return field;
        }
        return null;
    }

    /// <summary>The scene's one component of that type, active or not.</summary>
    public static T Get<T>() where T : Object
    {
        return Object.FindObjectOfType<T>(true);
    }
}
