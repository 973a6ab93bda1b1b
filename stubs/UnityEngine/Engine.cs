// Stand-in for Unity's player loop (not a Unity type): the live objects, the lifecycle calls, the
// frame (Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, OnGUI, end of frame, destroys,
// scene load), simulated time (a fixed step a frame) and serialized-field defaults. The start
// (example/) calls Frame() and Run(seconds); everything else is reached through Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly HashSet<Object> destroyQueue = new HashSet<Object>();
        static readonly Queue<Action> posted = new Queue<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static int loading;
        static string pendingScene;

        public static string ActiveSceneName { get; internal set; } = "";
        public static int FrameCount { get; private set; }
        public static float CurrentTime { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>Builds a scene by name: set by the start, as Unity's build settings list them.</summary>
        public static Action<string> SceneBuilder;
        public static string[] BuildScenes = new string[0];

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();
        public static IEnumerable<GameObject> Roots => Objects.Where(o => o.transform.parent == null);

        /// <summary>Runs an action at the start of the next frame (web answers arrive this way).</summary>
        public static void Post(Action a) { lock (posted) posted.Enqueue(a); }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static bool IsLive(Behaviour b) => !b.destroyed && b.enabledFlag && b.gameObject != null && b.gameObject.activeInHierarchy;

        public static void Frame()
        {
            FrameCount++;
            CurrentTime = (float)(FrameCount * (double)Step);
            List<Action> run;
            lock (posted) { run = posted.ToList(); posted.Clear(); }
            foreach (var a in run) Guard(a);

            foreach (var mb in behaviours.ToList())
                if (!mb.started && IsLive(mb) && mb.awoken) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once each frame on the fixed step, where Unity runs it zero
            // or more times to keep pace with real time.
            ForEachStarted("FixedUpdate");
            ForEachStarted("Update");
            ResumeCoroutines(false);
            RunInvokes();
            ForEachStarted("LateUpdate");
            ForEachStarted("OnGUI");
            ResumeCoroutines(true);
            Input.EndFrame();
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadNow(s); }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Step - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void ForEachStarted(string method)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.started && IsLive(mb)) Call(mb, method);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static MethodInfo FindMethod(Type t, string name, int args = 0)
        {
            if (methodCache.TryGetValue((t, name, args), out var m)) return m;
            for (var k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methodCache[(t, name, args)] = m;
        }

        public static bool Call(Object target, string method, params object[] args)
        {
            var m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        // ---- components and activation ----

        internal static bool CanMake(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t != typeof(Transform);

        internal static Component AddComponent(GameObject go, Type t)
        {
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) throw new ArgumentException("Can't add component " + t.Name);
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObjectRef = go;
            go.components.Add(c);
            ApplyDefaults(c, 0);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (loading > 0) pendingAwake.Add(mb);
                else if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.awoken && !mb.onEnableCalled && IsLive(mb))
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void FlushPending()
        {
            if (loading > 0) return;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var mb in list) Wake(mb);
        }

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject root) => Walk(root).ToDictionary(g => g, g => g.activeInHierarchy);

        internal static void OnActivationChanged(GameObject root, Dictionary<GameObject, bool> before)
        {
            if (loading > 0) return;
            foreach (var g in Walk(root).ToList())
            {
                bool was = before.TryGetValue(g, out var b) && b, now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) Wake(mb);
                    else
                    {
                        StopCoroutines(mb, c => true);
                        if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b, bool was)
        {
            if (!(b is MonoBehaviour mb) || loading > 0) return;
            bool now = IsLive(b);
            if (now && !was) Wake(mb);
            else if (was && !now && mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        internal static IEnumerable<GameObject> Walk(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Walk(c.gameObject)) yield return d;
        }

        internal static IEnumerable<Object> FindAll(Type t)
        {
            if (t == typeof(GameObject)) return Objects.Where(g => g.activeInHierarchy);
            return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => !c.destroyed && t.IsInstanceOfType(c)).Cast<Object>();
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object o) { if (!Object.IsDead(o)) destroyQueue.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsDead(o)) return;
            if (o is GameObject go)
            {
                var all = Walk(go).ToList();
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Teardown(mb);
                foreach (var g in all) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; }
                go.transform.parentRef?.children.Remove(go.transform);
                go.transform.parentRef = null;
            }
            else if (o is Component c)
            {
                // Destroying a Transform is skipped without a message, where Unity logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb) Teardown(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Teardown(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
            CancelInvokes(mb, null);
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
            if (mb.awoken) Call(mb, "OnDestroy");
            mb.destroyed = true;
        }

        // ---- scenes ----

        internal static void RequestScene(string name) => pendingScene = name;

        public static void LoadNow(string name)
        {
            if (SceneBuilder == null || !BuildScenes.Contains(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var g in Roots.Where(g => !g.dontDestroy).ToList()) DestroyNow(g);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            ActiveSceneName = name;
            Debug.Log("Loaded scene: " + name);
            loading++;
            try { SceneBuilder(name); }
            finally { loading--; }
            FlushPending();
        }

        /// <summary>Removes every object and pending work (a fresh start in the same process).</summary>
        public static void Reset()
        {
            foreach (var g in Roots.ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); lock (posted) posted.Clear();
            pendingScene = null; ActiveSceneName = ""; FrameCount = 0; CurrentTime = 0; QuitRequested = false;
            Input.Reset();
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) throw new ArgumentException("Instantiate: unsupported object " + original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            loading++;
            GameObject copy;
            try
            {
                copy = CloneTree(go, map);
                copy.name = go.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { loading--; }
            FlushPending();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            n.activeSelfFlag = g.activeSelfFlag;
            n.transform.localPosition = g.transform.localPosition;
            n.transform.localRotation = g.transform.localRotation;
            n.transform.localScale = g.transform.localScale;
            map[g] = n; map[g.transform] = n.transform;
            foreach (var c in g.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectRef = n;
                n.components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                if (nc is MonoBehaviour mb) { behaviours.Add(mb); pendingAwake.Add(mb); }
                map[c] = nc;
            }
            foreach (var child in g.transform.children)
            {
                var nchild = CloneTree(child.gameObject, map);
                nchild.transform.parentRef = n.transform;
                n.transform.children.Add(nchild.transform);
            }
            return n;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t, bool all)
        {
            for (var k = t; k != null && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
                        (f.IsPublic || f.IsDefined(typeof(SerializeField)) || (all && f.Name.Contains("k__BackingField"))))
                        yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType(), true))
            {
                var v = Copy(f.GetValue(src), map, out bool keep);
                if (keep) f.SetValue(dst, v);
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, out bool keep)
        {
            keep = true;
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Events.UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, out _), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Copy(x, map, out _));
                    return list;
            }
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (t.IsDefined(typeof(SerializableAttribute)) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && !(v is IDictionary))
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            keep = false;
            return null;
        }

        static void ApplyDefaults(object o, int depth)
        {
            if (depth > 6) return;
            foreach (var f in SerializedFields(o.GetType(), false))
            {
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (!t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                         && !t.IsGenericTypeDefinition && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = Activator.CreateInstance(t, true);
                    ApplyDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(o, v);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = top.Current;
                c.waitFor = null; c.resumeAt = 0; c.endOfFrame = false; c.custom = null;
                c.yieldFrame = FrameCount;
                switch (y)
                {
                    case WaitForSeconds w: c.resumeAt = CurrentTime + w.seconds; return;
                    case WaitForEndOfFrame _: c.endOfFrame = true; return;
                    case Coroutine other: c.waitFor = other; return;
                    case CustomYieldInstruction cy: c.custom = cy; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: return;
                }
            }
            coroutines.Remove(c);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || c.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && c.yieldFrame >= FrameCount) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (c.custom != null && c.custom.keepWaiting) continue;
                if (CurrentTime + 1e-4f < c.resumeAt) continue;
                Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, CurrentTime + delay));
        internal static void CancelInvokes(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.mb == (object)mb && i.method == method);

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.at <= CurrentTime + 1e-4f).ToList())
            {
                invokes.Remove(i);
                if (!i.mb.destroyed) Call(i.mb, i.method);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator first;
        internal bool done, endOfFrame;
        internal float resumeAt;
        internal int yieldFrame;
        internal Coroutine waitFor;
        internal CustomYieldInstruction custom;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.methodName = methodName; first = routine; stack.Push(routine);
        }
        internal bool Holds(IEnumerator e) => ReferenceEquals(first, e);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always reports done at full progress, where Unity reports a load that is still under
        /// way.
        /// </summary>
        public bool isDone => true;
        public float progress => 1f;
    }

    public static class Time
    {
        public static float time => Engine.CurrentTime;
        /// <summary>
        /// Equal to time, as this stub has no time scale; in Unity the two differ whenever
        /// Time.timeScale is not 1.
        /// </summary>
        public static float unscaledTime => Engine.CurrentTime;
        /// <summary>
        /// Always one fixed step, so time advances by the frame count and not by real seconds,
        /// where Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float fixedDeltaTime => Engine.Step;
    }
}
