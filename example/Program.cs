/*
 * Runs a scripted session of the game from text commands. Main first calls Start, which sets the
 * save folder, registers the scene builders and loads the logo scene. It then reads standard input
 * one line at a time and hands each line to Run until input ends. Run drops any # comment, splits
 * the rest on whitespace and picks a helper by the first word. Most helpers find their object
 * through Find, which searches EngineHost.objects by name. Inspect and Set read and write
 * component members by reflection, using Format to turn values into text and Parse to turn text
 * into values.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: loads the logo scene, then turns typed commands (one a line, # starts a
/// comment) into frames, clicks, keys, physics and animation callbacks, and inspector reads and writes.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // With no argument the saves go to a folder named save, resolved against the current
        // directory.
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        // ReadLine gives null only at end of input, so a blank line is still passed to Run. A
        // command that lacks its argument word throws out of Run, and nothing here catches it.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        return 0;
    }

    public static void Start(string saveFolder)
    {
        Application.persistentDataPath = Path.GetFullPath(saveFolder);
        // The scenes must be registered first, because LoadScene looks up the logo builder by its
        // name.
        Scenes.Register();
        EngineHost.LoadScene(Scenes.Logo);
    }

    public static void Run(string line)
    {
        int hash = line.IndexOf('#');
        // Text from the first # onward is dropped. A null separator array splits on any
        // whitespace, and empty entries are removed. For example, "wait 0.5   # pause" becomes
        // ["wait", "0.5"], while a line holding only a comment gives no words and is skipped.
        string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                EngineHost.Wait(ParseFloat(words[1]));
                break;
            case "click":
                Click(words[1]);
                break;
            case "key":
                // The hold time is optional. When it is left out it is 0, which Key raises to one
                // frame.
                Key(words[1], words.Length > 2 ? ParseFloat(words[2]) : 0f);
                break;
            case "send":
                Send(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "set":
                // All words after the member are joined with single spaces, so a string value may
                // hold spaces, but runs of spaces collapse to one.
                Set(words[1], words[2], string.Join(" ", words.Skip(3)));
                break;
            case "inspect":
                Inspect(words[1]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>An object by name: the first active one, else the first one.</summary>
    public static GameObject Find(string name)
    {
        // An active object wins over an inactive one of the same name. When no object has the
        // name, the result is null.
        return EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? EngineHost.objects.FirstOrDefault(g => g.name == name);
    }

    private static void Click(string name)
    {
        // Unlike Find, this looks only at active objects and takes the first of them that has a
        // Button.
        Button button = EngineHost.objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
        {
            Console.WriteLine("no active button " + name);
        }
        else if (!button.interactable)
        {
            Console.WriteLine(name + " is not interactable");
        }
        else
        {
            // The listeners are called directly; no pointer events are simulated.
            button.onClick.Invoke();
        }
    }

    private static void Key(string key, float seconds)
    {
        // Enum.Parse is case-sensitive here, so "Space" parses but "space" throws.
        KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), key);
        EngineHost.PressKey(code);
        // The key stays down for at least 1/60 s, so "key Space" alone is held for exactly one
        // such step.
        EngineHost.Wait(Math.Max(seconds, 1f / 60f));
        EngineHost.ReleaseKey(code);
        // One more 1/60 s frame runs after the release so that scripts can see the key go up.
        EngineHost.Frame(1f / 60f);
    }

    private static void Send(string name, string message, string otherName)
    {
        GameObject go = Find(name);
        GameObject other = otherName == null ? null : Find(otherName);
        // When a second name is given but no object has it, the message names that missing object
        // rather than the first one.
        if (go == null || (otherName != null && other == null))
        {
            Console.WriteLine("no object " + (go == null ? name : otherName));
            return;
        }
        // The callback builds each argument of the message method from its parameter type.
        // Collider types come from the other object. A Collision2D gets one contact point at the
        // other object's position. Any other value type gets its default, and any other reference
        // type gets null.
        bool found = EngineHost.SendMessage(go, message, type =>
        {
            if (type == typeof(Collider2D)) return other.GetComponent<Collider2D>();
            if (type == typeof(Collider)) return other.GetComponent<Collider>();
            if (type == typeof(Collision2D))
            {
                return new Collision2D { collider = other.GetComponent<Collider2D>(), contacts = new[] { new ContactPoint2D { point = other.transform.position } } };
            }
            if (type == typeof(Collision)) return new Collision { collider = other.GetComponent<Collider>() };
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        });
        // SendMessage returns false when no script on the object has a method with that name.
        if (!found) Console.WriteLine("no script of " + name + " takes " + message);
    }

    private static void Set(string name, string member, string value)
    {
        GameObject go = Find(name);
        string[] parts = member.Split('.');
        // The member is written as Type.member, for example CharacterAction.isCpu. Only components
        // on the object itself match, including disabled ones, and they are compared by simple
        // type name.
        Component c = go == null ? null : go.transform.GetComponentsInChildren<Component>(true).FirstOrDefault(x => x.gameObject == go && x.GetType().Name == parts[0]);
        if (c == null)
        {
            Console.WriteLine("no component " + parts[0] + " on " + name);
            return;
        }
        // Because of DeclaredOnly, each level of the type and its base types is searched on its
        // own, so private fields of base classes are found too. A field wins over a property of
        // the same name. A property without a setter is passed over, and the search moves on to
        // the base type.
        for (Type t = c.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(parts[1], flags);
            PropertyInfo p = f == null ? t.GetProperty(parts[1], flags) : null;
            if (f != null) f.SetValue(c, Parse(value, f.FieldType));
            else if (p != null && p.CanWrite) p.SetValue(c, Parse(value, p.PropertyType));
            else continue;
            // The search stops at the first level that has a writable match. Only when no level
            // has one does the message below print.
            return;
        }
        Console.WriteLine(parts[0] + " has no member " + parts[1]);
    }

    private static void Inspect(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        Console.WriteLine(name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + go.tag + ", layer " + go.layer);
        // Only components on this object are listed, not those on its children.
        foreach (Component c in go.transform.GetComponentsInChildren<Component>(true).Where(x => x.gameObject == go))
        {
            Console.WriteLine("  " + c.GetType().Name);
            if (c is Transform t) Console.WriteLine("    position: " + t.position);
            if (c is Behaviour b) Console.WriteLine("    enabled: " + b.enabled);
            // Only public instance fields are listed, plus the isPlaying and value properties
            // where a component has them.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Console.WriteLine("    " + f.Name + ": " + Format(f.GetValue(c)));
            }
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.Name == "isPlaying" || p.Name == "value"))
            {
                Console.WriteLine("    " + p.Name + ": " + Format(p.GetValue(c)));
            }
        }
    }

    private static void Show()
    {
        Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (GameObject go in EngineHost.objects.Where(g => g.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (text != null) Console.WriteLine(go.name + ": " + text.text);
            if (mesh != null) Console.WriteLine(go.name + ": " + mesh.text);
        }
    }

    private static string Format(object value)
    {
        // Unity objects are printed by name. A destroyed one tests false and prints as null.
        if (value is Object o) return o ? o.name : "null";
        if (value == null) return "null";
        // Dictionaries are checked before the IEnumerable case because they are enumerable too,
        // and strings are excluded there so they are not printed as lists of characters. For
        // example, a map from Head to 2 prints as {Head: 2}.
        if (value is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(d[k]))) + "}";
        if (value is IEnumerable e && !(value is string)) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        // The invariant culture keeps the decimal point a dot in any locale, for example 0.5.
        if (value is float f) return f.ToString(CultureInfo.InvariantCulture);
        // A LayerMask prints as its integer bit mask.
        if (value is LayerMask m) return m.value.ToString();
        return value.ToString();
    }

    private static object Parse(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type == typeof(bool)) return bool.Parse(value);
        if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return ParseFloat(value);
        if (type.IsEnum) return Enum.Parse(type, value);
        // Vectors are written as comma-separated numbers. "2,3" gives a Vector3 of (2, 3, 0), and
        // extra numbers beyond those the type needs are ignored. A type not handled above throws
        // below.
        float[] v = value.Split(',').Select(ParseFloat).ToArray();
        if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
        if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
        throw new ArgumentException("can't set a " + type.Name);
    }

    private static float ParseFloat(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
