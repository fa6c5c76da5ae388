// Stand-in for iTween (MoveTo, RotateTo, Hash, EaseType): a component on the tweened object that moves or turns it over scaled time, then sends oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInExpo, easeInBounce }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    // Keys read: path (Vector3[]) or position, time or speed (units a second along the path), easetype,
    // oncomplete/oncompletetarget/oncompleteparams, onupdate/onupdatetarget/onupdateparams.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3[] path = args["path"] as Vector3[];
        if (path == null && args["position"] is Vector3 p) path = new[] { p };
        Vector3[] points = new Vector3[1 + (path != null ? path.Length : 0)];
        points[0] = target.transform.position;
        if (path != null) path.CopyTo(points, 1);
        Launch(target, args, false).points = points;
    }

    // Key read besides the common ones: rotation (euler angles, world), reached the short way round.
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.eulerAngles, to = args["rotation"] is Vector3 r ? r : from;
        iTween t = Launch(target, args, true);
        t.fromAngles = from;
        t.toAngles = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
    }

    static float Turn(float from, float to) { return ((to - from) % 360f + 540f) % 360f - 180f; }

    // A new tween of the same kind on the object replaces the running one.
    static iTween Launch(GameObject target, Hashtable args, bool rotate)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.rotate == rotate) { old.done = true; Destroy(old); }
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.rotate = rotate;
        object ease = args["easetype"];
        // A missing or unlisted easetype leaves the ease at linear in this stub, unlike iTween,
        // whose default ease is easeOutExpo; this enum also lacks most of iTween's ease names.
        if (ease is EaseType e) t.ease = e;
        else if (ease is string s) Enum.TryParse(s, out t.ease);
        return t;
    }

    Hashtable args;
    bool rotate, done;
    EaseType ease;
    Vector3[] points;
    Vector3 fromAngles, toAngles;
    float elapsed, duration = -1f;

    void Update()
    {
        if (done) return;
        if (duration < 0f)
        {
            float length = rotate ? (toAngles - fromAngles).magnitude : PathLength();
            // No delay key is read, so the stub starts moving on its first update, unlike iTween,
            // which waits out a given delay first.
            duration = args["time"] != null ? Convert.ToSingle(args["time"]) : args["speed"] != null ? length / Math.Max(Convert.ToSingle(args["speed"]), 1e-5f) : 1f;
        }
        elapsed += Time.deltaTime;
        float k = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        float e = Ease(ease, k);
        if (rotate) transform.eulerAngles = fromAngles + (toAngles - fromAngles) * e;
        else transform.position = PointAt(e);
        Send("onupdate");
        if (k < 1f || done) return;
        done = true;
        Destroy(this);
        Send("oncomplete");
    }

    void Send(string key)
    {
        if (!(args[key] is string method)) return;
        GameObject to = args[key + "target"] as GameObject ?? gameObject;
        if (to == null) return;
        if (args[key + "params"] != null) to.SendMessage(method, args[key + "params"], SendMessageOptions.DontRequireReceiver);
        else to.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    float PathLength()
    {
        float length = 0f;
        for (int i = 1; i < points.Length; i++) length += (points[i] - points[i - 1]).magnitude;
        return length;
    }

    // The point a fraction of the way along the path through the nodes, measured by length.
    Vector3 PointAt(float fraction)
    {
        // The stub runs along straight segments between the nodes, unlike iTween, which curves the
        // path through them.
        float left = fraction * PathLength();
        for (int i = 1; i < points.Length; i++)
        {
            float part = (points[i] - points[i - 1]).magnitude;
            if (left <= part && part > 0f) return points[i - 1] + (points[i] - points[i - 1]) * (left / part);
            left -= part;
        }
        return points[points.Length - 1];
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
            default: return t;
        }
    }

    static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
