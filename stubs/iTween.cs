// Small working replacement for the iTween tweening library (not its code): MoveTo and MoveFrom
// on x, y or z by speed or time, with delay, isLocal, three ease curves, pingPong looping and an
// oncomplete message; Stop. A tween is a component on the moved object and runs on scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack, easeInOutCirc }
    public enum LoopType { none, pingPong }

    Hashtable args;
    bool isLocal, begun, done;
    Vector3 from, to;
    float delay, duration, elapsed;

    /// <summary>Name and value pairs; names are read without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    /// <summary>Puts the object at the given place at once and moves it back to where it was.</summary>
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, true); }

    public static void Stop(GameObject target)
    {
        foreach (Component c in target.components.ToArray())
        {
            if (!(c is iTween tween) || tween.done) continue;
            tween.done = true;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, bool isFrom)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.isLocal = args["islocal"] is bool local && local;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0;
        if (isFrom)
        {
            tween.to = tween.position;
            tween.from = tween.Target(tween.to);
            tween.position = tween.from;
            tween.Begin();
        }
    }

    Vector3 position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    Vector3 Target(Vector3 v)
    {
        if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    void Begin()
    {
        begun = true;
        if (args.Contains("speed")) duration = (to - from).magnitude / Convert.ToSingle(args["speed"]);
        else duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
    }

    void Update()
    {
        if (done) return;
        float dt = Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
        }
        if (!begun)
        {
            from = position;
            to = Target(from);
            Begin();
        }
        elapsed += dt;
        float t = duration <= 0 ? 1 : elapsed / duration;
        if (args["looptype"] is LoopType loop && loop == LoopType.pingPong)
        {
            t %= 2;
            position = from + (to - from) * Ease(t <= 1 ? t : 2 - t);
            return;
        }
        if (t > 1) t = 1;
        position = from + (to - from) * Ease(t);
        if (t < 1) return;
        done = true;
        Destroy(this);
        if (args["oncomplete"] is string message)
        {
            GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage(message, args["oncompleteparams"]);
        }
    }

    float Ease(float t)
    {
        switch (args["easetype"] is EaseType e ? e : EaseType.easeOutBack)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInOutCirc:
                return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1) / 2;
            default:
                // Overshoots a little past the end and settles back.
                const float s = 1.70158f;
                float u = t - 1;
                return 1 + (s + 1) * u * u * u + s * u * u;
        }
    }
}
