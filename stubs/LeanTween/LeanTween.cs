// Stand-in for the LeanTween animation library: each call starts a tween that moves a value from
// where it is to the end value over the time, eased, a step each frame, driven by a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInQuad,
}

// One running tween; its set* calls return it for chaining.
public class LTDescr
{
    private readonly Func<bool> alive;
    private readonly Action<float> apply;
    private readonly float time;
    private float elapsed;
    private LeanTweenType ease = LeanTweenType.linear;
    private Action onComplete;
    private Action<float> onUpdate;

    internal LTDescr(Func<bool> alive, Action<float> apply, float time)
    {
        this.alive = alive;
        this.apply = apply;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Called each step with the tween's current value (value tweens).
    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    // One frame; false once the tween has ended (onComplete has run) or its target is gone.
    internal bool Step(float deltaTime, Func<float, float> valueAt)
    {
        if (!alive())
        {
            return false;
        }
        elapsed += deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        float eased = ease == LeanTweenType.easeInQuad ? t * t : t;
        apply(eased);
        onUpdate?.Invoke(valueAt(eased));
        if (t < 1f)
        {
            return true;
        }
        onComplete?.Invoke();
        return false;
    }
}

public class LeanTween : MonoBehaviour
{
    private sealed class Running
    {
        internal LTDescr descr;
        internal Func<float, float> valueAt;
    }

    private static LeanTween instance;
    private readonly List<Running> running = new List<Running>();

    // The anchored x of a rect transform.
    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        float from = rectTrans.anchoredPosition.x;
        return Add(() => rectTrans != null, e => rectTrans.anchoredPosition = new Vector2(Mathf.LerpUnclamped(from, to, e), rectTrans.anchoredPosition.y), time, null);
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        float from = rectTrans.anchoredPosition.y;
        return Add(() => rectTrans != null, e => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, Mathf.LerpUnclamped(from, to, e)), time, null);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector3 from = rectTrans.anchoredPosition3D;
        return Add(() => rectTrans != null, e => rectTrans.anchoredPosition3D = Vector3.LerpUnclamped(from, to, e), time, null);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = t.localScale.x;
        return Add(() => t != null, e => t.localScale = new Vector3(Mathf.LerpUnclamped(from, to, e), t.localScale.y, t.localScale.z), time, null);
    }

    // A bare value; setOnUpdate receives it.
    public static LTDescr value(float from, float to, float time)
    {
        return Add(() => true, e => { }, time, e => Mathf.LerpUnclamped(from, to, e));
    }

    // Stops every tween where it is, without completing it.
    public static void cancelAll()
    {
        if (instance != null)
        {
            instance.running.Clear();
        }
    }

    private static LTDescr Add(Func<bool> alive, Action<float> apply, float time, Func<float, float> valueAt)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<LeanTween>();
        }
        LTDescr descr = new LTDescr(alive, apply, time);
        instance.running.Add(new Running { descr = descr, valueAt = valueAt ?? (e => e) });
        return descr;
    }

    private void Update()
    {
        foreach (Running r in running.ToArray())
        {
            if (running.Contains(r) && !r.descr.Step(Time.deltaTime, r.valueAt))
            {
                running.Remove(r);
            }
        }
    }
}
