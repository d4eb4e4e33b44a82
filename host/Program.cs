// The start: does Unity's part for scene 0. Settings come from host/settings.txt (key=value lines,
// copied next to Host.exe) and the command line, which wins: --data DIR (saves go to DIR/Resources/),
// --server HOST:PORT (the Photon server stand-in), --json-port N (JSON echo server, 0 = a free port),
// --frame S (frame length). It builds the scene, runs the loop and reads one command a line:
//   <target> <Method> [args]   calls a public method of a component, as a button's persistent call does.
//                              <target> is a component type (its active instance, else its only one) or a
//                              path of object names from a root ("Game/world/Bag/bag_cos/0": a number picks a
//                              child by index); that object becomes the clicked/selected one. Args are
//                              converted to the parameter types (overload picked by count); "quoted text"
//                              keeps spaces, `pointer` is a PointerEventData, `null` is null, a path or type
//                              name stands for a GameObject/component. Typing into a field is its setter:
//                              "Game/menu/Loging/zhanghao set_text abc"; pressing a button is its event:
//                              "Game/world/Booth/boothbtn_cos/0 onClick". A returned value prints as "= value".
//   wait <seconds>             runs the game loop that long.
//   mouse <x> <y>              moves the pointer to that screen position (1920x1080).
//   <Class> <Method> [args]    calls a public static method of a plain class: Client Send {"name":"a"}
//                              (a JSON argument is one token without spaces).
// After each command it prints every active Text whose text changed, as "path: text". End of input ends it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static float FrameLength = 0.1f;

    public static int Main(string[] args)
    {
        var set = new Dictionary<string, string> { ["data"] = "data", ["server"] = "127.0.0.1:5055", ["json-port"] = "0", ["frame"] = "0.1" };
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.txt");
        if (File.Exists(file))
            foreach (var line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.TrimStart().StartsWith("#")) set[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        // A relative data folder from the settings file lies beside Host.exe, one from the command line in the current folder.
        set["data"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, set["data"]);
        for (int i = 0; i + 1 < args.Length; i += 2)
            if (args[i].StartsWith("--")) set[args[i].Substring(2)] = args[i + 1];

        string data = Path.GetFullPath(set["data"]);
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        Engine.DataPath = data;
        Engine.PersistentDataPath = data;
        FrameLength = float.Parse(set["frame"], System.Globalization.CultureInfo.InvariantCulture);
        Scene.Server = set["server"];
        try { Scene.JsonPort = StandInJsonServer.Start(int.Parse(set["json-port"])); }
        catch (System.Net.Sockets.SocketException) { Scene.JsonPort = StandInJsonServer.Start(0); }   // port taken: any free one

        Engine.RegisterScene(0, Scene.Build);
        Scene.Build();
        Engine.Run(0.5f, FrameLength);
        var screen = new View();
        screen.Print();
        string cmd;
        while ((cmd = Console.ReadLine()) != null)
        {
            if (cmd.Trim().Length == 0 || cmd.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + cmd);
            try
            {
                object r = Command(cmd);
                if (r != null) Console.WriteLine("= " + r);
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            screen.Print();
        }
        return 0;
    }

    /// <summary>Runs one typed command (also usable from tests).</summary>
    public static object Command(string line)
    {
        var tok = Tokens(line);
        if (tok.Count == 0) return null;
        if (tok[0] == "wait")
        {
            Engine.Run(tok.Count > 1 ? float.Parse(tok[1], System.Globalization.CultureInfo.InvariantCulture) : FrameLength, FrameLength);
            return null;
        }
        if (tok[0] == "mouse" && tok.Count == 3)    // the pointer's screen position (a `pointer` argument's position)
        {
            Engine.MousePosition = new Vector3(float.Parse(tok[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(tok[2], System.Globalization.CultureInfo.InvariantCulture), 0);
            return null;
        }
        if (tok.Count < 2) throw new ArgumentException("usage: <target> <Method> [args] | wait <seconds>");
        var st = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(tok[0], false)).FirstOrDefault(t => t != null && !typeof(Component).IsAssignableFrom(t))?
            .GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == tok[1] && m.GetParameters().Length == tok.Count - 2);
        if (st != null) return st.Invoke(null, st.GetParameters().Select((p, i) => Convert(tok[i + 2], p.ParameterType)).ToArray());
        var go = Find(tok[0], out Component typed) ?? throw new ArgumentException("no target " + tok[0]);
        var args = tok.Skip(2).ToList();
        var comps = typed != null ? new[] { typed } : go.GetComponents<Component>();
        foreach (var c in comps)
            foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != tok[1]) continue;
                var ps = m.GetParameters();
                if (ps.Length < args.Count || ps.Count(p => !p.IsOptional) > args.Count) continue;
                var vals = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    vals[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
                Engine.Click(go);
                return m.Invoke(c, vals);
            }
        // A button's or control's event by its field name ("onClick"): press it, calling its persistent calls.
        foreach (var c in comps)
            if (c.GetType().GetField(tok[1])?.GetValue(c) is UnityEngine.Events.UnityEventBase ev)
            {
                if (c is Selectable sel && !sel.interactable) throw new InvalidOperationException(tok[0] + " is not interactable");
                var inv = ev.GetType().GetMethod("Invoke");
                var ps = inv.GetParameters();
                Engine.Click(go);
                return inv.Invoke(ev, ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
            }
        // A persistent call on the GameObject itself (a panel's open/close button): SetActive.
        if (tok[1] == "SetActive" && args.Count == 1)
        {
            Engine.Click(go);
            go.SetActive((bool)Convert(args[0], typeof(bool)));
            return null;
        }
        throw new ArgumentException("no method " + tok[1] + " with " + args.Count + " args on " + tok[0]);
    }

    static List<string> Tokens(string line)
    {
        var r = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i])) { i++; continue; }
            if (line[i] == '"')
            {
                int e = line.IndexOf('"', i + 1);
                if (e < 0) e = line.Length;
                r.Add(line.Substring(i + 1, e - i - 1));
                i = e + 1;
            }
            else
            {
                int s = i;
                while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                r.Add(line.Substring(s, i - s));
            }
        }
        return r;
    }

    static object Convert(string s, Type t)
    {
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        if (s == "null") return null;
        if (t == typeof(string) || t == typeof(object)) return s;
        if (t == typeof(LitJson.JsonData)) return LitJson.JsonMapper.ToObject(s);
        if (t == typeof(PointerEventData) || t == typeof(BaseEventData))
            return new PointerEventData(EventSystem.current) { position = new Vector2(Engine.MousePosition.x, Engine.MousePosition.y) };
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (t.IsPrimitive) return System.Convert.ChangeType(double.Parse(s, inv), t, inv);
        if (t == typeof(GameObject)) return Find(s, out _);
        if (typeof(Component).IsAssignableFrom(t))
        {
            var go = Find(s, out Component c);
            return c != null && t.IsInstanceOfType(c) ? c : go?.GetComponent(t);
        }
        throw new ArgumentException("cannot type an argument as " + t.Name);
    }

    /// <summary>A component type name (its active instance) or a slash path from a root object.</summary>
    public static GameObject Find(string target, out Component typed)
    {
        typed = null;
        if (!target.Contains("/"))
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => { try { return a.GetType(target); } catch { return null; } })
                .FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
            if (type != null)
            {
                // Its active instance, else (a button may call into a hidden panel) any instance.
                typed = Active(type).FirstOrDefault() ?? Scene.Roots.Where(r => r).SelectMany(r => r.GetComponentsInChildren<Component>(true)).FirstOrDefault(type.IsInstanceOfType);
                if (typed != null) return typed.gameObject;
            }
        }
        var parts = target.Split('/');
        var roots = Active(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).Concat(Scene.Roots);
        var go = roots.FirstOrDefault(g => g && g.name == parts[0]);
        for (int i = 1; go != null && i < parts.Length; i++)
        {
            Transform ch = int.TryParse(parts[i], out int n) ? (n < go.transform.childCount ? go.transform.GetChild(n) : null) : go.transform.Find(parts[i]);
            go = ch ? ch.gameObject : null;
        }
        return go;
    }

    static IEnumerable<Component> Active(Type t) =>
        ((Array)typeof(UnityEngine.Object).GetMethod("FindObjectsOfType", Type.EmptyTypes).MakeGenericMethod(t).Invoke(null, null)).Cast<Component>();

    /// <summary>The object's path as a target: a name, or the child index where siblings share the name.</summary>
    public static string PathOf(Transform t)
    {
        string p = null;
        for (; t != null; t = t.parent)
        {
            string n = t.name;
            if (t.parent != null)
                for (int i = 0; i < t.parent.childCount; i++)
                    if (t.parent.GetChild(i) != t && t.parent.GetChild(i).name == n) { n = t.GetSiblingIndex().ToString(); break; }
            p = p == null ? n : n + "/" + p;
        }
        return p;
    }

    /// <summary>What the player sees: active texts, printed when they change.</summary>
    public class View
    {
        readonly Dictionary<Text, string> last = new Dictionary<Text, string>();
        public void Print()
        {
            foreach (Text t in Active(typeof(Text)))
            {
                string s = t.text ?? "";
                if (last.TryGetValue(t, out string old) && old == s) continue;
                last[t] = s;
                if (s.Length > 0 || old != null) Console.WriteLine(PathOf(t.transform) + ": " + s.Replace("\n", "\\n"));
            }
        }
    }
}
