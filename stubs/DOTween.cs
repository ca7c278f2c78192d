// Stand-in for DOTween (DG.Tweening), written from the project's callers (not DOTween's source).
// Tweens move a transform's local x or y, or a material's colour, linearly over their duration
// as game frames pass (they tick on EngineHost.Frame), end exactly at the end value, and stop
// when their target is destroyed. DOTween.Clear kills them all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public enum LogBehaviour { Default, Verbose, ErrorsOnly }

public delegate void TweenCallback();

public class Tweener
{
    readonly UnityEngine.Object target;
    readonly float duration;
    readonly Func<Action<float>> begin;     // takes the start value on the first tick
    Action<float> apply;
    float elapsed;
    TweenCallback onComplete;
    internal bool dead;

    internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
    {
        this.target = target;
        this.duration = duration;
        this.begin = begin;
    }

    public bool IsActive() => !dead;

    public Tweener OnComplete(TweenCallback action)
    {
        onComplete = action;
        return this;
    }

    /// <summary>
    /// Kill(true) only sets the end value here and skips OnComplete; DOTween completes the tween
    /// first, which fires OnComplete.
    /// </summary>
    public void Kill(bool complete = false)
    {
        if (dead) return;
        if (complete && target != null) (apply ?? begin())(1f);
        dead = true;
    }

    internal void Tick(float dt)
    {
        if (target == null) { dead = true; return; }
        apply ??= begin();
        elapsed += dt;
        float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
        apply(t);
        if (t < 1f) return;
        dead = true;
        onComplete?.Invoke();
    }
}

public static class DOTween
{
    static readonly List<Tweener> tweens = new List<Tweener>();

    static DOTween()
    {
        EngineHost.Frame += Tick;
        EngineHost.Resetting += () => Clear();
    }

    /// <summary>
    /// Does nothing here and returns nothing; DOTween's Init applies the recycling, safe-mode and
    /// log settings and returns an IDOTweenInit.
    /// </summary>
    public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

    public static void Clear(bool destroy = false)
    {
        foreach (var t in tweens) t.dead = true;
        tweens.Clear();
    }

    internal static Tweener Add(Tweener t)
    {
        tweens.Add(t);
        return t;
    }

    static void Tick()
    {
        foreach (var t in tweens.ToArray())
            if (!t.dead) t.Tick(EngineHost.FrameTime);
        tweens.RemoveAll(t => t.dead);
    }

    static float Lerp(float from, float to, float t) => t >= 1f ? to : from + (to - from) * t;

    internal static Tweener Move(Transform target, float endValue, float duration, bool y) =>
        Add(new Tweener(target, duration, () =>
        {
            var p = target.localPosition;
            float from = y ? p.y : p.x;
            return t =>
            {
                var q = target.localPosition;
                if (y) q.y = Lerp(from, endValue, t);
                else q.x = Lerp(from, endValue, t);
                target.localPosition = q;
            };
        }));

    internal static Tweener Colour(Material target, Color endValue, float duration) =>
        Add(new Tweener(target, duration, () =>
        {
            var from = target.color;
            return t => target.color = t >= 1f ? endValue : Color.Lerp(from, endValue, t);
        }));
}

public static class ShortcutExtensions
{
    /// <summary>
    /// snapping is ignored here; in DOTween, true rounds the moved value to whole numbers.
    /// </summary>
    public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
        DOTween.Move(target, endValue, duration, false);

    public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
        DOTween.Move(target, endValue, duration, true);

    public static Tweener DOColor(this Material target, Color endValue, float duration) =>
        DOTween.Colour(target, endValue, duration);
}
