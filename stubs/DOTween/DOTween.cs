// Replaces DOTween's static DOTween class and its hidden updater object.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();
        static DOTweenDriver driver;
        static readonly List<Exception> errors = new List<Exception>();

        /// <summary>A new empty sequence; it plays from the next frame.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Restarts the live tweens of <paramref name="target"/> (a GameObject also matches its
        /// Transform's tweens) that have the id <paramref name="id"/>. Returns how many restarted.
        /// Tweens here have no delay, so the last two arguments change nothing.</summary>
        public static int Restart(object target, object id, bool includeDelay = true, float changeDelayTo = -1)
        {
            int n = 0;
            foreach (Tween t in live.ToArray())
            {
                if (t.id == null || !t.id.Equals(id)) continue;
                if (!SameTarget(t.Target, target)) continue;
                t.Rewind();
                n++;
            }
            return n;
        }

        static bool SameTarget(object tweenTarget, object target)
        {
            if (tweenTarget == null || target == null) return false;
            if (ReferenceEquals(tweenTarget, target)) return true;
            Component c = tweenTarget as Component;
            return c != null && target is GameObject && ReferenceEquals(c.gameObject, target);
        }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            live.Add(t);
        }

        internal static void Remove(Tween t)
        {
            live.Remove(t);
        }

        static void EnsureDriver()
        {
            if (driver != null) return;
            GameObject go = new GameObject("[DOTween]");
            driver = go.AddComponent<DOTweenDriver>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        /// <summary>One engine frame: every live tween moves by its clock's delta.</summary>
        internal static void Step(float scaledDelta, float unscaledDelta)
        {
            foreach (Tween t in live.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone)
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Advance(t.isIndependentUpdate ? unscaledDelta : scaledDelta);
                }
                catch (Exception e)
                {
                    t.active = false;
                    errors.Add(e);
                }
            }
            live.RemoveAll(t => !t.active);
            // A callback's error ends its tween; the others still move. The first error is then
            // thrown for the engine to report, the rest are logged.
            if (errors.Count == 0) return;
            Exception[] all = errors.ToArray();
            errors.Clear();
            for (int i = 1; i < all.Length; i++) Debug.LogException(all[i]);
            ExceptionDispatchInfo.Capture(all[0]).Throw();
        }

        internal static void DriverDestroyed(DOTweenDriver d)
        {
            if (!ReferenceEquals(driver, d)) return;
            driver = null;
            live.Clear();
        }
    }

    /// <summary>The hidden object that advances all tweens each frame; destroying it kills them.</summary>
    internal class DOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
        }

        void OnDestroy()
        {
            DOTween.DriverDestroyed(this);
        }
    }
}
