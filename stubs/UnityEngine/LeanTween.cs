// Stand-in for the LeanTween tweening library: tweens run on the engine's clock from the Update of
// a hidden object kept across scenes, and really move, fade, colour and scale what they name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInOutQuad,
    easeInBack,
    easeOutBack
}

public class LTDescr
{
    internal float delay;
    internal float time;
    internal float passed;
    internal bool begun;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action begin;
    internal Action<float> apply;
    internal Action complete;
    internal Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delayTime)
    {
        delay = delayTime;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdateValue)
    {
        onUpdate = onUpdateValue;
        return this;
    }

    internal float Eased(float t)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return t * (2f - t);
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInBack:
                return t * t * ((back + 1f) * t - back);
            case LeanTweenType.easeOutBack:
                t -= 1f;
                return t * t * ((back + 1f) * t + back) + 1f;
            default:
                return t;
        }
    }
}

public class LeanTween : MonoBehaviour
{
    internal static List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    static LTDescr Add(float time, Action begin, Action<float> apply)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { time = time, begin = begin, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    static float Lerp(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            tween.passed += Time.deltaTime;
            if (tween.passed < tween.delay || !tweens.Contains(tween))
            {
                continue;
            }
            if (!tween.begun)
            {
                tween.begun = true;
                tween.begin?.Invoke();
            }
            float t = tween.time <= 0f ? 1f : Math.Min(1f, (tween.passed - tween.delay) / tween.time);
            float eased = tween.Eased(t);
            tween.apply?.Invoke(eased);
            if (t >= 1f)
            {
                tweens.Remove(tween);
                tween.complete?.Invoke();
            }
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr tween = Add(delayTime, null, null);
        tween.complete = callback;
        return tween;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = null;
        // The gameObject argument is ignored here; LeanTween ties the tween to that object, so
        // LeanTween.cancel on it stops the tween.
        tween = Add(time, null, t => tween.onUpdate?.Invoke(Lerp(from, to, t)));
        return tween;
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        float from = 0f;
        return Add(time, () => from = rectTrans.anchoredPosition.y,
            t => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, Lerp(from, to, t)));
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector2 from = new Vector2();
        // Only x and y move here and to.z is dropped; LeanTween sets the full three-dimensional
        // anchored position, z included.
        return Add(time, () => from = rectTrans.anchoredPosition,
            t => rectTrans.anchoredPosition = new Vector2(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t)));
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic graphic = rectTrans.GetComponent<Graphic>();
        float from = 0f;
        return Add(time, () => from = graphic.color.a,
            t => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, Lerp(from, to, t)));
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic graphic = rectTrans.GetComponent<Graphic>();
        Color from = new Color();
        return Add(time, () => from = graphic.color,
            t => graphic.color = new Color(Lerp(from.r, to.r, t), Lerp(from.g, to.g, t), Lerp(from.b, to.b, t), Lerp(from.a, to.a, t)));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = new Vector3();
        return Add(time, () => from = transform.localScale,
            t => transform.localScale = new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t)));
    }
}
