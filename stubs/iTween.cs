// Replacement for the iTween tweening library: only the members the game calls, written from its
// callers. ScaleTo tweens localScale on the axes named "X", "Y", "Z" over "time" seconds of game
// (scaled) time with the "easetype" easing, through a small component that removes itself at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeOutElastic, easeOutQuart }

    // Pairs of key, value.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    // A new ScaleTo on an object replaces the one running on it.
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        ScaleTween old = target.GetComponent<ScaleTween>();
        if (old != null) UnityEngine.Object.Destroy(old);

        ScaleTween tween = target.AddComponent<ScaleTween>();
        tween.from = target.transform.localScale;
        tween.to = tween.from;
        if (args.ContainsKey("X")) tween.to.x = Convert.ToSingle(args["X"]);
        if (args.ContainsKey("Y")) tween.to.y = Convert.ToSingle(args["Y"]);
        if (args.ContainsKey("Z")) tween.to.z = Convert.ToSingle(args["Z"]);
        tween.duration = Convert.ToSingle(args["time"]);
        tween.easeType = (EaseType)args["easetype"];
    }

    static float Ease(EaseType type, float t)
    {
        if (t >= 1) return 1;
        if (type == EaseType.easeOutQuart) return 1 - (float)Math.Pow(1 - t, 4);
        const double p = 0.3;
        return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4) * (2 * Math.PI) / p) + 1);
    }

    // The component that runs one ScaleTo on its object.
    public class ScaleTween : MonoBehaviour
    {
        public Vector3 from, to;
        public float duration, elapsed;
        public EaseType easeType;

        void Update()
        {
            elapsed += Time.deltaTime;
            float k = Ease(easeType, elapsed / duration);
            transform.localScale = from + (to - from) * k;
            if (k >= 1) Destroy(this);
        }
    }
}
