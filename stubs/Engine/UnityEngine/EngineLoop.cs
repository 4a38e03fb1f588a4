// Stands in for the Unity engine's player loop: frames, Time, coroutines, Invoke, SendMessage and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)EngineLoop.clock.Elapsed.TotalSeconds; } }
    }

    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    // The frame runner the player and the tests drive in place of the Unity player loop.
    public static class EngineLoop
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static double lastTick = -1;

        /// <summary>Exceptions thrown by game code called from the engine (logged as Unity does, and kept here).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Runs one frame: Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate, Start of what the frame created, end of frame, destroys.</summary>
        public static void Tick()
        {
            double now = clock.Elapsed.TotalSeconds;
            float dt = lastTick < 0 ? 1f / FrameRate : (float)(now - lastTick);
            lastTick = now;
            // deltaTime is the scaled real time since the last Tick, with no upper bound. Unity
            // caps it at Time.maximumDeltaTime, so here a long gap before a Tick gives one large
            // step.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            behaviours.RemoveAll(b => b.destroyed);
            StartPending();
            // FixedUpdate runs exactly once per frame here, and Time.deltaTime inside it is the
            // frame's deltaTime. Unity runs it on a fixed timestep, zero or several times a frame,
            // and reports Time.fixedDeltaTime inside it.
            Each("FixedUpdate");
            Each("Update");
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due || !invokes.Contains(i)) continue;
                if (i.repeat < 0) invokes.Remove(i); else i.due += i.repeat;
                var m = Methods(i.owner.GetType(), i.method).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, m, null);
            }
            RunCoroutines(false);
            Each("LateUpdate");
            StartPending();   // what this frame created has started before the frame ends
            RunCoroutines(true);
            Input.EndFrame();
            var dead = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var o in dead) o.DestroyNow();
        }

        static void StartPending()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.started && Ready(b) && !Doomed(b)) { b.started = true; b.Message("Start"); }
        }

        // Unity starts no behaviour whose object (or an ancestor) was destroyed before its Start.
        static bool Doomed(MonoBehaviour b)
        {
            if (toDestroy.Contains(b)) return true;
            for (var t = b.go.transform; t != null; t = t.parentT) if (toDestroy.Contains(t.go)) return true;
            return false;
        }

        /// <summary>Ticks for that many real seconds, sleeping about 1/targetFrameRate between frames.</summary>
        public static void RunFor(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            do { Tick(); Pause(end); } while (clock.Elapsed.TotalSeconds < end);
        }

        /// <summary>Ticks until cond() holds (checked before each frame) or the timeout passes; returns cond().</summary>
        public static bool RunUntil(Func<bool> cond, float timeoutSeconds)
        {
            double end = clock.Elapsed.TotalSeconds + timeoutSeconds;
            while (!cond())
            {
                if (clock.Elapsed.TotalSeconds >= end) return false;
                Tick();
                Pause(end);
            }
            return true;
        }

        /// <summary>Destroys every scene object and clears the engine's state (time, Invokes, coroutines, PlayerPrefs cache, input, loaded views).</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(o => o.transform.parentT == null).ToArray()) g.DestroyNow();
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            toDestroy.Clear(); Exceptions.Clear();
            lastTick = -1;
            Time.time = 0; Time.frameCount = 0; Time.deltaTime = 0; Time.timeScale = 1;
            PlayerPrefs.Reset();
            Input.SetTouch(null);
            Resources.cache.Clear();
            Application.quitRequested = false;
            UICamera.hoveredObject = null; UIToggle.current = null; UIProgressBar.current = null;
            gotye.GotyeAPI.Reset();
        }

        static int FrameRate { get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60; } }
        static void Pause(double end)
        {
            double left = end - clock.Elapsed.TotalSeconds;
            if (left > 0) Thread.Sleep((int)Math.Ceiling(Math.Min(left, 1.0 / FrameRate) * 1000));
        }
        static bool Ready(MonoBehaviour b) { return !b.destroyed && b.enabledField && b.go.live; }
        static void Each(string method)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.started || !Ready(b)) continue;
                var m = Methods(b.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m != null) Call(b, m, null);
            }
        }

        internal static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var r)) return r;
            var list = new List<MethodInfo>();
            for (var k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                list.AddRange(k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
            return methodCache[(t, name)] = list.ToArray();
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }
        static void Report(Exception e) { Exceptions.Add(e); Debug.LogException(e); }

        // SendMessage to the MonoBehaviours of one active object; true if some method received it.
        internal static bool Send(GameObject g, string method, object arg)
        {
            if (!g.live) return false;
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var ms = Methods(mb.GetType(), method);
                var m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && arg != null && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                     ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
                     ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && arg == null && !x.GetParameters()[0].ParameterType.IsValueType);
                if (m == null) continue;
                any = true;
                Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            return any;
        }

        // Runs the object's and its descendants' activation changes made by `change` (SetActive, SetParent, entering the scene).
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            var list = new List<GameObject>();
            GameObject.Subtree(root, list);
            var before = list.Select(g => g.live).ToArray();
            change();
            for (int i = 0; i < list.Count; i++)
            {
                var g = list[i];
                bool now = g.live;
                if (now == before[i]) continue;
                foreach (var c in g.comps.ToArray())
                {
                    if (g.live != now) break;
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now) mb.Activate(); else mb.Disable();
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || co.done)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (var parent in coroutines.ToArray()) if (parent.wait == co && !parent.done) Step(parent);
                return;
            }
            var y = co.routine.Current;
            co.frame = Time.frameCount;
            co.wait = y;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.go.live) { co.done = true; coroutines.Remove(co); continue; }
                var y = co.wait;
                if ((y is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && Time.frameCount <= co.frame) continue;
                if (y is WaitForSeconds && Time.time < co.resumeAt) continue;
                if (y is WWW www && !www.isDone) continue;
                if (y is Coroutine c && !c.done) continue;
                Step(co);
            }
        }
    }
}
