// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core): real tweens over time, ticked each frame by the
// engine stand-in, in scaled time or, after SetUpdate(true), in unscaled time. Only what the game calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad, OutBack }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public delegate void TweenCallback();

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public class Tween
    {
        internal float duration, delay, elapsed;
        internal Ease ease;
        internal bool unscaled, started;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onStart, onComplete;

        // Moves the tween on by dt seconds; true when it has completed.
        internal bool Tick(float dt)
        {
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return false;
                dt = -delay;
                started = true;
                begin();
                onStart?.Invoke();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(Eased(t));
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default: return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        class Init_ : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
        }

        /// <summary>
        /// All three arguments are ignored here, and SetCapacity returns without any effect.
        /// DOTween's Init, by contrast, applies the recycling, safe-mode and log settings, and its
        /// SetCapacity reserves room for that many tweeners and sequences.
        /// </summary>
        public static IDOTweenInit Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            return new Init_();
        }

        static Tweener Add<T>(DOGetter<T> getter, Action<T, float> apply, float duration)
        {
            var tween = new Tweener { duration = duration };
            T from = default(T);
            tween.begin = () => from = getter();
            tween.apply = t => apply(from, t);
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(getter, (from, t) => setter(from + (endValue - from) * t), duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(getter, (from, t) => setter((int)Math.Round(from + (endValue - from) * t)), duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(getter, (from, t) => setter(from + (endValue - from) * t), duration);
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(() => startValue, (from, t) => setter(from + (endValue - from) * t), duration);
        }

        internal static void Tick(float scaledDelta, float unscaledDelta)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                bool done;
                try { done = tween.Tick(tween.unscaled ? unscaledDelta : scaledDelta); }
                catch (Exception e)
                {
                    Engine.Report(e);
                    done = true;
                }
                if (done) tweens.Remove(tween);
            }
        }

        internal static void Clear() { tweens.Clear(); }
    }
}
