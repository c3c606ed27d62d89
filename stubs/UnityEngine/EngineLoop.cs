// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, the simulated clock and
// end-of-frame destruction. EngineLoop is the stand-in's own entry: the start and tests advance frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal bool done;
        internal int startedFrame;
    }

    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccum;

        /// <summary>Every exception a script threw inside a message or coroutine (the engine logs and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Frame length of one Step when none is given.</summary>
        public const float FrameTime = 1f / 60f;

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToArray(); }
        public static GameObject[] Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray(); }

        /// <summary>Destroys every object and coroutine and sets the clock back: a fresh engine for a test.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); Errors.Clear();
            Time.reset(); Input.reset(); SceneManagement.SceneManager.reset();
            fixedAccum = 0;
        }

        /// <summary>Runs frames until the clock has advanced by the given seconds (scaled by nothing).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step(FrameTime);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destruction.</summary>
        public static void Step(float dt = FrameTime)
        {
            // what was destroyed between frames (a typed command) is gone before this frame runs, as after Unity's frame of the click
            processDestroy();
            Time.advance(dt);
            SceneManagement.SceneManager.processAsync();
            var live = liveBehaviours();
            foreach (var b in live) if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Invoke(b, "Start", null); }
            fixedAccum += Time.deltaTime;
            // The fixed loop runs every step the accumulated time covers, with no cap like Unity's
            // Time.maximumDeltaTime, so a single Step(1f) runs about fifty FixedUpdates at the
            // default 0.02, where Unity would clamp the frame's delta first.
            while (fixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                foreach (var b in live) if (b.started && b.isActiveAndEnabled && !b.destroyed) Invoke(b, "FixedUpdate", null);
                // kinematic bodies move by their velocity (no forces, no contacts)
                foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) if (rb.bodyType == RigidbodyType2D.Kinematic && rb.simulated) rb.position += rb.velocity * Time.fixedDeltaTime;
            }
            foreach (var b in live) if (b.started && b.isActiveAndEnabled && !b.destroyed) Invoke(b, "Update", null);
            runCoroutines(false);
            foreach (var b in live) if (b.started && b.isActiveAndEnabled && !b.destroyed) Invoke(b, "LateUpdate", null);
            runCoroutines(true);
            Input.endFrame();
            processDestroy();
        }

        static List<MonoBehaviour> liveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
            return list;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var tt = t; tt != null && m == null; tt = tt.BaseType)
                m = tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                      .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(t, name)] = m;
            return m;
        }

        /// <summary>Calls a script's message by name as the engine would: a thrown exception is logged in Errors.</summary>
        public static bool Invoke(MonoBehaviour b, string name, object arg)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object r = m.Invoke(b, ps.Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex) { logError(ex.InnerException ?? ex); }
            return true;
        }

        static void logError(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("[engine] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b && c.gameObject.activeInHierarchy) activate(b);
        }

        static void activate(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour mb) Invoke(mb, "Awake", null); }
            if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                if (b is MonoBehaviour mb2) Invoke(mb2, "OnEnable", null);
            }
        }

        static void deactivate(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                if (b is MonoBehaviour mb) Invoke(mb, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy || b.gameObject.isAsset) return;
            if (b.enabled) activate(b); else deactivate(b);
        }

        /// <summary>Awake/OnEnable or OnDisable for a subtree whose activeInHierarchy may have changed.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            walk(go, now, true);
        }
        internal static void ParentChanged(GameObject go, bool wasActive) { if (!go.isAsset) ActiveChanged(go, wasActive); }

        static void walk(GameObject go, bool activating, bool root = false)
        {
            // the object switched off itself is walked too, so its scripts get OnDisable
            if (go.destroyed || !go.activeSelf && !root) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (activating) activate(b);
                else { deactivate(b); if (b is MonoBehaviour mb) StopCoroutines(mb, x => true); }
            }
            foreach (Transform ch in go.transform) walk(ch.gameObject, activating);
        }

        /// <summary>Runs Awake/OnEnable on a freshly built tree (Instantiate, scene build) in hierarchy order.</summary>
        internal static void Awaken(GameObject root) { if (root.activeInHierarchy) walk(root, true); }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void processDestroy()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-6f).ToList();
            foreach (var p in due) pendingDestroy.Remove(p);
            foreach (var p in due) DestroyNow(p.Key);
        }

        /// <summary>
        /// Given a Transform, this destroys its whole GameObject, unlike Unity, which refuses to
        /// destroy a Transform component and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform ch in go.transform) DestroyNow(ch.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) destroyComponent(c, active);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                destroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void destroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && !c.gameObject.isAsset)
            {
                if (active) deactivate(b);
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (b.awoken) Invoke(mb, "OnDestroy", null);
                }
            }
            c.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.Owner == owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static bool ready(Coroutine co, bool endFrame)
        {
            object w = co.waitingOn;
            switch (w)
            {
                case null: return !endFrame;
                case WaitForEndOfFrame _: return endFrame;
                case WaitForSeconds ws: return !endFrame && Time.time >= ws.until;
                case WaitForSecondsRealtime wr: return !endFrame && Time.unscaledTime >= wr.until;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !endFrame && !cy.keepWaiting;
                default: return !endFrame;
            }
        }

        static void runCoroutines(bool endFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.Owner.destroyed) { coroutines.Remove(co); co.done = true; continue; }
                if (!endFrame && co.startedFrame == Time.frameCount) continue;
                if (ready(co, endFrame)) advance(co);
            }
        }

        static void advance(Coroutine co)
        {
            co.startedFrame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { logError(e); more = false; co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is WaitForSecondsRealtime wr) wr.until = Time.unscaledTime + wr.seconds;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (cur is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
                co.waitingOn = cur;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds; internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds; internal float until;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until; } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void finish() { isDone = true; progress = 1; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; fixedDeltaTime = 0.02f;
        }
    }
}
