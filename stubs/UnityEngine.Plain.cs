// Stand-in for the Unity engine's platform, rendering, audio, animation and 2D physics components, written for
// this project from what the scripts call. It renders and plays nothing: the components only keep their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Always WindowsPlayer in this stub; Unity reports the platform the player is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static string dataPath => Engine.DataPath;
        public static string persistentDataPath => Engine.PersistentDataPath;
        public static bool runInBackground { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, while Unity gives the current screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.MousePosition;
        public static bool GetKeyDown(KeyCode key) => Engine.KeysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + string.Join("\n",
            exception.ToString().Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("(wrapper ") && !l.Contains("UnityEngine.Engine."))));
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        public string text = "";
        public void SelectAll() { }
        /// <summary>
        /// Copies the whole text whether or not SelectAll ran, and SelectAll does nothing here;
        /// Unity's Copy copies only the selected text.
        /// </summary>
        public void Copy() => GUIUtility.systemCopyBuffer = text;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // Android-only in Unity; on this desktop stand-in there is no current activity
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T GetStatic<T>(string fieldName) => default;
        public void Call(string methodName, params object[] args) { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // orthographic, looking along +z
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Takes the first enabled camera on an active object, in Engine.AllObjects order; Unity
        /// picks the first enabled camera tagged MainCamera and gives null when none is tagged.
        /// </summary>
        public static Camera main => Engine.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public float aspect => (float)Screen.width / Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (orthographicSize * aspect) * 0.5f * Screen.width + Screen.width * 0.5f,
                (p.y - c.y) / orthographicSize * 0.5f * Screen.height + Screen.height * 0.5f, p.z - c.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source?.name ?? ""; color = source?.color ?? Color.white; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        Material m_Material;
        // like Unity: reading `material` gives this renderer its own copy
        [NonSerialized] bool m_Own;
        public Material material
        {
            get { if (!m_Own) { m_Material = new Material(m_Material); m_Own = true; } return m_Material; }
            set { m_Material = value; m_Own = true; }
        }
        // one world unit per sprite, scaled by the transform
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        internal bool m_Emission = true;
        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public bool enabled { get => m_System.m_Emission; set => m_System.m_Emission = value; }
        }
        public EmissionModule emission => new EmissionModule { m_System = this };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, spatialBlend;
        public bool loop;
        public AudioClip StandInOneShot; // stand-in state: the last clip given to PlayOneShot
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) => StandInOneShot = c;
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true here, even for a name with no clip; Unity returns false when the animation
        /// cannot be played.
        /// </summary>
        public bool Play(string animation) => true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        /// <summary>
        /// The trigger stays true until it is overwritten, and GetBool reads it; Unity resets a
        /// trigger when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public virtual Bounds bounds => new Bounds(transform.position + Vector3.Scale(offset, transform.lossyScale), Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(offset, s), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        // hits the nearest active BoxCollider2D whose bounds the ray segment meets (a ray starting inside hits at 0)
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized;
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (var go in Engine.AllObjects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<BoxCollider2D>())
                {
                    if (!c.enabled) continue;
                    var b = c.bounds;
                    float t0 = 0, t1 = distance;
                    if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref t0, ref t1)) continue;
                    if (t0 < bestT) { bestT = t0; best = new RaycastHit2D { collider = c }; }
                }
            }
            return best;
        }
        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) { var t = a; a = b; b = t; }
            t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
            return t0 <= t1;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();
        public void RemoveAllListeners() => m_Calls.RemoveAll(d => !(d.Target is Object));   // runtime listeners only
        // Instantiate: listeners that are a method of a component (as the inspector's persistent calls) are copied,
        // pointed at the clone's component where it was inside the cloned hierarchy; lambdas (runtime listeners) are not
        internal void CopyFrom(UnityEventBase src, Func<Object, Object> remap)
        {
            foreach (var d in src.m_Calls)
                if (d.Target is Object o) m_Calls.Add(Delegate.CreateDelegate(d.GetType(), remap(o), d.Method));
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { foreach (UnityAction c in m_Calls.ToArray()) c(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in m_Calls.ToArray()) c(arg0); }
    }
}
