using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the screen animations that IGUI screens play when they open and close: StartAnimation
/// runs the animation over duration seconds (real time) and calls back when it has ended.
/// </summary>
public abstract class IAnimation : MonoBehaviour
{
    [SerializeField]
    protected float duration = 0.3f;

    private Coroutine running;

    public void StartAnimation(Action onEnd)
    {
        if (running != null)
            StopCoroutine(running);
        running = StartCoroutine(Play(onEnd));
    }

    private IEnumerator Play(Action onEnd)
    {
        float time = 0f;
        while (time < duration)
        {
            Apply(time / duration);
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        Apply(1f);
        running = null;
        onEnd?.Invoke();
    }

    // Sets the animated value at t, from 0 (start) to 1 (end).
    protected abstract void Apply(float t);
}
