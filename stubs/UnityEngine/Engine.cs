// Stand-in for the Unity engine's player loop: lifecycle messages (Awake, OnEnable, Start, Update,
// LateUpdate, FixedUpdate, OnDisable, OnDestroy), frames of a given length, coroutines, timed and
// end-of-frame Destroy and the loading of a scene's root objects. Time comes from the frames only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done, endOfFrame;
        internal float waitScaled, waitRealtime;
        internal Coroutine waitFor;
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, realtimeSinceStartup, timeSinceLevelLoad;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    /// <summary>The host's side of the engine: loads the scene's roots, runs frames and delivers input.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(float at, int frame, Action action)> later = new List<(float, int, Action)>();
        static int frameCount;
        static readonly HashSet<GameObject> held = new HashSet<GameObject>();
        static bool loading;
        static float fixedAccumulator;

        /// <summary>Every error a message or coroutine threw, as Unity's console would show it.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Forgets every object and resets time: a new run of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear(); destroyQueue.Clear(); toStart.Clear(); running.Clear(); later.Clear(); errors.Clear();
            held.Clear(); loading = false; fixedAccumulator = 0;
            Resources.Forget();
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1f;
            Random.InitState(0);
            Facebook.Unity.FB.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in roots.ToArray())
                foreach (GameObject g in Walk(r)) yield return g;
        }
        internal static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject g in Walk(c.gameObject)) yield return g;
        }

        internal static bool IsLoading(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            return root.isAsset || (held.Count > 0 && held.Contains(root));
        }

        /// <summary>Holds an object asleep (while it is built) or lets it go.</summary>
        internal static void Hold(GameObject go, bool hold) { if (hold) held.Add(go); else held.Remove(go); }

        /// <summary>A prefab: outside the scene, never awake.</summary>
        internal static void MakeAsset(GameObject go) { roots.Remove(go); go.isAsset = true; }

        /// <summary>
        /// A scene load: the roots are already built (their components added while loading held them
        /// asleep); values come from Resources/valuesFolder/ROOTNAME.json, references are resolved,
        /// then the objects wake in the order given.
        /// </summary>
        public static void LoadScene(string valuesFolder, params GameObject[] sceneRoots)
        {
            SceneValues.Apply(valuesFolder, sceneRoots);
            EndLoading(sceneRoots);
        }

        /// <summary>Holds every object created from now on asleep until LoadScene.</summary>
        public static void BeginLoading() { loading = true; }
        internal static void Created(GameObject go) { if (loading) held.Add(go); }
        static void EndLoading(GameObject[] order)
        {
            loading = false;
            GameObject[] all = order.Concat(roots.Where(held.Contains).Except(order)).ToArray();
            held.Clear();
            foreach (GameObject go in all) Activate(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            // the children active before this object's OnDisable, which may switch some of them off
            Transform[] children = go.transform.children.Where(child => child.gameObject.activeSelf).ToArray();
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
            }
            foreach (Transform child in children)
                Deactivate(child.gameObject);
        }

        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabledValue && !mb.enabledCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.enabledCalled = true;
                Send(mb, "OnEnable");
                if (!mb.started && !toStart.Contains(mb)) toStart.Add(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledValue) Wake(mb);
            else if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
        }

        static object Send(MonoBehaviour mb, string message)
        {
            try { return Messages.Send(mb, message, null); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Runs one frame of the given length (seconds, before timeScale).</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            Time.timeSinceLevelLoad += Time.deltaTime;
            frameCount++;

            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                ForEachLive("FixedUpdate");
            }
            ForEachLive("Update");
            RunLater();
            StepCoroutines(false);
            ForEachLive("LateUpdate");
            StepCoroutines(true);
            Input.EndFrame();
            FlushDestroy();
        }

        /// <summary>The application quits: OnApplicationQuit reaches the live behaviours, as Unity sends it before it closes.</summary>
        public static void Quit() { ForEachLive("OnApplicationQuit"); }

        /// <summary>Runs frames of 1/60 s for that much unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames; i++) Frame(1f / 60f);
        }

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                MonoBehaviour[] batch = toStart.ToArray();
                toStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) { if (!mb.started && !mb.destroyed) continue; continue; }
                    mb.started = true;
                    object result = Send(mb, "Start");
                    if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, "Start");
                }
            }
        }

        static void ForEachLive(string message)
        {
            foreach (GameObject go in AllObjects().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || !mb.enabledValue || mb.destroyed || !mb.started || !go.activeInHierarchy) continue;
                    if (Messages.Has(mb, message)) Send(mb, message);
                }
            }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            running.Add(co);
            Step(co);
            return co;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (co.endOfFrame != endOfFrame) continue;
                if (!Alive(co)) { Finish(co); continue; }
                if (co.waitFor != null) { if (!co.waitFor.done) continue; co.waitFor = null; }
                if (co.waitScaled > 0) { co.waitScaled -= Time.deltaTime; if (co.waitScaled > 1e-5f) continue; }
                if (co.waitRealtime > 0) { co.waitRealtime -= Time.unscaledDeltaTime; if (co.waitRealtime > 1e-5f) continue; }
                Step(co);
            }
            running.RemoveAll(c => c.done);
        }

        static bool Alive(Coroutine co) { return !co.stopped && !co.owner.destroyed && co.owner.gameObject.activeInHierarchy; }

        static void Finish(Coroutine co) { co.done = true; co.owner.coroutines.Remove(co); }

        static void Step(Coroutine co)
        {
            co.endOfFrame = false;
            while (true)
            {
                if (!Alive(co) || co.stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(co); return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y == null || y is int || y is float) return;
                if (y is WaitForSeconds) { co.waitScaled = ((WaitForSeconds)y).seconds; return; }
                if (y is WaitForSecondsRealtime) { co.waitRealtime = ((WaitForSecondsRealtime)y).seconds; return; }
                if (y is WaitForEndOfFrame) { co.endOfFrame = true; return; }
                if (y is Coroutine) { co.waitFor = (Coroutine)y; if (co.waitFor.done) { co.waitFor = null; continue; } return; }
                // A yielded WWW is passed over at once here, so the coroutine goes on in the same
                // step; Unity resumes a coroutine that yields a WWW only once its download is
                // done.
                if (y is WWW) continue;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                return;
            }
        }

        // ---- timed actions

        /// <summary>The action runs once that much game time has passed, on a later frame than this one.</summary>
        internal static void Later(float seconds, Action action) { later.Add((Time.time + seconds, frameCount, action)); }
        static void RunLater()
        {
            foreach (var item in later.Where(l => l.at <= Time.time + 1e-5f && l.frame < frameCount).ToArray())
            {
                later.Remove(item);
                try { item.action(); } catch (Exception e) { Report(e); }
            }
        }

        // ---- destruction

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                else roots.Remove(go);
                go.destroyed = true;
                return;
            }
            Component comp = obj as Component;
            // Destroying a Transform destroys its whole GameObject in this stub, while Unity
            // refuses to destroy a Transform component, logs an error and leaves the object in
            // place.
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
                foreach (Coroutine co in mb.coroutines.ToArray()) co.stopped = true;
            }
            c.destroyed = true;
        }
    }
}
