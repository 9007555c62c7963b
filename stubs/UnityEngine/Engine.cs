// Stand-in for the Unity engine (UnityEngine): the player loop (frames, Start/Update, Invoke, coroutines,
// deferred Destroy, scene loads) and the calls with which a test or the example does the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's player loop, driven by hand from tests and the example. Engine.Frame
    /// advances the clock, finishes queued scene loads, calls Start, then Update, then due Invokes,
    /// resumes waiting coroutines, and last destroys what Destroy queued during the frame.
    /// Engine.Reset empties all of this shared state between runs.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// These are plain writable fields that only Engine.Frame and Engine.Reset change, so time
        /// moves only by the dt a test passes to each frame; in Unity they are read-only properties
        /// that follow the real clock.
        /// </summary>
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Anything a coroutine can yield that keeps it waiting while keepWaiting is true (WWW is one).</summary>
    public interface IEngineWait { bool keepWaiting { get; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object current;
        internal float resumeAt;
        internal int lastFrame = -1;
        internal bool done;
    }

    /// <summary>A scene load in progress; one made with new AsyncOperation() has no load behind it and is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool pending;
        internal float _progress = 1f;
        public bool isDone => !pending;
        public float progress => _progress;
    }

    /// <summary>The engine's part, for tests and the example: run frames, set the pointer, name the build's scenes.</summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }
        internal class SceneLoad { public int index; public LoadSceneMode mode; public AsyncOperation op; public int frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<SceneLoad> loads = new List<SceneLoad>();
        internal static readonly List<string> scenes = new List<string>();
        internal static Scene activeScene = new Scene("", -1);
        internal static int sceneCount = 1;
        internal static Vector3 pointer;

        /// <summary>Every URL passed to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        /// <summary>Every line written by Debug.Log, print and the other Debug calls, in order.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Exceptions thrown by scripts inside frames, which the engine logs and goes on from.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Drops every object and all engine state, as a fresh start of the player does.</summary>
        public static void Reset()
        {
            foreach (var o in objects) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            objects.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear(); loads.Clear(); scenes.Clear();
            OpenedURLs.Clear(); Logs.Clear(); Exceptions.Clear();
            activeScene = new Scene("", -1);
            sceneCount = 1;
            pointer = Vector3.zero;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            SceneManager.ClearListeners();
        }

        /// <summary>Names the scenes of the build (the index is the build index); the first is the active scene.</summary>
        public static void SetScenes(params string[] names)
        {
            scenes.Clear();
            scenes.AddRange(names);
            activeScene = names.Length > 0 ? new Scene(names[0], 0) : new Scene("", -1);
        }

        public static void SetPointer(Vector3 screenPosition) => pointer = screenPosition;

        /// <summary>Runs frames of dt until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += dt) Frame(dt);
        }

        /// <summary>One frame: scene loads, Start, Update, due Invokes, coroutines, then the frame's Destroy calls.</summary>
        public static void Frame(float dt = 0.02f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var load in loads.ToArray())
            {
                if (load.frame >= Time.frameCount) continue;
                // An async load advances at a fixed pace here: progress rises by 0.3 a frame,
                // capped at 0.9, and the scene loads on the first later frame that finds it at 0.9
                // or more, unlike Unity, where progress follows the real load.
                if (load.op != null && load.op._progress < 0.9f) { load.op._progress = Math.Min(0.9f, load.op._progress + 0.3f); continue; }
                loads.Remove(load);
                DoLoad(load);
            }

            foreach (var b in Behaviours().Where(b => b.awoken && !b.started && b.isActiveAndEnabled).ToArray())
            {
                if (b.destroyed || !b.isActiveAndEnabled || Dying(b)) continue;
                b.started = true;
                Message(b, "Start");
            }
            foreach (var b in Behaviours().Where(b => b.started).ToArray())
                if (!b.destroyed && b.isActiveAndEnabled && !Dying(b)) Message(b, "Update");

            foreach (var inv in invokes.OrderBy(i => i.due).ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                Message(inv.target, inv.method);
            }

            foreach (var co in coroutines.ToArray())
                if (!co.done && co.lastFrame != Time.frameCount && Ready(co)) Step(co);
            coroutines.RemoveAll(c => c.done);

            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Whether Destroy waits for the end of the frame on the behaviour, its object or a parent of it.</summary>
        private static bool Dying(Behaviour b)
        {
            for (var t = b.transform; t != null; t = t.parent)
                if (pendingDestroy.Contains(t.gameObject)) return true;
            return pendingDestroy.Contains(b);
        }

        private static IEnumerable<Behaviour> Behaviours() => objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<Behaviour>();

        private static bool Ready(Coroutine co)
        {
            switch (co.current)
            {
                case Coroutine nested: return nested.done;
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
                case AsyncOperation op: return op.isDone;
                case IEngineWait w: return !w.keepWaiting;
                default: return true;
            }
        }

        internal static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Report(e); return; }
            co.current = co.routine.Current;
            if (co.current is IEnumerator inner) co.current = co.owner.StartCoroutine(inner);
            if (co.current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc = -1)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                var m1 = ms.FirstOrDefault(m => argc < 0 || m.GetParameters().Length == argc) ?? ms.FirstOrDefault();
                if (m1 != null) return m1;
            }
            return null;
        }

        /// <summary>Calls a message such as Awake or Update if the script has it; a coroutine message is started.</summary>
        internal static void Message(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                var result = m.Invoke(c, null);
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Report(e); }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.enabledCalled) CallEnable(b);
        }

        internal static void CallEnable(Behaviour b)
        {
            b.enabledCalled = true;
            Message(b, "OnEnable");
        }

        internal static void CallDisable(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            Message(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (go.activeInHierarchy) Wake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b) CallDisable(b);
                foreach (var co in coroutines.Where(x => x.owner == c)) co.done = true;
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b)
                {
                    if (b.gameObject.activeInHierarchy) CallDisable(b);
                    if (b.awoken) Message(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(i => i.target == c);
                foreach (var co in coroutines.Where(x => x.owner == c)) co.done = true;
            }
            else obj.destroyed = true;
        }

        internal static void QueueLoad(int index, LoadSceneMode mode, AsyncOperation op)
        {
            loads.Add(new SceneLoad { index = index, mode = mode, op = op, frame = Time.frameCount });
        }

        private static void DoLoad(SceneLoad load)
        {
            var scene = new Scene(scenes[load.index], load.index);
            if (load.mode == LoadSceneMode.Single)
            {
                foreach (var go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray()) DestroyNow(go);
                activeScene = scene;
                sceneCount = 1;
            }
            else sceneCount++;
            if (load.op != null) { load.op._progress = 1f; load.op.pending = false; }
            Debug.Log("Scene loaded: " + scene.name);
            SceneManager.RaiseLoaded(scene, load.mode);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        /// <summary>As the engine's serializer leaves them: no serialized string, array, list or event is null.</summary>
        internal static void InitSerialized(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        /// <summary>Copies an object with its children and components; references inside the copy point into the copy.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject Copy(GameObject src, Transform p, bool isRoot)
            {
                var dst = new GameObject(isRoot ? src.name + "(Clone)" : src.name) { tag = src.tag };
                dst.SetActiveQuiet(src.activeSelf);
                var st = (RectTransform)src.transform;
                var dt = (RectTransform)dst.transform;
                dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale; dt.sizeDelta = st.sizeDelta;
                if (p != null) { dt.SetParentQuiet(p); }
                map[src] = dst; map[st] = dt;
                foreach (var c in src.components.Skip(1))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = dst;
                    dst.components.Add(n);
                    map[c] = n;
                    pairs.Add((c, n));
                }
                foreach (var child in src.transform.children) Copy(child.gameObject, dt, false);
                return dst;
            }
            var copy = Copy(root, parent, true);
            object Remap(object v, Type type)
            {
                if (v == null) return null;
                if (map.TryGetValue(v, out var m)) return m;
                if (v is Array arr)
                {
                    var a = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++) a.SetValue(Remap(arr.GetValue(i), null), i);
                    return a;
                }
                if (v is IList list && v.GetType().IsGenericType)
                {
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) l.Add(Remap(item, null));
                    return l;
                }
                if (v is Events.UnityEventBase ev) return ev.CloneFor(o => map.TryGetValue(o, out var r) ? r : o);
                return v;
            }
            foreach (var (from, to) in pairs)
                foreach (var f in SerializedFields(from.GetType()))
                    f.SetValue(to, Remap(f.GetValue(from), f.FieldType));
            foreach (var (from, to) in pairs)
                if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            if (copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }
    }
}
