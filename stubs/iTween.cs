// Stand-in for iTween (the outside tweening package): ScaleTo, Hash and EaseType as the project's
// scripts call them. The engine stand-in advances the tweens once a frame. Written from the callers,
// not from the package.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeOutElastic }

    class Tween
    {
        public GameObject target;
        public Vector3 from, to;
        public float time, elapsed;
        public bool realtime, elastic;
    }

    static readonly List<Tween> tweens = new List<Tween>();

    /// <summary>A table from name, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves localScale to "x", "y", "z" over "time" seconds (unscaled with "ignoretimescale");
    /// replaces a scale tween already running on the object.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        Vector3 from = target.transform.localScale, to = from;
        if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
        tweens.Add(new Tween
        {
            target = target,
            from = from,
            to = to,
            time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f,
            realtime = args["ignoretimescale"] is bool b && b,
            elastic = args.ContainsKey("easetype") && args["easetype"].ToString() == EaseType.easeOutElastic.ToString()
        });
    }

    internal static void Advance()
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (t.target == null) { tweens.Remove(t); continue; }
            if (!t.target.activeInHierarchy) continue;
            t.elapsed += t.realtime ? Time.unscaledDeltaTime : Time.deltaTime;
            float p = t.time <= 0 ? 1 : Math.Min(1, t.elapsed / t.time);
            float k = p >= 1 || !t.elastic ? p : (float)(1 + Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * 2 * Math.PI / 3));
            t.target.transform.localScale = t.from + (t.to - t.from) * k;
            if (p >= 1) tweens.Remove(t);
        }
    }

    internal static void Clear() { tweens.Clear(); }
}
