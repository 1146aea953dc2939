// Stand-in for the DOTween tween library: the shortcuts, settings and eases the game's scripts use.
// Tweens move their value over scaled game time, updated each frame by a MonoBehaviour on a
// DontDestroyOnLoad object, and call OnComplete once when they finish.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
        OutCirc,
        OutQuint,
        InQuint,
        OutBounce
    }

    public abstract class Tween
    {
    }

    /// <summary>
    /// One tween of a Vector3 value read and written through a getter and a setter (a single float
    /// travels in x). The start value is read when the tween starts, after its delay.
    /// </summary>
    public class Tweener : Tween
    {
        internal readonly UnityEngine.Object Target;
        internal bool Paused;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly float duration;
        private Vector3 startValue;
        private Vector3 endValue;
        private bool started;
        private float delay;
        private float elapsed;
        private Ease ease = Ease.OutQuad;
        private TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            Target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>Sets the target to the given value at once and tweens back to the value it had.</summary>
        public Tweener From()
        {
            Vector3 current = getter();
            startValue = endValue;
            endValue = current;
            started = true;
            setter(startValue);
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Advances the tween; true when it has finished.</summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            if (!started)
            {
                startValue = getter();
                started = true;
            }
            float t = duration > 0f ? Math.Min((elapsed - delay) / duration, 1f) : 1f;
            setter(startValue + (endValue - startValue) * Evaluate(ease, t));
            return t >= 1f;
        }

        internal void Complete()
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutCirc:
                    t -= 1f;
                    return (float)Math.Sqrt(1f - t * t);
                case Ease.OutQuint:
                    t -= 1f;
                    return t * t * t * t * t + 1f;
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    /// <summary>
    /// Updates every tween once a frame. Lives on a DontDestroyOnLoad object made on the first tween
    /// and made again when it was destroyed, dropping the tweens it held.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            Current().tweens.Add(tween);
        }

        internal static int Pause(UnityEngine.Object target)
        {
            int count = 0;
            if (instance == null)
            {
                return count;
            }
            foreach (Tweener tween in instance.tweens)
            {
                if (tween.Target == target)
                {
                    tween.Paused = true;
                    count++;
                }
            }
            return count;
        }

        private static TweenRunner Current()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            return instance;
        }

        private void Update()
        {
            // Callbacks may start new tweens, so walk a copy.
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.Target == null)
                {
                    tweens.Remove(tween);
                }
                else if (!tween.Paused && tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                    tween.Complete();
                }
            }
        }
    }

    /// <summary>The shortcut methods the scripts call on transforms and sliders.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.localPosition.x, 0f, 0f), v =>
            {
                Vector3 p = target.localPosition;
                p.x = v.x;
                target.localPosition = p;
            }, new Vector3(endValue, 0f, 0f), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.localPosition.y, 0f, 0f), v =>
            {
                Vector3 p = target.localPosition;
                p.y = v.x;
                target.localPosition = p;
            }, new Vector3(endValue, 0f, 0f), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.value, 0f, 0f), v => target.value = v.x, new Vector3(endValue, 0f, 0f), duration);
        }

        /// <summary>Pauses every tween on the transform; they stay paused. Returns how many.</summary>
        public static int DOPause(this Transform target)
        {
            return TweenRunner.Pause(target);
        }
    }
}

namespace DG.Tweening.Core
{
    // Holds nothing the scripts use; it only makes the namespace exist for their usings.
    internal static class NamespacePlaceholder
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Holds nothing the scripts use; it only makes the namespace exist for their usings.
    internal static class NamespacePlaceholder
    {
    }
}
