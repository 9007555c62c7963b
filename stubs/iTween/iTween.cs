// Stand-in for the iTween tweening library (global namespace, as the real one): only MoveTo, ScaleTo,
// FadeTo, Hash, Count and Stop. Each tween is an iTween component on its object that eases linearly in
// Update by Time.deltaTime; a new tween of the same kind replaces the running one, as iTween's conflict
// check does. When it ends it calls "oncomplete" on "oncompletetarget" (default: its own object) by
// SendMessage with "oncompleteparams"; "looptype" loop restarts it instead. FadeTo fades the object's
// CanvasRenderer alpha.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Scale, Fade }

    Kind kind;
    Vector3 from, to;
    float time, elapsed;
    LoopType loopType;
    Hashtable args;

    /// <summary>A Hashtable from alternating keys and values.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Keys: "position" (world), "time", and the common ones.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, target.transform.position, (Vector3)args["position"], args);
    }

    /// <summary>Keys: "scale" (local), "time", and the common ones.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, target.transform.localScale, (Vector3)args["scale"], args);
    }

    /// <summary>Keys: "alpha", "time", and the common ones.</summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        float alpha = target.GetComponent<CanvasRenderer>().GetAlpha();
        Launch(target, Kind.Fade, new Vector3(alpha, 0f, 0f), new Vector3((float)args["alpha"], 0f, 0f), args);
    }

    /// <summary>How many tweens the object holds.</summary>
    public static int Count(GameObject target)
    {
        return target.GetComponents<iTween>().Length;
    }

    /// <summary>Stops and removes every tween of the object; their callbacks do not run.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Kill(tween);
        }
    }

    static void Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind)
            {
                Kill(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.time = (float)args["time"];
        tween.loopType = args["looptype"] is LoopType loop ? loop : LoopType.none;
        tween.args = args;
    }

    static void Kill(iTween tween)
    {
        tween.enabled = false;
        Destroy(tween);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Vector3 value = t < 1f ? Vector3.Lerp(from, to, t) : to;
        if (kind == Kind.Move)
        {
            transform.position = value;
        }
        else if (kind == Kind.Scale)
        {
            transform.localScale = value;
        }
        else
        {
            GetComponent<CanvasRenderer>().SetAlpha(value.x);
        }

        if (t < 1f)
        {
            return;
        }
        if (loopType != LoopType.none)
        {
            elapsed = 0f;
            if (loopType == LoopType.pingPong)
            {
                Vector3 swap = from;
                from = to;
                to = swap;
            }
            return;
        }

        Kill(this);
        string method = args["oncomplete"] as string;
        if (method != null)
        {
            GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
            receiver.SendMessage(method, args["oncompleteparams"]);
        }
    }
}
