// A small replacement for PrimeTween, not PrimeTween itself: the tweens and settings that the
// game's scripts call, moved on by Time.deltaTime once a frame by the engine stand-in, linearly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrimeTween
{
    /// <summary>
    /// PrimeTween's TweenSettings also holds ease, cycles and delays; this stub keeps only the
    /// duration, so none of those can be set here.
    /// </summary>
    [Serializable]
    public struct TweenSettings
    {
        public float duration;
    }

    [Serializable]
    public struct TweenSettings<T>
    {
        public T startValue;
        public T endValue;
        public TweenSettings settings;
    }

    /// <summary>
    /// PrimeTween's ShakeSettings also has a frequency and more fields; this stub instead picks a
    /// fresh random offset each frame.
    /// </summary>
    [Serializable]
    public struct ShakeSettings
    {
        public Vector3 strength;
        public float duration;
    }

    public struct Tween
    {
        private static readonly List<Runner> running = new List<Runner>();

        private readonly Runner runner;

        private Tween(Runner runner)
        {
            this.runner = runner;
        }

        public bool isAlive => runner != null && runner.alive;

        /// <summary>
        /// Its OnComplete does not run.
        /// </summary>
        public void Stop()
        {
            if (isAlive)
            {
                runner.alive = false;
            }
        }

        /// <summary>
        /// Jumps to the end value and runs OnComplete.
        /// </summary>
        public void Complete()
        {
            if (isAlive)
            {
                runner.apply(1);
                runner.Finish();
            }
        }

        public Tween OnComplete(Action onComplete, bool warnIfTargetDestroyed = true)
        {
            runner.onComplete += onComplete;
            runner.warnIfTargetDestroyed = warnIfTargetDestroyed;
            return this;
        }

        public static Tween Color(SpriteRenderer target, Color endValue, TweenSettings settings)
        {
            Color start = target.color;
            return Start(target, settings.duration, t => target.color = UnityEngine.Color.Lerp(start, endValue, t));
        }

        public static Tween Alpha(SpriteRenderer target, float endValue, TweenSettings settings)
        {
            float start = target.color.a;
            return Start(target, settings.duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, Mathf.Lerp(start, endValue, t)));
        }

        public static Tween Alpha(CanvasGroup target, float endValue, TweenSettings settings)
        {
            float start = target.alpha;
            return Start(target, settings.duration, t => target.alpha = Mathf.Lerp(start, endValue, t));
        }

        public static Tween Alpha(Image target, float startValue, float endValue, TweenSettings settings)
        {
            return Start(target, settings.duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, Mathf.Lerp(startValue, endValue, t)));
        }

        public static Tween Custom(float startValue, float endValue, TweenSettings settings, Action<float> onValueChange)
        {
            return Start(null, settings.duration, t => onValueChange(Mathf.Lerp(startValue, endValue, t)));
        }

        public static Tween Custom(TweenSettings<float> settings, Action<float> onValueChange)
        {
            return Custom(settings.startValue, settings.endValue, settings.settings, onValueChange);
        }

        /// <summary>
        /// Jitters around the start position, less as it goes, and ends on it.
        /// </summary>
        public static Tween ShakeLocalPosition(Transform target, ShakeSettings settings)
        {
            Vector3 start = target.localPosition;
            Vector3 s = settings.strength;
            return Start(target, settings.duration, t =>
            {
                float left = 1 - t;
                target.localPosition = start + new Vector3(UnityEngine.Random.Range(-s.x, s.x), UnityEngine.Random.Range(-s.y, s.y), UnityEngine.Random.Range(-s.z, s.z)) * left;
            });
        }

        private static Tween Start(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var runner = new Runner { target = target, duration = duration, apply = apply };
            running.Add(runner);
            return new Tween(runner);
        }

        /// <summary>
        /// Called by the engine stand-in once a frame: moves every live tween on by Time.deltaTime;
        /// one whose target is destroyed stops.
        /// </summary>
        internal static void UpdateAll()
        {
            foreach (Runner runner in running.ToArray())
            {
                if (runner.alive && !ReferenceEquals(runner.target, null) && runner.target == null)
                {
                    runner.alive = false;
                    if (runner.onComplete != null && runner.warnIfTargetDestroyed)
                    {
                        Debug.LogWarning("Tween's target is destroyed; its OnComplete is not run.");
                    }
                }
                if (runner.alive)
                {
                    runner.elapsed += Time.deltaTime;
                    float t = runner.duration > 0 ? Mathf.Clamp(runner.elapsed / runner.duration, 0, 1) : 1;
                    runner.apply(t);
                    if (t >= 1)
                    {
                        runner.Finish();
                    }
                }
            }
            running.RemoveAll(r => !r.alive);
        }

        private class Runner
        {
            public UnityEngine.Object target;
            public float duration;
            public float elapsed;
            public Action<float> apply;
            public Action onComplete;
            public bool warnIfTargetDestroyed = true;
            public bool alive = true;

            public void Finish()
            {
                alive = false;
                onComplete?.Invoke();
            }
        }
    }
}
