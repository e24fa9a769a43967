// The host example: what the Unity player does with a scene. It makes one scene root per argument
// (a GameObject holding that script, or an instantiated prefab named as the prefab, as a scene names it),
// runs frames and reads commands:
// wait <seconds> | start <Class|prefab:path> | click <object> | press <object> <true|false> | send <object> <method> [<arg> ...]
// | key <KeyCode> | tap <x> <y> | accel <x> <y> <z> | dump [<object>] | quit
// Options: --persistent <dir>, --platform <RuntimePlatform>, --language <SystemLanguage>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
    static void Main(string[] args)
    {
        var roots = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--persistent") Application.persistentDataPath = args[++i];
            else if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
            else if (args[i] == "--language") Application.systemLanguage = Enum.Parse<SystemLanguage>(args[++i]);
            else roots.Add(args[i]);
        }
        foreach (string root in roots) Start(root);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (words[0] == "quit") break;
                Run(words);
            }
            catch (Exception e) { Console.WriteLine("! " + (e is TargetInvocationException t ? t.InnerException : e)); }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait": Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "start": Start(words[1]); Engine.Frame(); break;
            case "click": Find(words[1], true).SendMessage("OnClick"); Engine.Frame(); break;
            case "press": Find(words[1], true).SendMessage("OnPress", bool.Parse(words[2])); Engine.Frame(); break;
            case "send": Send(Find(words[1], false), words[2], words.Skip(3).ToArray()); Engine.Frame(); break;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); Engine.Frame(); break;
            case "tap": Input.Tap(new Vector2(float.Parse(words[1]), float.Parse(words[2]))); Engine.Frame(); break;
            case "accel": Input.acceleration = new Vector3(Float(words[1]), Float(words[2]), Float(words[3])); Engine.Frame(); break;
            case "dump":
                var sb = new StringBuilder();
                if (words.Length > 1) Dump(Find(words[1], false), 0, sb);
                else foreach (GameObject root in Engine.AllObjects().Where(g => g.transform.parent == null)) Dump(root, 0, sb);
                Console.Write(sb);
                break;
            default: Console.WriteLine("! unknown command " + words[0]); break;
        }
    }

    static void Start(string what)
    {
        if (what.StartsWith("prefab:"))
        {
            Object prefab = Resources.Load(what.Substring("prefab:".Length));
            if (prefab == null) throw new Exception("no prefab " + what);
            Object.Instantiate(prefab).name = prefab.name;
        }
        else Engine.StartRoot(Prefabs.FindType(what) ?? throw new Exception("no class " + what));
    }

    /// <summary>An object of the scene by name or by path ("Root/Child").</summary>
    static GameObject Find(string name, bool activeOnly)
    {
        foreach (GameObject go in Engine.AllObjects())
            if ((go.name == name || Path(go).EndsWith("/" + name) || Path(go) == name) && (!activeOnly || go.activeInHierarchy)) return go;
        throw new Exception("no object " + name);
    }
    static string Path(GameObject go) { return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name; }

    /// <summary>A public method as a caller calls it, or what an inspector-wired NGUI message does: a non-public
    /// instance method taking nothing or one GameObject. Nothing else, so no command passes the purchase check.</summary>
    static void Send(GameObject go, string method, string[] args)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length && (x.IsPublic || !x.IsStatic
                    && (args.Length == 0 || args.Length == 1 && x.GetParameters()[0].ParameterType == typeof(GameObject))));
            if (m == null) continue;
            object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            m.Invoke(m.IsStatic ? null : c, values);
            return;
        }
        throw new Exception(go.name + " has no method " + method + " with " + args.Length + " arguments that send may call");
    }
    static float Float(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
    static object Convert(string arg, Type type)
    {
        if (arg == "null" && !type.IsValueType) return null;
        if (type == typeof(GameObject)) return Find(arg, false);
        if (typeof(Component).IsAssignableFrom(type)) return Find(arg, false).GetComponent(type);
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The screen as text: the tree with active flags, label texts, sprite names and button states.</summary>
    static void Dump(GameObject go, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(go.name);
        if (!go.activeSelf) sb.Append(" [inactive]");
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            if (c is UILabel l) sb.Append(" UILabel \"").Append(l.text).Append('"');
            else if (c is UISprite s) sb.Append(" UISprite(").Append(s.spriteName).Append(')');
            else if (c is UIButton b) sb.Append(b.isEnabled ? " UIButton" : " UIButton(disabled)");
            else sb.Append(' ').Append(c.GetType().Name).Append(c is Behaviour bh && !bh.enabled ? "(off)" : "");
        }
        sb.AppendLine();
        foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1, sb);
    }
}
