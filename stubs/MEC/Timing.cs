// Replaces More Effective Coroutines' Timing (coroutines of IEnumerator<float> on the engine clock).
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace MEC
{
    /// <summary>Refers to a coroutine started by Timing.RunCoroutine.</summary>
    public struct CoroutineHandle
    {
    }

    /// <summary>
    /// Runs coroutines that yield a float: the LocalTime until which they wait. A hidden object
    /// ("Timing Controller", kept across scene loads) steps them in its Update; destroying it ends
    /// them all.
    /// </summary>
    public class Timing : MonoBehaviour
    {
        internal sealed class Routine
        {
            public IEnumerator<float> body;
            public float waitUntil;
            public string tag;
            public bool done;
        }

        /// <summary>Yield this to resume on the next frame.</summary>
        public const float WaitForOneFrame = float.NegativeInfinity;

        static Timing instance;
        static readonly List<Routine> routines = new List<Routine>();
        static float localTime;
        static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Yield the result to wait <paramref name="waitTime"/> seconds of scaled time.</summary>
        public static float WaitForSeconds(float waitTime)
        {
            return localTime + waitTime;
        }

        /// <summary>Starts the coroutine; it runs at once up to its first yield.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            if (coroutine == null) return default(CoroutineHandle);
            EnsureInstance();
            Routine r = new Routine { body = coroutine };
            if (Step(r)) routines.Add(r);
            return new CoroutineHandle();
        }

        /// <summary>Ends the coroutines run with this tag; returns how many.</summary>
        public static int KillCoroutines(string tag)
        {
            int n = 0;
            foreach (Routine r in routines)
            {
                if (!r.done && r.tag != null && r.tag == tag)
                {
                    r.done = true;
                    n++;
                }
            }
            routines.RemoveAll(r => r.done);
            return n;
        }

        static void EnsureInstance()
        {
            if (instance != null) return;
            GameObject go = new GameObject("Timing Controller");
            instance = go.AddComponent<Timing>();
            DontDestroyOnLoad(go);
        }

        /// <summary>Runs the coroutine to its next yield; false when it has ended.</summary>
        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    r.done = true;
                    return false;
                }
                r.waitUntil = r.body.Current;
                return true;
            }
            catch (Exception e)
            {
                // As MEC does: the coroutine ends and the error is thrown from the next Update,
                // where the engine reports it.
                r.done = true;
                errors.Add(e);
                return false;
            }
        }

        void Update()
        {
            if (instance != this) return;
            localTime += Time.deltaTime;
            foreach (Routine r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.waitUntil > localTime) continue;
                Step(r);
            }
            routines.RemoveAll(r => r.done);
            ThrowErrors();
        }

        static void ThrowErrors()
        {
            if (errors.Count == 0) return;
            Exception[] all = errors.ToArray();
            errors.Clear();
            for (int i = 1; i < all.Length; i++) Debug.LogException(all[i]);
            ExceptionDispatchInfo.Capture(all[0]).Throw();
        }

        void OnDestroy()
        {
            if (!ReferenceEquals(instance, this)) return;
            instance = null;
            routines.Clear();
            errors.Clear();
            localTime = 0f;
        }
    }
}
