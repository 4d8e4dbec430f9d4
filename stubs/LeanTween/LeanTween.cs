// Replaces LeanTween, a tween library: tweens that run each frame on scaled time, with easing and
// completion callbacks, dropped by cancel or when their object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeInOutSine, easeOutBack, easeInBounce, easeOutBounce, punch }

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
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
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
    static readonly List<LTDescr> tweens = new List<LTDescr>();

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

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.position.x;
        return Add(gameObject, time, t => { Vector3 p = tr.position; p.x = Lerp(from, to, t); tr.position = p; });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.position.y;
        return Add(gameObject, time, t => { Vector3 p = tr.position; p.y = Lerp(from, to, t); tr.position = p; });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localPosition.x;
        return Add(gameObject, time, t => { Vector3 p = tr.localPosition; p.x = Lerp(from, to, t); tr.localPosition = p; });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localPosition.y;
        return Add(gameObject, time, t => { Vector3 p = tr.localPosition; p.y = Lerp(from, to, t); tr.localPosition = p; });
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localPosition.z;
        return Add(gameObject, time, t => { Vector3 p = tr.localPosition; p.z = Lerp(from, to, t); tr.localPosition = p; });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        Vector3 from = tr.localScale;
        return Add(gameObject, time, t => tr.localScale = Vector3.LerpUnclamped(from, to, t));
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localScale.x;
        return Add(gameObject, time, t => { Vector3 s = tr.localScale; s.x = Lerp(from, to, t); tr.localScale = s; });
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localScale.y;
        return Add(gameObject, time, t => { Vector3 s = tr.localScale; s.y = Lerp(from, to, t); tr.localScale = s; });
    }

    public static LTDescr scaleZ(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localScale.z;
        return Add(gameObject, time, t => { Vector3 s = tr.localScale; s.z = Lerp(from, to, t); tr.localScale = s; });
    }

    public static LTDescr rotateX(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localEulerAngles.x;
        return Add(gameObject, time, t => { Vector3 e = tr.localEulerAngles; e.x = Lerp(from, to, t); tr.localEulerAngles = e; });
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localEulerAngles.y;
        return Add(gameObject, time, t => { Vector3 e = tr.localEulerAngles; e.y = Lerp(from, to, t); tr.localEulerAngles = e; });
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        float from = tr.localEulerAngles.z;
        return Add(gameObject, time, t => { Vector3 e = tr.localEulerAngles; e.z = Lerp(from, to, t); tr.localEulerAngles = e; });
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
