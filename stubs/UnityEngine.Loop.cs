// Stand-in for the Unity engine's player loop (messages, coroutines, invokes, destroy, scene load, cloning),
// written for this project. It renders nothing. `Engine` is the control surface used by the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, double at)> s_Destroys = new List<(Object, double)>();
        static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int? s_PendingScene;
        static double s_FixedAcc;
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysNext = new HashSet<KeyCode>();

        public static string DataPath = "", PersistentDataPath = "";
        public static GameObject PointerOver;
        public static Vector3 MousePosition;
        internal static IEnumerable<GameObject> AllObjects => s_Objects.Where(g => !g.m_Destroyed).ToList();

        public static void RegisterScene(int index, Action build) => s_Scenes[index] = build;
        public static void Click(GameObject go)
        {
            PointerOver = go;
            EventSystem.current?.SetSelectedGameObject(go);
        }
        public static void PressKey(KeyCode k) => s_KeysNext.Add(k);
        internal static void LoadScene(int index) => s_PendingScene = index;

        public static void Run(float seconds, float frame = 0.1f)
        {
            for (double t = 0; t < seconds - 1e-5; t += frame) Frame((float)Math.Min(frame, seconds - t));
        }

        public static void Frame(float seconds)
        {
            KeysDown.Clear(); KeysDown.UnionWith(s_KeysNext); s_KeysNext.Clear();
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.s_Unscaled += seconds;
            float scaled = seconds * Time.timeScale;
            RunStarts();
            s_FixedAcc += scaled;
            if (s_FixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                var live = Live();
                // Fixed steps repeat until the accumulator is drained, with no cap, so one
                // Frame(1) at the default 0.02 step runs FixedUpdate 50 times; Unity limits this
                // catch-up per frame by Time.maximumDeltaTime, so it runs fewer.
                while (s_FixedAcc >= Time.fixedDeltaTime - 1e-6)
                {
                    s_FixedAcc -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    // Time.time is not advanced during these steps and still holds the previous
                    // frame's value, whereas Unity reports Time.fixedTime as Time.time inside
                    // FixedUpdate.
                    foreach (var b in live) if (b.m_Started && b.m_Live && !b.m_Destroyed) Call(b, "FixedUpdate");
                }
            }
            Time.deltaTime = scaled;
            Time.s_Time += scaled;
            RunStarts();
            foreach (var b in Live()) if (b.m_Started && b.m_Live) Call(b, "Update");
            RunInvokes();
            RunRoutines();
            foreach (var b in Live()) if (b.m_Started && b.m_Live) Call(b, "LateUpdate");
            EndOfFrame();
        }

        public static void Reset()
        {
            foreach (var go in s_Objects.ToList()) if (!go.m_Destroyed) Kill(go, false);
            s_Objects.Clear(); s_Routines.Clear(); Invokes.Clear(); s_Destroys.Clear();
            s_PendingScene = null; s_FixedAcc = 0;
            Time.s_Time = Time.s_Unscaled = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0; Time.timeScale = 1;
            PointerOver = null; MousePosition = Vector3.zero; KeysDown.Clear(); s_KeysNext.Clear();
            EventSystem.current = null;
        }

        // ---- objects and messages ----
        internal static void Register(GameObject go) => s_Objects.Add(go);

        static List<MonoBehaviour> Live()
        {
            var r = new List<MonoBehaviour>();
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Comps) if (c is MonoBehaviour b && b.m_Live) r.Add(b);
            return r;
        }
        static void RunStarts()
        {
            foreach (var b in Live())
                if (!b.m_Started && b.m_Live && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
        }

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            var key = (t, name, args);
            if (s_Methods.TryGetValue(key, out var m)) return m;
            for (var tt = t; m == null && tt != null && tt != typeof(MonoBehaviour); tt = tt.BaseType)
            {
                var ms = tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && !x.IsGenericMethod).ToList();
                m = ms.FirstOrDefault(x => x.GetParameters().Length == args) ?? (args == 1 ? ms.FirstOrDefault(x => x.GetParameters().Length == 0) : null);
            }
            return s_Methods[key] = m;
        }

        // calls a message if the script has it; an exception is logged and the loop goes on
        internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
        {
            if (!(c is MonoBehaviour b) || c.m_Destroyed) return false;
            var m = FindMethod(c.GetType(), name, withArg ? 1 : 0);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator it) StartRoutine(b, it, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        internal static void Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            bool found = false;
            foreach (var c in go.m_Comps.ToArray()) found |= Call(c, name, value, value != null);
            if (!found) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Awake (once, when first active) then OnEnable; called when a component is added to an active object
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.m_Destroyed) return;
            if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake"); }
            Refresh(b);
        }
        internal static void Refresh(Behaviour b)
        {
            bool want = !b.m_Destroyed && b.m_Awoken && b.enabled && b.gameObject.activeInHierarchy;
            if (want == b.m_Live) return;
            b.m_Live = want;
            Call(b, want ? "OnEnable" : "OnDisable");
        }

        internal static void ActiveChanged(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (var ch in t.m_Children.ToArray()) if (ch.gameObject.m_Active) Walk(ch); }
            Walk(root.transform);
            foreach (var go in list)
            {
                bool on = go.activeInHierarchy;
                if (!on) foreach (var c in go.m_Comps) if (c is MonoBehaviour mb) foreach (var r in Routines(mb)) r.m_Done = true;
                foreach (var c in go.m_Comps.ToArray())
                {
                    if (go.activeInHierarchy != on) break;
                    if (on) Wake(c); else if (c is Behaviour b) Refresh(b);
                }
            }
        }

        // ---- destroy ----
        internal static void DestroyLater(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed) return;
            s_Destroys.Add((obj, Time.s_Time + t));
        }

        static void EndOfFrame()
        {
            var due = s_Destroys.Where(d => d.at <= Time.s_Time + 1e-6).ToList();
            s_Destroys.RemoveAll(d => d.at <= Time.s_Time + 1e-6);
            foreach (var (obj, _) in due) DestroyNow(obj);
            if (s_PendingScene is int idx)
            {
                s_PendingScene = null;
                foreach (var go in s_Objects.ToList())
                    if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) Kill(go, true);
                s_Objects.RemoveAll(g => g.m_Destroyed);
                if (s_Scenes.TryGetValue(idx, out var build)) build();
                else Debug.LogError("Scene " + idx + " is not registered");
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Routines.RemoveAll(r => r.m_Done);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            // A Transform falls to the final branch and is only flagged destroyed while its
            // GameObject lives on; Unity refuses to destroy a Transform and logs an error instead.
            if (obj is GameObject go) Kill(go, true);
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.m_Live) { b.m_Live = false; Call(b, "OnDisable"); }
                if (!(c is Behaviour bb) || bb.m_Awoken) Call(c, "OnDestroy");
                c.m_Destroyed = true;
                c.gameObject.m_Comps.Remove(c);
                Forget(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Kill(GameObject go, bool disable)
        {
            if (go.m_Destroyed) return;
            var all = new List<GameObject>();
            void Walk(Transform t) { all.Add(t.gameObject); foreach (var ch in t.m_Children) Walk(ch); }
            Walk(go.transform);
            foreach (var g in all)
                foreach (var c in g.m_Comps.ToArray())
                {
                    if (disable && c is Behaviour b && b.m_Live) { b.m_Live = false; Call(b, "OnDisable"); }
                    if (c is Behaviour bb && bb.m_Awoken) Call(c, "OnDestroy");
                }
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Comps) { c.m_Destroyed = true; Forget(c); }
            }
        }
        static void Forget(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            foreach (var r in s_Routines) if (r.m_Owner == mb) r.m_Done = true;
            Invokes.RemoveAll(i => i.Owner == mb);
        }

        // ---- coroutines ----
        internal static IEnumerable<Coroutine> Routines(MonoBehaviour owner) => s_Routines.Where(r => r.m_Owner == owner && !r.m_Done).ToList();

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_Name = name };
            c.m_Stack.Push(routine);
            s_Routines.Add(c);
            Step(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.m_YieldFrame) return false;
            switch (c.m_Wait)
            {
                case WaitForSeconds _: return Time.s_Time >= c.m_WaitUntil - 1e-6;
                case Coroutine inner: return inner.m_Done;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; return; }
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_WaitUntil = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        static void RunRoutines()
        {
            foreach (var c in s_Routines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; continue; }
                if (Ready(c)) Step(c);
            }
            s_Routines.RemoveAll(r => r.m_Done);
        }

        // ---- invokes ----
        internal class PendingInvoke { public MonoBehaviour Owner; public string Method; public double At; public float Repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (FindMethod(owner.GetType(), method, 0) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
            Invokes.Add(new PendingInvoke { Owner = owner, Method = method, At = Time.s_Time + time, Repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var i in Invokes.OrderBy(x => x.At).ToList())
            {
                if (!Invokes.Contains(i) || i.At > Time.s_Time + 1e-6) continue;
                if (i.Repeat > 0) i.At += i.Repeat; else Invokes.Remove(i);
                if (!i.Owner.m_Destroyed) Call(i.Owner, i.Method);
            }
        }

        // ---- Instantiate: clone the hierarchy, remap references that point inside it ----
        internal static Object Clone(Object original)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject Make(GameObject s, Transform p)
            {
                var d = new GameObject(s.name, s.transform.GetType()) { layer = s.layer };
                d.m_Active = s.m_Active;
                map[s] = d; map[s.transform] = d.transform;
                var st = s.transform; var dt = d.transform;
                dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
                pairs.Add((st, dt));
                if (p != null) { dt.m_Parent = p; p.m_Children.Add(dt); }
                foreach (var c in s.m_Comps)
                {
                    if (c is Transform) continue;
                    var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.m_GameObject = d;
                    d.m_Comps.Add(nc);
                    map[c] = nc;
                    if (c is Behaviour cb) ((Behaviour)nc).m_Enabled = cb.m_Enabled;
                    pairs.Add((c, nc));
                }
                foreach (var ch in st.m_Children) Make(ch.gameObject, dt);
                return d;
            }
            var root = Make(srcGo, null);
            root.name = srcGo.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            if (root.activeInHierarchy) ActiveChanged(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static readonly HashSet<Type> s_EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && !s_EngineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied here too unless marked NonSerialized; Unity's
                    // Instantiate copies only public fields and those marked SerializeField, so in
                    // Unity other private fields keep the clone's initializer values.
                    if (t == typeof(Transform) || f.IsNotSerialized) continue;
                    var v = f.GetValue(src);
                    if (TryCopy(v, map, out var nv)) f.SetValue(dst, nv);
                }
        }

        // false: leave the clone's own (initializer) value, as Unity does for what it does not serialize
        static bool TryCopy(object v, Dictionary<object, object> map, out object r)
        {
            r = v;
            if (v is Delegate) return false;
            // A null field stays null in the clone; Unity's serializer instead gives a null field
            // of a serializable class type a new instance.
            if (v == null || v is string) return true;
            var t = v.GetType();
            if (v is Object o) { r = map.TryGetValue(o, out var m) ? m : o; return true; }
            if (t.IsPrimitive || t.IsEnum) return true;
            if (map.TryGetValue(v, out var done)) { r = done; return true; }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, out var e)) na.SetValue(e, i);
                r = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(TryCopy(e, map, out var ne) ? ne : null);
                r = nl; return true;
            }
            if (v is Events.UnityEventBase ev)
            {
                var ne = (Events.UnityEventBase)Activator.CreateInstance(t, true);
                ne.CopyFrom(ev, o2 => map.TryGetValue(o2, out var m2) ? (Object)m2 : o2);
                r = ne; return true;
            }
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine") return true;
                var box = Activator.CreateInstance(t);
                CopyPlain(v, box, map);
                r = box; return true;
            }
            if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System"))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); } catch { n = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t); }
                map[v] = n;
                CopyPlain(v, n, map);
                r = n; return true;
            }
            return false;
        }
        static void CopyPlain(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && TryCopy(f.GetValue(src), map, out var nv)) f.SetValue(dst, nv);
        }

        sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
