// Scene 0 built in plain C#: the menu (Game, active) and the world (inactive under Game/world until the
// menu starts it). Objects are made under inactive parents, wired, and then switched on in an order in
// which each Awake/Start finds what it reads. Wire() fills what the inspector would: see its comment.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>Photon server address the game connects to (a setting; loopback).</summary>
    public static string Server = "127.0.0.1:5055";
    /// <summary>Port of the JSON echo server that Client talks to.</summary>
    public static int JsonPort = 0;
    /// <summary>The root objects of the last build.</summary>
    public static List<GameObject> Roots = new List<GameObject>();

    static readonly HashSet<GameObject> templates = new HashSet<GameObject>();
    static readonly List<string> unwired = new List<string>();

    // ---------- small builders ----------
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }
    static GameObject Go(string name, GameObject parent, bool active = true) => Go(name, parent ? parent.transform : null, active);
    /// <summary>A child object named after the component type, with that component.</summary>
    static T Obj<T>(GameObject parent, string name = null, bool active = true) where T : Component =>
        Go(name ?? typeof(T).Name, parent, active).AddComponent<T>();
    static T Add<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
    static Text Txt(GameObject parent, string name, string text = "")
    {
        var t = Obj<Text>(parent, name);
        t.text = text;
        return t;
    }
    /// <summary>A button object with a label child (child 0) and its persistent call, if given.</summary>
    static Text Btn(GameObject parent, string name, string label, UnityEngine.Events.UnityAction click = null)
    {
        var b = Go(name, parent);
        b.Add<Image>();
        var btn = b.Add<Button>();
        if (click != null) btn.onClick.AddListener(click);
        return Txt(b, "Text", label);
    }
    /// <summary>An inactive template (pool prefab) under the parking object.</summary>
    static GameObject Tpl(string name, GameObject parent)
    {
        var go = Go(name, parent, false);
        templates.Add(go);
        return go;
    }
    static void Kids(GameObject parent, int n, Action<GameObject, int> make = null, string name = "")
    {
        for (int i = 0; i < n; i++) { var c = Go(name + i, parent); make?.Invoke(c, i); }
    }
    static T Blank<T>(string name = "") where T : UnityEngine.Object
    {
        var o = (T)Activator.CreateInstance(typeof(T), true);
        o.name = name;
        return o;
    }
    static TextAsset Table(string file)
    {
        // Next to Game.dll (its build copies src/Resources there); CodeBase survives a test runner's shadow copy.
        var asm = typeof(GameManager).Assembly;
        string p = new[] { new Uri(asm.CodeBase).LocalPath, asm.Location, AppDomain.CurrentDomain.BaseDirectory + "/x" }
            .Select(d => Path.Combine(Path.GetDirectoryName(d), "Resources", file)).FirstOrDefault(File.Exists)
            ?? throw new FileNotFoundException("table not found next to Game.dll", file);
        // A trailing line break would give an empty last line, which Choujiang cannot parse.
        return new TextAsset(File.ReadAllText(p).TrimEnd('\r', '\n'));
    }
    static List<T> L<T>(params T[] a) => new List<T>(a);
    static List<T> N<T>(int n, Func<int, T> f) => Enumerable.Range(0, n).Select(f).ToList();

    // ---------- the generic auto-wiring ----------
    static bool Leaf(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
    static GameObject TemplateOf(Component c)
    {
        for (var t = c.transform; t != null; t = t.parent) if (templates.Contains(t.gameObject)) return t.gameObject;
        return null;
    }

    /// <summary>
    /// Does the inspector's part for every game component under the roots, for each public instance field
    /// still null: a game component type with exactly one instance in the scene (or inside the same
    /// template) is wired to it; a GameObject or a Unity component (Transform, Text, Image, Button, ...)
    /// gets a child object named after the field; an asset (Sprite, Material, AudioClip, ...) a blank one;
    /// strings, lists and arrays are made empty, serializable classes new, as Unity's serializer does.
    /// </summary>
    static void Wire(IEnumerable<GameObject> roots)
    {
        var comps = roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).Where(c => !Leaf(c.GetType())).ToList();
        var tplOf = comps.ToDictionary(c => c, TemplateOf);
        foreach (var c in comps)
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsInitOnly || f.IsLiteral || f.GetValue(c) != null || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t == typeof(GameObject)) v = Go(f.Name, c.gameObject);
                else if (typeof(Component).IsAssignableFrom(t) && Leaf(t))
                    v = t == typeof(Transform) || t == typeof(RectTransform) ? (object)Go(f.Name, c.gameObject).transform : Go(f.Name, c.gameObject).AddComponent(t);
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    var inTpl = comps.Where(o => t.IsInstanceOfType(o) && tplOf[c] != null && tplOf[o] == tplOf[c]).ToList();
                    var inScene = comps.Where(o => t.IsInstanceOfType(o) && tplOf[o] == null).ToList();
                    if (inTpl.Count == 1) v = inTpl[0];
                    else if (inScene.Count == 1) v = inScene[0];
                    else unwired.Add(c.GetType().Name + "." + f.Name + " (" + inScene.Count + ")");
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(TextAsset) && !t.IsAbstract)
                {
                    try { v = Activator.CreateInstance(t, true); ((UnityEngine.Object)v).name = f.Name; } catch { v = null; }
                }
                else if (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    v = Activator.CreateInstance(t);
                if (v != null) f.SetValue(c, v);
            }
    }

    /// <summary>
    /// Builds scene 0 (tests: after Engine.Reset()); registers itself as scene 0 for SceneManager.LoadScene(0).
    /// </summary>
    public static void Build()
    {
        templates.Clear();
        unwired.Clear();
        Roots = new List<GameObject>();
        Engine.RegisterScene(0, Build);     // SceneManager.LoadScene(0) builds it again
        if (StandInGameServer.Address == null) StandInGameServer.Address = Server;
        if (Client.ip == null) Client.ip = "127.0.0.1";
        if (JsonPort == 0) JsonPort = StandInJsonServer.Start(0);     // tests: one echo server for every build
        if (Client.port == 0) Client.port = JsonPort;

        var cam = new GameObject("Main Camera");
        var camera = cam.AddComponent<Camera>();
        camera.orthographicSize = 5;
        cam.transform.position = new Vector3(0, 4.5f, -10);
        cam.AddComponent<GameCamera>();
        var es = new GameObject("EventSystem");
        es.AddComponent<EventSystem>();
        Roots.Add(cam);
        Roots.Add(es);

        // The menu root stays inactive while it is built, then wakes before the world exists in play.
        var game = Go("Game", (Transform)null, false);
        Roots.Add(game);
        var world = Go("world", game, false);
        BuildMenu(game, world);
        BuildWorld(world);
        Wire(new[] { game });
        Data(world);
        if (Environment.GetEnvironmentVariable("HOST_DEBUG") != null)
            foreach (var u in unwired) Console.WriteLine("unwired: " + u);
        game.SetActive(true);
    }
}
