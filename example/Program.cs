// The host's part: sets the data folders and the Steam stand-in from the options, loads the game's
// scene, runs frames at 60 fps and feeds the typed commands to the game.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const string Usage = "options: --data DIR, --steam-name NAME, --steam-language CODE, --no-steam, --loading-scene";

    public static void Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
        string scene = GameScene.Name;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": data = args[++i]; break;
                case "--steam-name": SteamClientStandIn.PersonaName = args[++i]; break;
                case "--steam-language": SteamClientStandIn.GameLanguage = args[++i]; break;
                case "--no-steam": GameScene.WithSteam = false; break;
                case "--loading-scene": scene = GameScene.LoadingName; break;
                default: Console.WriteLine(Usage); return;
            }
        }
        Start(data, scene);
        string line;
        while ((line = Console.ReadLine()) != null && Run(line)) { }
        Host.Quit();
    }

    /// <summary>Sets the data folders (the game's files in DIR, saves in DIR/persistent) and loads the scene.</summary>
    public static void Start(string data, string scene = GameScene.Name)
    {
        Host.Reset(data, Path.Combine(data, "persistent"));
        GameScene.Register();
        Host.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>Runs one typed command; false on quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "quit": return false;
            case "frames": Host.Frames(int.Parse(words[1])); break;
            case "wait": Host.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "key": Press(words[1], true); Host.Frame(); Press(words[1], false); Host.Frame(); break;
            case "hold": foreach (string key in words.Skip(1)) Press(key, true); Host.Frame(); break; // several keys go down in one frame
            case "release": Press(words[1], false); Host.Frame(); break;
            case "mouse": Host.MousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); Host.Frame(); break;
            case "click": Host.SetMouseButton(0, true); Host.Frame(); Host.SetMouseButton(0, false); Host.Frame(); break;
            case "scroll": Host.SetScroll(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); Host.Frame(); Host.SetScroll(0); break;
            case "press":
                if (GameScene.Buttons.TryGetValue(rest, out Action button)) { button(); Host.Frame(); }
                else Console.WriteLine("no button " + rest + "; buttons: " + string.Join(", ", GameScene.Buttons.Keys));
                break;
            case "hover": Pointer(Host.PointerEnter(rest), rest); break;
            case "unhover": Pointer(Host.PointerExit(rest), rest); break;
            case "down": Pointer(Host.PointerDown(rest), rest); break;
            case "up": Pointer(Host.PointerUp(rest), rest); break;
            case "show": Console.WriteLine(Show()); break;
            case "menu":
                // Object names may hold spaces: the split is the first whose object has that item.
                int split = Enumerable.Range(2, Math.Max(0, words.Length - 2)).FirstOrDefault(i => MenuItem(string.Join(" ", words, 1, i - 1), string.Join(" ", words, i, words.Length - i)).method != null);
                if (split == 0) split = 2;
                Menu(string.Join(" ", words, 1, split - 1), string.Join(" ", words, split, words.Length - split)); Host.Frame(); break;
            default: Console.WriteLine("commands: frames N, wait S, key K, hold K, release K, mouse X Y, click, scroll N, press NAME, hover/unhover/down/up NAME, show, menu OBJECT ITEM, quit"); break;
        }
        return true;
    }

    /// <summary>A key by its KeyCode name, or a mouse button as Mouse0, Mouse1, Mouse2.</summary>
    static void Press(string name, bool down)
    {
        if (name.StartsWith("Mouse") && int.TryParse(name.Substring(5), out int button)) Host.SetMouseButton(button, down);
        else if (Enum.TryParse(name, true, out KeyCode key)) Host.SetKey(key, down);
        else Console.WriteLine("no key " + name);
    }

    static void Pointer(bool found, string name)
    {
        if (!found) Console.WriteLine("no active object " + name);
        Host.Frame();
    }

    /// <summary>The texts visible on screen: every active, non-empty Text, as "object: text".</summary>
    public static string Show()
    {
        return string.Join(Environment.NewLine, Object.FindObjectsOfType<Text>()
            .Where(t => t.enabled && t.text.Trim().Length > 0)
            .Select(t => t.gameObject.name + ": " + t.text));
    }

    /// <summary>Runs a [ContextMenu] item of a component on the named object, as the inspector would (only methods without parameters).</summary>
    public static void Menu(string objectName, string item)
    {
        (MonoBehaviour target, MethodInfo method) = MenuItem(objectName, item);
        if (method == null) { Console.WriteLine("no menu item " + item + " on " + objectName); return; }
        method.Invoke(target, null);
    }

    static (MonoBehaviour target, MethodInfo method) MenuItem(string objectName, string item)
    {
        GameObject go = Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == objectName);
        MethodInfo method = go == null ? null : go.GetComponents<MonoBehaviour>()
            .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .FirstOrDefault(m => m.GetParameters().Length == 0 && m.GetCustomAttributes(typeof(ContextMenu), true).Cast<ContextMenu>().Any(a => a.menuItem == item));
        return method == null ? (null, null) : (go.GetComponents<MonoBehaviour>().First(c => method.DeclaringType.IsInstanceOfType(c)), method);
    }
}
