// Stand-in for the iTween plug-in (not on NuGet): a small working replacement of the calls the game
// makes. An iTween component lives on the object while a tween runs; tweens are linear (easetype is
// ignored), driven by Update with Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    bool isColor, running = true, started;
    float delay, duration, elapsed;
    Vector3 fromPos, toPos;
    Color fromColor, toColor;

    /// <summary>Builds the argument table from key/value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>Moves the object to "position" over "time" or at "speed" (units/second).</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    /// <summary>Fades the color of the object's renderer material to "color" over "time".</summary>
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    /// <summary>Stops and removes every tween on the object.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    static void Launch(GameObject target, Hashtable raw, bool color)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in raw) a[e.Key.ToString().ToLower()] = e.Value;
        // A new tween of the same kind replaces the running one, as iTween's conflict check does.
        foreach (iTween t in target.GetComponents<iTween>()) if (t.running && t.isColor == color) t.Dispose();
        iTween tw = target.AddComponent<iTween>();
        tw.args = a;
        tw.isColor = color;
        tw.delay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0f;
    }

    void Dispose()
    {
        running = false;
        Destroy(this);
    }

    bool IsLocal { get { return args.Contains("islocal") && (bool)args["islocal"]; } }

    void Begin()
    {
        started = true;
        if (isColor)
        {
            fromColor = GetComponent<Renderer>().material.color;
            toColor = (Color)args["color"];
            duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
            return;
        }
        fromPos = IsLocal ? transform.localPosition : transform.position;
        object p = args["position"];
        toPos = p is Vector2 ? (Vector3)(Vector2)p : (Vector3)p;
        if (args.Contains("speed"))
        {
            Vector3 d = toPos - fromPos;
            duration = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) / Convert.ToSingle(args["speed"]);
        }
        else
            duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    void Update()
    {
        if (!running) return;
        if (delay > 0f) { delay -= Time.deltaTime; return; }
        if (!started) Begin();
        elapsed += Time.deltaTime;
        float k = duration <= 0f || elapsed >= duration ? 1f : elapsed / duration;
        if (isColor)
            GetComponent<Renderer>().material.color = new Color(fromColor.r + (toColor.r - fromColor.r) * k,
                fromColor.g + (toColor.g - fromColor.g) * k, fromColor.b + (toColor.b - fromColor.b) * k,
                fromColor.a + (toColor.a - fromColor.a) * k);
        else if (IsLocal)
            transform.localPosition = fromPos + (toPos - fromPos) * k;
        else
            transform.position = fromPos + (toPos - fromPos) * k;
        if (k < 1f) return;
        Dispose();
        if (args.Contains("oncomplete"))
        {
            GameObject to = args["oncompletetarget"] as GameObject ?? gameObject;
            if (args.Contains("oncompleteparams")) to.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            else to.SendMessage((string)args["oncomplete"]);
        }
    }
}
