// Stand-in for DOTween: a small working tween engine driven by the engine loop. Tweens wait their
// delay, then interpolate their value with their ease over simulated time (Time.deltaTime).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, OutBack, InOutBack, OutExpo }

    public enum RotateMode { FastBeyond360 }

    public delegate void TweenCallback();

    public static class DOTween
    {
        public static Tweener To(System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration);
        }

        internal static Tweener Make(Object target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration)
        {
            Tweener t = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration, born = Time.time };
            if (duration <= 0)
            {
                // A zero-duration tween applies its end value at once and completes on the next update.
                t.started = true;
                t.start = endValue;
                setter(endValue);
            }
            DOTweenRunner.Add(t);
            return t;
        }
    }

    // Float and Vector3 tweens alike tween a Vector3 (float values use x).
    public class Tweener
    {
        internal Object target;
        internal System.Func<Vector3> getter;
        internal System.Action<Vector3> setter;
        internal Vector3 start, endValue;
        internal float duration, delay, time, born;
        internal bool started, finished;
        int loops = 1;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener SetLoops(int count) { loops = count; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        // Tweens play as soon as they are made.
        public Tweener Play() { return this; }

        public Tweener From(float value)
        {
            start = new Vector3(value, value, value);
            started = true;
            setter(start);
            return this;
        }

        public CustomYieldInstruction WaitForCompletion() { return new TweenWait { tween = this }; }

        // Advances by dt; sets finished when the tween completes or its target was destroyed.
        internal void Step(float dt)
        {
            if (target is Object o && o == null)
            {
                finished = true;
                return;
            }
            time += dt;
            if (time < delay) return;
            if (!started)
            {
                started = true;
                start = getter();
            }
            float t = time - delay;
            bool done = loops >= 0 && t >= duration * loops - 0.0001f;
            float p = done || duration <= 0 ? 1 : t % duration / duration;
            setter(p >= 1 ? endValue : Vector3.LerpUnclamped(start, endValue, Evaluate(p)));
            if (!done) return;
            finished = true;
            if (onComplete != null) onComplete();
        }

        float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
                    t -= 2;
                    return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                case Ease.OutExpo: return 1 - (float)System.Math.Pow(2, -10 * t);
                default: return t;
            }
        }
    }

    class TweenWait : CustomYieldInstruction
    {
        internal Tweener tween;
        public override bool keepWaiting { get { return !tween.finished; } }
    }

    // Hidden runner on its own GameObject, made on first use and again after the scene was reset.
    class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener t)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            runner.tweens.Add(t);
        }

        internal static void Kill(Object target)
        {
            if (runner == null) return;
            foreach (Tweener t in runner.tweens)
                if ((object)t.target == target) t.finished = true;
            runner.tweens.RemoveAll(t => t.finished);
        }

        void Update()
        {
            // Tweens made during this frame start on the next one.
            foreach (Tweener t in tweens.ToArray())
                if (!t.finished && t.born != Time.time) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => t.finished);
        }
    }
}
