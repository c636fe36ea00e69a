// Stand-in for the DOTween animation library (DG.Tweening): a tween moves its target's value from
// where it is to the end value over the duration, a step each frame, driven by a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        private readonly Func<bool> alive;
        private readonly Action<float> apply;
        private readonly float duration;
        private float elapsed;

        internal Tween(Func<bool> alive, Action<float> apply, float duration)
        {
            this.alive = alive;
            this.apply = apply;
            this.duration = duration;
        }

        // One frame; false once the tween has ended or its target is gone.
        internal bool Step(float deltaTime)
        {
            if (!alive())
            {
                return false;
            }
            elapsed += deltaTime;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(t);
            return t < 1f;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Func<bool> alive, Action<float> apply, float duration) : base(alive, apply, duration)
        {
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return TweenRunner.Add(new Tweener(() => target != null, t => target.localScale = Vector3.Lerp(start, endValue, t), duration));
        }
    }

    // The hidden object whose Update steps every running tween (frames come from the host).
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Tween> running = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.running.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.Step(Time.deltaTime))
                {
                    running.Remove(tween);
                }
            }
        }
    }
}
