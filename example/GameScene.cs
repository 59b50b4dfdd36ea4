// The game's one scene, built in code: the objects, components and serialized references a Unity
// scene file would hold. Each part of the scene lives in its own GameScene.*.cs file.
using System;
using System.Collections.Generic;
using System.Reflection;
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

    /// <summary>Adds a component and sets its serialized fields (public or private), as the inspector would.</summary>
    public static T Add<T>(GameObject go, params object[] fieldsAndValues) where T : Component
    {
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        Set(component, fieldsAndValues);
        return component;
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
