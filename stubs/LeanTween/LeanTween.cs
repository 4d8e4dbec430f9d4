// Replaces LeanTween, a tween library: tweens that run each frame on scaled time, with easing and
// completion callbacks, dropped by cancel or when their object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only a few of LeanTween's ease types exist here; the library offers many more.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutBack, easeInBounce, easeOutBounce, punch }

public class LTDescr
{
    internal GameObject target;
    internal float time, elapsed;
    internal Action<float> apply;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setEasePunch() { return setEase(LeanTweenType.punch); }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    internal float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutBack: return 1f + 2.70158f * Mathf.Pow(t - 1f, 3) + 1.70158f * Mathf.Pow(t - 1f, 2);
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeInBounce: return 1f - Bounce(1f - t);
            case LeanTweenType.punch: return Mathf.Sin(3f * Mathf.PI * t) * (1f - t);
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f)
            return 7.5625f * t * t;
        if (t < 2f / 2.75f)
            return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f)
            return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }
}

public static class LeanTween
{
    /// <summary>
    /// The list has no size limit, unlike LeanTween, which keeps a fixed pool of simultaneous
    /// tweens sized by LeanTween.init.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// Tweens advance when the host runs its tween phase each frame, after every Update, coroutine
    /// step and due invoke. In LeanTween they advance from a MonoBehaviour's own Update. A host
    /// reset drops every tween.
    /// </summary>
    static LeanTween()
    {
        Host.TweenPhase += Update;
        Host.Resetting += tweens.Clear;
    }

    static void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween))
                continue;
            if ((object)tween.target != null && tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float t = tween.time <= 0f ? 1f : Math.Min(1f, tween.elapsed / tween.time);
            if (tween.apply != null)
                tween.apply(tween.Eased(t));
            if (t >= 1f)
            {
                tweens.Remove(tween);
                if (tween.onComplete != null)
                    tween.onComplete();
            }
        }
    }

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        LTDescr tween = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = tr.position;
        return Add(gameObject, time, t => tr.position = Vector3.LerpUnclamped(from, to, t));
    }

    // Follows the target as it moves.
    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = tr.position;
        return Add(gameObject, time, t => tr.position = Vector3.LerpUnclamped(from, to.position, t));
    }

    // Tweens one axis of a vector the transform holds.
    static LTDescr Axis(GameObject gameObject, float to, float time, int axis, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
    {
        Transform tr = gameObject.transform;
        float from = get(tr)[axis];
        return Add(gameObject, time, t => { Vector3 v = get(tr); v[axis] = Lerp(from, to, t); set(tr, v); });
    }

    static Vector3 Position(Transform tr) { return tr.position; }
    static Vector3 LocalPosition(Transform tr) { return tr.localPosition; }
    static Vector3 Scale(Transform tr) { return tr.localScale; }
    static Vector3 Angles(Transform tr) { return tr.localEulerAngles; }
    static void SetPosition(Transform tr, Vector3 v) { tr.position = v; }
    static void SetLocalPosition(Transform tr, Vector3 v) { tr.localPosition = v; }
    static void SetScale(Transform tr, Vector3 v) { tr.localScale = v; }
    static void SetAngles(Transform tr, Vector3 v) { tr.localEulerAngles = v; }

    public static LTDescr moveX(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 0, Position, SetPosition); }
    public static LTDescr moveY(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 1, Position, SetPosition); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 0, LocalPosition, SetLocalPosition); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 1, LocalPosition, SetLocalPosition); }
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 2, LocalPosition, SetLocalPosition); }
    public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 0, Scale, SetScale); }
    public static LTDescr scaleY(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 1, Scale, SetScale); }
    public static LTDescr scaleZ(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 2, Scale, SetScale); }
    public static LTDescr rotateX(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 0, Angles, SetAngles); }
    public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 1, Angles, SetAngles); }
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 2, Angles, SetAngles); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = tr.localScale;
        return Add(gameObject, time, t => tr.localScale = Vector3.LerpUnclamped(from, to, t));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, t => callOnUpdate(Lerp(from, to, t)));
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, null).setOnComplete(callback);
    }

    // Drops the object's tweens without completing them.
    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(tween => (object)tween.target == gameObject);
    }
}
