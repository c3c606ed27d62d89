// Replaces DOTween's tween types (DG.Tweening.Tween, Tweener, Sequence, TweenCallback, LoopType).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>A tween or a sequence: a duration, loops and an ease, played on the engine clock.</summary>
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;                 // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool isIndependentUpdate;      // SetUpdate(true): unscaled time
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal object id;

        internal bool active = true;            // false once killed or completed
        internal bool playing = true;
        internal bool started;
        internal bool isSequenced;              // nested in a Sequence: the sequence drives it
        internal double elapsed;                // position over all loops

        /// <summary>What the tween animates (a Transform), or null for a sequence.</summary>
        internal virtual object Target { get { return null; } }

        /// <summary>True when the tween's target object has been destroyed.</summary>
        internal virtual bool TargetGone { get { return false; } }

        /// <summary>Captures the start values the first time the tween is reached.</summary>
        internal abstract void Startup();

        /// <summary>Shows the state at the eased time <paramref name="time"/> (0..duration) of a loop,
        /// shifted by <paramref name="increments"/> whole changes (incremental loops).</summary>
        internal abstract void Apply(float time, int increments);

        /// <summary>Length with all loops; a forever-looping tween counts one loop.</summary>
        internal float FullDuration
        {
            get { return loops < 0 ? duration : duration * loops; }
        }

        internal int CompletedLoopsAt(double pos)
        {
            if (duration <= 0) return loops < 0 ? 0 : loops;
            double n = Math.Floor(pos / duration);
            if (loops >= 0 && n > loops) n = loops;
            return (int)n;
        }

        /// <summary>Moves the tween to position <paramref name="pos"/> (over all loops).</summary>
        internal void Goto(double pos, int outerIncrements)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            if (pos < 0) pos = 0;
            int loop;
            float p;
            if (duration <= 0)
            {
                loop = loops < 0 ? 0 : loops - 1;
                p = 1f;
            }
            else
            {
                loop = (int)Math.Floor(pos / duration);
                p = (float)((pos - (double)loop * duration) / duration);
                if (loops >= 0 && loop >= loops)
                {
                    loop = loops - 1;
                    p = 1f;
                }
            }
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) p = 1f - p;
            float eased = EaseCurves.Evaluate(ease, p);
            int inc = (loopType == LoopType.Incremental ? loop : 0) + outerIncrements;
            Apply(eased * duration, inc);
        }

        /// <summary>One engine frame for a tween that is not nested in a sequence.</summary>
        internal void Advance(float dt)
        {
            if (!playing || !active) return;
            int before = CompletedLoopsAt(elapsed);
            elapsed += dt;
            bool done = loops >= 0 && elapsed >= FullDuration;
            if (done) elapsed = FullDuration;
            Goto(elapsed, 0);
            int after = CompletedLoopsAt(elapsed);
            for (int i = before; i < after; i++)
            {
                if (onStepComplete != null) onStepComplete();
            }
            if (done)
            {
                active = false;
                playing = false;
                if (onComplete != null) onComplete();
            }
        }

        internal void Rewind()
        {
            elapsed = 0;
            if (started) Goto(0, 0);
            active = true;
            playing = true;
        }
    }

    /// <summary>A tween of one value of one target.</summary>
    public class Tweener : Tween
    {
        readonly UnityEngine.Transform target;
        readonly Action startup;
        readonly Action<float, int> apply;     // (fraction of the change, whole changes to add)

        internal Tweener(UnityEngine.Transform target, float duration, Action startup, Action<float, int> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            ease = Ease.OutQuad;                // DOTween's default ease for tweeners
            DOTween.Add(this);
        }

        internal override object Target { get { return target; } }

        internal override bool TargetGone
        {
            get { return target == null || target.gameObject == null; }
        }

        internal override void Startup()
        {
            startup();
        }

        internal override void Apply(float time, int increments)
        {
            if (TargetGone) return;
            apply(duration > 0 ? time / duration : 1f, increments);
        }
    }

    /// <summary>Tweens placed one after another on a timeline, played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
        }

        readonly List<Item> items = new List<Item>();

        internal Sequence()
        {
            ease = Ease.Linear;                 // sequences are not eased unless SetEase says so
            DOTween.Add(this);
        }

        internal void Place(float at, Tween t)
        {
            if (t == null) return;
            t.isSequenced = true;
            t.playing = false;
            DOTween.Remove(t);
            items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void AddInterval(float seconds)
        {
            duration += seconds;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float time, int increments)
        {
            // Children not reached yet go back to their start, last first, so that each property
            // ends at the value the earliest child started from.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Item it = items[i];
                if (it.at > time && it.tween.started && !it.tween.TargetGone) it.tween.Goto(0, increments);
            }
            for (int i = 0; i < items.Count; i++)
            {
                Item it = items[i];
                if (it.at <= time && !it.tween.TargetGone) it.tween.Goto(time - it.at, increments);
            }
        }
    }
}
