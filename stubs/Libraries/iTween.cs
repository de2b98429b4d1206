// Small working replacement for the iTween library: only the calls that src/ makes. Each tween is a
// component on its target that moves, scales or fades the target over frames of scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutSine, easeOutSine }

    public enum LoopType { none, pingPong }

    public string tweenName;
    private string m_kind;
    private float m_time;
    private float m_elapsed;
    private EaseType m_ease;
    private LoopType m_loop;
    private Vector3 m_from;
    private Vector3 m_to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args, target.transform.position, (Vector3)args["position"]);
    }

    /// <summary>Fades the alpha of the target's SpriteRenderer colour.</summary>
    public static void ColorTo(GameObject target, Hashtable args)
    {
        float from = target.GetComponent<SpriteRenderer>().color.a;
        Launch(target, "color", args, new Vector3(from, 0f), new Vector3(Convert.ToSingle(args["a"]), 0f));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args, target.transform.localScale, (Vector3)args["scale"]);
    }

    public static void StopByName(string name)
    {
        foreach (iTween t in FindObjectsOfType<iTween>())
        {
            if (t.tweenName == name) Destroy(t);
        }
    }

    public static void Stop()
    {
        foreach (iTween t in FindObjectsOfType<iTween>()) Destroy(t);
    }

    /// <summary>
    /// Only name, time, easeType and loopType are read from the hash. Keys such as delay or
    /// oncomplete, which iTween uses, are ignored here.
    /// </summary>
    private static void Launch(GameObject target, string kind, Hashtable args, Vector3 from, Vector3 to)
    {
        iTween t = target.AddComponent<iTween>();
        t.m_kind = kind;
        t.tweenName = args.ContainsKey("name") ? (string)args["name"] : string.Empty;
        t.m_time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        // Without an easeType the tween eases with easeOutSine here, whereas iTween's default is
        // easeOutExpo.
        t.m_ease = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.easeOutSine;
        t.m_loop = args.ContainsKey("loopType") ? (LoopType)args["loopType"] : LoopType.none;
        t.m_from = from;
        t.m_to = to;
    }

    private void Update()
    {
        m_elapsed += Time.deltaTime;
        float p = m_time > 0f ? m_elapsed / m_time : 1f;
        if (m_loop == LoopType.pingPong)
        {
            p %= 2f;
            p = p > 1f ? 2f - p : p;
        }
        Apply(Vector3.Lerp(m_from, m_to, Ease(Mathf.Clamp01(p))));
        if (m_loop == LoopType.none && p >= 1f) Destroy(this);
    }

    private float Ease(float p)
    {
        switch (m_ease)
        {
            case EaseType.easeInOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * p) - 1));
            case EaseType.easeOutSine: return (float)Math.Sin(p * Math.PI / 2);
            default: return p;
        }
    }

    private void Apply(Vector3 v)
    {
        if (m_kind == "move")
        {
            transform.position = v;
        }
        else if (m_kind == "scale")
        {
            transform.localScale = v;
        }
        else
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            Color c = sr.color;
            c.a = v.x;
            sr.color = c;
        }
    }
}
