// Stands in for the LeanTween package (not available here): tweens run once a frame on the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static int nextId = 1;
    private static GameObject holder;

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return push(canvasGroup, time,
            () => from = canvasGroup.alpha,
            t => canvasGroup.alpha = from + (to - from) * t);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = Vector3.zero;
        return push(gameObject, time,
            () => from = transform.localScale,
            t => transform.localScale = from + (to - from) * t);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        float from = 0f;
        return push(gameObject, time,
            () => from = transform.localScale.x,
            t =>
            {
                Vector3 scale = transform.localScale;
                scale.x = from + (to - from) * t;
                transform.localScale = scale;
            });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        float from = 0f;
        return push(gameObject, time,
            () => from = transform.position.y,
            t =>
            {
                Vector3 position = transform.position;
                position.y = from + (to - from) * t;
                transform.position = position;
            });
    }

    public static LTDescr size(RectTransform rectTransform, Vector2 to, float time)
    {
        Vector2 from = Vector2.zero;
        return push(rectTransform, time,
            () => from = rectTransform.sizeDelta,
            t => rectTransform.sizeDelta = from + (to - from) * t);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = null;
        tween = push(gameObject, time, null, t => tween.onUpdate?.Invoke(from + (to - from) * t));
        return tween;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        if (holder == null)
        {
            // Like the real package, calls without a target hang on a hidden object kept across scenes,
            // so a full reset of the loop (which destroys it) also drops them.
            holder = new GameObject("~LeanTween");
            holder.hideFlags = HideFlags.HideAndDontSave;
            Object.DontDestroyOnLoad(holder);
        }
        return push(holder, delayTime, null, null).setOnComplete(callback);
    }

    public static bool isTweening(int uniqueId)
    {
        return tweens.Exists(t => t.id == uniqueId && !t.cancelled);
    }

    public static void cancel(int uniqueId)
    {
        foreach (LTDescr tween in tweens)
        {
            if (tween.id == uniqueId)
            {
                tween.cancelled = true;
            }
        }
        tweens.RemoveAll(t => t.cancelled);
    }

    private static LTDescr push(Object target, float time, Action begin, Action<float> step)
    {
        LTDescr tween = new LTDescr(nextId++, target, time, begin, step);
        tweens.Add(tween);
        // EngineLoop.Reset() drops every subscriber, so subscribe again each time (never twice).
        EngineLoop.OnFrameUpdate -= update;
        EngineLoop.OnFrameUpdate += update;
        return tween;
    }

    private static void update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.cancelled)
            {
                continue;
            }
            if (tween.target == null)
            {
                // Its object was destroyed: the tween goes without a word, as in the real package.
                tween.cancelled = true;
                continue;
            }
            bool done;
            try
            {
                done = tween.advance(Time.deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            if (done)
            {
                tween.cancelled = true;
                tweens.Remove(tween);
                try
                {
                    tween.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        tweens.RemoveAll(t => t.cancelled);
        if (tweens.Count == 0)
        {
            EngineLoop.OnFrameUpdate -= update;
        }
    }
}

public static class LeanTweenExt
{
    public static LTDescr LeanSize(this RectTransform rectTransform, Vector2 to, float time)
    {
        return LeanTween.size(rectTransform, to, time);
    }
}

/// <summary>
/// This stub has only three ease types, while LeanTween's own enum has many more.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutSine,
    easeInOutSine
}
