// Stand-in for LeanTween, the engine's tween library: moves an object to a point over a time,
// frame by frame in the player loop, and runs a callback on arrival.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float duration, passed;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = new LTDescr { target = gameObject, from = gameObject.transform.position, to = to, duration = time };
        tweens.Add(tween);
        return tween;
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }

    internal static void Update(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.target == null) { tweens.Remove(tween); continue; }
            tween.passed += deltaTime;
            float t = Math.Min(1, tween.passed / tween.duration);
            tween.target.transform.position = tween.from + (tween.to - tween.from) * t;
            if (t < 1) continue;
            tweens.Remove(tween);
            if (tween.onComplete != null) Engine.Try(tween.onComplete);
        }
    }
}
