// Stands in for the LeanTween package's LTDescr (not available here): one tween and its settings.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LTDescr
{
    internal readonly Object target;
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal bool cancelled;
    private readonly float time;
    private readonly Action begin;
    private readonly Action<float> step;
    private LeanTweenType ease = LeanTweenType.linear;
    private float passed;
    private bool started;

    internal LTDescr(int id, Object target, float time, Action begin, Action<float> step)
    {
        this.id = id;
        this.target = target;
        this.time = time;
        this.begin = begin;
        this.step = step;
    }

    public int id { get; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Moves the tween on by dt seconds; true when it has reached its end.</summary>
    internal bool advance(float dt)
    {
        if (!started)
        {
            // The start values are read when the tween first runs, as the real package does.
            started = true;
            begin?.Invoke();
        }
        passed += dt;
        // A little slack so that a whole number of frames ends the tween despite float rounding.
        float ratio = passed >= time - 1e-5f ? 1f : passed / time;
        step?.Invoke(eased(ratio));
        return ratio >= 1f;
    }

    private float eased(float t)
    {
        if (t >= 1f)
        {
            return 1f;
        }
        switch (ease)
        {
            case LeanTweenType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case LeanTweenType.easeInOutSine:
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            default:
                return t;
        }
    }
}
