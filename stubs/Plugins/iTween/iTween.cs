// Stand-in for iTween (tweens started by static calls): MoveTo moves an object's position to a target
// over a time, frame by frame, with the named ease, and sends the onUpdate / onComplete messages to
// the moved object. Stop ends every running tween.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private static readonly List<iTween> running = new List<iTween>();

    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private string easeType = "easeOutExpo";
    private string onUpdate;
    private string onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        // Only position, time, easeType, onUpdate and onComplete are read; iTween's other keys,
        // such as delay, looptype or islocal, are ignored in this stub.
        tween.to = args.ContainsKey("position") ? (Vector3)args["position"] : target.transform.position;
        tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        if (args.ContainsKey("easeType")) tween.easeType = args["easeType"].ToString();
        if (args.ContainsKey("onUpdate")) tween.onUpdate = args["onUpdate"] as string;
        if (args.ContainsKey("onComplete")) tween.onComplete = args["onComplete"] as string;
        running.Add(tween);
    }

    public static void Stop()
    {
        foreach (iTween tween in running.ToArray())
        {
            if (tween != null) Destroy(tween);
        }
        running.Clear();
    }

    private static float Ease(string type, float t)
    {
        switch (type)
        {
            case "linear": return t;
            case "easeInQuad": return t * t;
            case "easeOutQuad": return -t * (t - 2f);
            case "easeInOutQuad": return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case "easeOutExpo": return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
        // Ease names other than the five above fall back to linear here, while iTween itself
        // supports many more curves.
        return t;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        transform.position = Vector3.LerpUnclamped(from, to, Ease(easeType, t));
        if (!string.IsNullOrEmpty(onUpdate)) gameObject.SendMessage(onUpdate, SendMessageOptions.DontRequireReceiver);
        if (t >= 1f)
        {
            running.Remove(this);
            if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        running.Remove(this);
    }
}
