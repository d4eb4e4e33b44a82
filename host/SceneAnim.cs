// The animation events of scene 0. Nothing is animated here, so a clip's event is named by the scene:
// while the animator's bool is set, the method is sent to the object once every period (seconds).
using UnityEngine;

public class AnimClipEvent : MonoBehaviour
{
    public Animator anim;
    public string whileBool;
    public string method;
    public float period = 1;
    float t;

    void Update()
    {
        if (!anim.GetBool(whileBool)) { t = 0; return; }
        t += Time.deltaTime;
        if (t < period) return;
        t -= period;
        SendMessage(method);
    }
}

public static partial class Scene
{
    /// <summary>A fighter's attack clip calls Boby.Attack at each swing.</summary>
    static void Fighter(Boby b)
    {
        b.anim = b.gameObject.AddComponent<Animator>();
        var e = b.gameObject.AddComponent<AnimClipEvent>();
        e.anim = b.anim;
        e.whileBool = "Attack";
        e.method = "Attack";
        e.period = 1;
    }
}
