// Replaces DOTween's TweenSettingsExtensions, TweenExtensions and ShortcutExtensions (the members the game calls).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Unlike DOTween, which hands back a null or killed tween unchanged, this stub checks
        /// nothing: a null tween throws and a killed one still takes the ease.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops -1 repeats forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // DOTween ignores SetLoops once the tween has started; this stub changes the count at
            // any time.
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time (it plays while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Called at the end of every loop.</summary>
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            // DOTween refuses, with a warning, a killed tween or one already in a sequence; this
            // stub adds either.
            s.Place(s.duration, t);
            return s;
        }

        /// <summary>Adds a pause at the end of the sequence.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.isSequenced) t.playing = true;
            return t;
        }
    }

    /// <summary>Transform tweens. Start values are read when the tween first plays.</summary>
    public static class ShortcutExtensions
    {
        delegate Vector3 Get();
        delegate void Set(Vector3 v);

        static Tweener To(Transform tr, Get get, Set set, Vector3 end, float duration)
        {
            Vector3 start = Vector3.zero, change = Vector3.zero;
            return new Tweener(tr, duration,
                () => { start = get(); change = end - start; },
                (f, inc) => set(start + change * (f + inc)));
        }

        static Tweener ToY(Transform tr, Get get, Set set, float end, float duration)
        {
            float start = 0f, change = 0f;
            return new Tweener(tr, duration,
                () => { start = get().y; change = end - start; },
                (f, inc) => { Vector3 v = get(); v.y = start + change * (f + inc); set(v); });
        }

        /// <summary>
        /// DOTween's DOMove, DOLocalMove and DOLocalMoveY also take an optional snapping flag that
        /// rounds values to whole numbers; these stubs have none.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return ToY(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return ToY(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>Turns to the world euler angles <paramref name="endValue"/> by the shortest way on
        /// each axis (DOTween's default RotateMode.Fast).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero, change = Vector3.zero;
            return new Tweener(target, duration,
                () =>
                {
                    start = target.eulerAngles;
                    change = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y),
                        Shortest(endValue.z - start.z));
                },
                (f, inc) => target.rotation = Quaternion.Euler(start + change * (f + inc)));
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }

        /// <summary>Shakes the scale by <paramref name="punch"/> <paramref name="vibrato"/> times, fading
        /// out, and ends at the start scale. <paramref name="elasticity"/> (0..1) sizes the swings back
        /// past the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            float back = Mathf.Clamp01(elasticity);
            Tweener t = new Tweener(target, duration,
                () => { start = target.localScale; },
                (f, inc) =>
                {
                    float s = Mathf.Sin(f * Mathf.PI * vibrato) * (1f - f);
                    if (s < 0f) s *= back;
                    target.localScale = start + punch * s;
                });
            t.ease = Ease.Linear;
            return t;
        }
    }
}
