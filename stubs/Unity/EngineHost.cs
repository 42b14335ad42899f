// Stand-in for Unity's engine (UnityEngine): the player loop the console host steps (EngineHost), Time,
// Input, coroutines and scene loading (UnityEngine.SceneManagement).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> comps = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string sceneName = "";
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool editing;

        // While true (a scene being built) AddComponent sends Reset and Awake/OnEnable wait; set back to
        // false, Awake then OnEnable run for each component in the order they were added.
        public static bool Editing
        {
            get { return editing; }
            set
            {
                bool flush = editing && !value;
                editing = value;
                if (flush)
                    foreach (Component c in comps.ToArray()) Refresh(c);
            }
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.p is null && !g.keep) DestroyNow(g);
            sceneName = name;
            Editing = true;
            try { scenes[name](); }
            finally { Editing = false; }
        }

        // One frame of 1/60 s.
        public static void Step()
        {
            // Each frame advances time by exactly fixedDeltaTime, so FixedUpdate runs once per
            // frame here; Unity runs zero or more fixed steps per frame as real time builds up.
            Time.frameCount++;
            Time.now += Time.fixedDeltaTime;
            Input.Frame();
            RunStarts();
            Each("FixedUpdate");
            Physics2D.Simulate(Time.fixedDeltaTime);
            RunStarts();
            Each("Update");
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            var due = destroyQueue.Where(d => d.due <= Time.now).ToList();
            destroyQueue.RemoveAll(d => d.due <= Time.now);
            foreach (var d in due)
            {
                if (d.obj is GameObject g) DestroyNow(g);
                else if (d.obj is Component c) DestroyComponent(c);
                else if (!(d.obj is null)) d.obj.destroyed = true;
            }
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress < 0.9f) op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        public static void SendMessageToAll(string message, object arg)
        {
            object[] args = arg == null ? new object[0] : new[] { arg };
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour && c.on) Send(c, message, args);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in comps) c.destroyed = true;
            objects.Clear(); comps.Clear(); coroutines.Clear(); destroyQueue.Clear(); loads.Clear(); scenes.Clear();
            sceneName = "";
            editing = false;
            Time.now = 0; Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.values.Clear();
            Screen.width = 1920; Screen.height = 1080;
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            loads.Add(op);
            return op;
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        // Calls a message on a component, like Unity: any access level, base classes too; an
        // exception is printed and the loop goes on.
        internal static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Console.WriteLine(e); }
        }

        // Brings a component's Awake / OnEnable / OnDisable up to date with its object's state.
        internal static void Refresh(Component c)
        {
            if (editing || c.destroyed) return;
            if (!c.gameObject.activeInHierarchy)
            {
                if (c.on) { c.on = false; Send(c, "OnDisable"); }
                coroutines.RemoveAll(co => co.owner == (object)c && Stop(co));
                return;
            }
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            bool on = !c.destroyed && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b._enabled);
            if (on == c.on) return;
            c.on = on;
            Send(c, on ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject g)
        {
            if (editing) return;
            foreach (Component c in g.components.ToArray()) Refresh(c);
            foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        static bool Stop(Coroutine co) => co.done = true;

        static void RunStarts()
        {
            foreach (Component c in comps.ToArray())
                if (c.on && !c.started && !c.destroyed) { c.started = true; Send(c, "Start"); }
        }

        static void Each(string message)
        {
            foreach (Component c in comps.ToArray())
                if (c.on && c.started && !c.destroyed) Send(c, message);
        }

        static void Tree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform t in g.transform.children) Tree(t.gameObject, list);
        }

        internal static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            var tree = new List<GameObject>();
            Tree(root, tree);
            var all = tree.SelectMany(g => g.components).ToList();
            foreach (Component c in all)
                if (c.on) { c.on = false; Send(c, "OnDisable"); }
            foreach (Component c in all)
                if (c.awoken) Send(c, "OnDestroy");
            root.transform.p?.children.Remove(root.transform);
            foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
            foreach (Component c in all) { c.destroyed = true; comps.Remove(c); }
            coroutines.RemoveAll(co => co.owner.destroyed && Stop(co));
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.on) { c.on = false; Send(c, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            comps.Remove(c);
            coroutines.RemoveAll(co => co.owner == (object)c && Stop(co));
        }

        // ---- coroutines ----

        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Console.WriteLine(ex); co.stack.Clear(); more = false; }
                if (co.done) return;
                if (co.stack.Count == 0) { Finish(co); return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                if (e.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = e.Current;
                co.frame = Time.frameCount;
                if (co.wait is WaitForSeconds w) co.until = Time.now + w.seconds;
                return;
            }
        }

        // A coroutine waiting on this one goes on at once.
        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in coroutines.ToArray())
                if (w.wait == co && !w.done) Advance(w);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                object w = co.wait;
                bool ready = w is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && (w is AsyncOperation op ? op.isDone
                    : w is Coroutine c ? c.done
                    : co.frame < Time.frameCount && (!(w is WaitForSeconds) || Time.now >= co.until - 1e-9));
                if (ready) Advance(co);
            }
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, 0);
            Transform rt = root.transform;
            if (parent != null) { rt.p = parent; parent.children.Add(rt); }
            if (place) { rt.position = position; rt.rotation = rotation; }
            else if (parent == null) { rt.localPosition = src.transform.position; rt.localRotation = src.transform.rotation; }
            if (!editing && root.activeInHierarchy)
            {
                var tree = new List<GameObject>();
                Tree(root, tree);
                foreach (Component c in tree.SelectMany(g => g.components).ToArray()) Refresh(c);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.CopyFrom(s.transform);
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                comps.Add(n);
                map[c] = n;
            }
            foreach (Transform t in s.transform.children)
            {
                Transform ct = CopyTree(t.gameObject, map).transform;
                ct.p = g.transform;
                g.transform.children.Add(ct);
            }
            return g;
        }

        // Unity's serialised fields: public or [SerializeField] ones (every field of the stand-in's own
        // components), not static, readonly or [NonSerialized].
        static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
        {
            for (Type t = s.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Assembly != typeof(Object).Assembly) continue;
                    if (Copy(f.GetValue(s), map, depth, out object v)) f.SetValue(d, v);
                }
        }

        static bool Copy(object v, Dictionary<object, object> map, int depth, out object r)
        {
            r = v;
            // A null stays null here, even in a field of a [Serializable] class, which Unity's
            // serialiser fills with a new instance when it clones.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) r = m; return true; }
            if (depth > 10) return false;
            Type t = v.GetType();
            // Delegate fields are carried over to the clone here, rebound to the cloned target
            // where there is one; Unity does not serialise delegates, so its clones get them as
            // null.
            if (v is Delegate dl)
            {
                if (dl.Target is Object target && map.TryGetValue(target, out object nt)) r = Delegate.CreateDelegate(t, nt, dl.Method);
                return true;
            }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (Copy(a.GetValue(i), map, depth + 1, out object e)) n.SetValue(e, i);
                r = n;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v)
                    n.Add(Copy(x, map, depth + 1, out object e) ? e : null);
                r = n;
                return true;
            }
            bool system = t.Namespace != null && t.Namespace.StartsWith("System");
            if (t.IsValueType)
            {
                if (!system) CopyFields(v, v, map, depth + 1);
                return true;
            }
            if (system || (t.Attributes & TypeAttributes.Serializable) == 0) return false;
            r = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, r, map, depth + 1);
            return true;
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        /// <summary>
        /// Always 1/60 here, whatever the time scale or the work done; in Unity deltaTime is the
        /// measured time of the last frame scaled by Time.timeScale.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        /// <summary>
        /// Also fixed at 1/60; Unity reports the real, unscaled time of the last frame.
        /// </summary>
        public static float unscaledDeltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // Mouse button 0 and touch 0 are the same pointer, set by the host between frames.
    public static class Input
    {
        static bool held, frameHeld, wasHeld, down, up;
        static Vector3 last;
        static TouchPhase phase;

        public static Vector3 mousePosition { get; set; }
        public static void SetMouseButton(bool held) => Input.held = held;

        internal static void Frame()
        {
            frameHeld = held;
            down = held && !wasHeld;
            up = !held && wasHeld;
            phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : mousePosition != last ? TouchPhase.Moved : TouchPhase.Stationary;
            wasHeld = held;
            last = mousePosition;
        }

        internal static void Reset()
        {
            held = frameHeld = wasHeld = down = up = false;
            mousePosition = last = Vector3.zero;
        }

        /// <summary>
        /// Only button 0 ever reads as pressed in this stub; Unity also reports the right (1) and
        /// middle (2) mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && frameHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// The mouse counts as one touch here; in Unity on a desktop, mouse input gives a
        /// touchCount of 0.
        /// </summary>
        public static int touchCount => frameHeld || up ? 1 : 0;
        /// <summary>
        /// Any index returns the single pointer here; Unity throws for an index at or beyond
        /// touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { fingerId = 0, position = mousePosition, phase = phase };
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Only the name is kept; Unity's Scene also carries buildIndex, path, isLoaded and access
        /// to its root objects.
        /// </summary>
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineHost.sceneName };

        // Progress rises over three frames to 0.9; the scene then activates at the end of a frame
        // while allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.LoadAsync(sceneName);
    }
}
