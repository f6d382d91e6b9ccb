// Stand-in for DOTween: the Transform shortcuts and DOKill, made on the tween engine in DOTween.cs.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.position, p => t.position = p, true, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.position, p => t.position = p, false, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.localPosition, p => t.localPosition = p, true, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.localPosition, p => t.localPosition = p, false, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Turns from the current angles to endValue without wrapping at 360.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.Make(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
        }

        // Shakes z back and forth (vibrato shakes a second), then returns to the start rotation.
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = System.Math.Max(2, (int)(vibrato * duration));
            float[] z = new float[n + 1];
            for (int i = 1; i < n; i++)
                z[i] = strength * (fadeOut ? 1 - (float)i / n : 1) * (i % 2 == 0 ? 1 : -1) * Random.Range(1 - randomness / 180, 1f);
            Vector3 s = Vector3.zero;
            return DOTween.Make(t, () => { s = t.localEulerAngles; return Vector3.zero; }, v =>
            {
                float f = v.x * n;
                int i = System.Math.Min((int)f, n - 1);
                t.localEulerAngles = s + new Vector3(0, 0, z[i] + (z[i + 1] - z[i]) * (f - i));
            }, new Vector3(1, 0, 0), duration).SetEase(Ease.Linear);
        }

        /// <summary>
        /// In this stub DOKill returns nothing and takes no complete flag, unlike DOTween, whose
        /// DOKill returns the number of tweens it killed and can complete them first.
        /// </summary>
        public static void DOKill(this Component target)
        {
            DOTweenRunner.Kill(target);
        }

        // Tweens one axis (x, else y) of a position, leaving the others free.
        static Tweener Axis(Transform t, System.Func<Vector3> get, System.Action<Vector3> set, bool x, float endValue, float duration)
        {
            return DOTween.Make(t, () => new Vector3(x ? get().x : get().y, 0, 0), v =>
            {
                Vector3 p = get();
                if (x) p.x = v.x;
                else p.y = v.x;
                set(p);
            }, new Vector3(endValue, 0, 0), duration);
        }
    }
}
