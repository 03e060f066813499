// Stand-in for the Unity player loop (the Unity engine is not available here): one static step that the
// host calls each frame with a fixed delta time. Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/OnDestroy,
// coroutines, Invoke, end-of-frame Destroy, and a SynchronizationContext pumped each frame so that `await`
// resumes on the loop, as Unity's does.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static LoopSynchronizationContext context = new LoopSynchronizationContext();
        private static int suspended;
        private static int prefabDepth;

        /// <summary>Raised once a frame after Update (tweens, network sync checks of the other stand-ins).</summary>
        public static event Action OnFrameUpdate;

        /// <summary>The fixed step of each frame, in seconds.</summary>
        public static float FixedStep { get; set; } = 1f / 30f;

        internal static bool buildingPrefab => prefabDepth > 0;

        /// <summary>Makes this thread the main loop: `await` continuations queue to the loop from now on.</summary>
        public static void Init()
        {
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Runs every [RuntimeInitializeOnLoadMethod] static method of the given assemblies once.</summary>
        public static void RunStartupMethods(params Assembly[] assemblies)
        {
            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        // Runs every marked method in reflection order, whatever its
                        // RuntimeInitializeLoadType; Unity runs them in phases grouped by load
                        // type, beginning with SubsystemRegistration.
                        if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && method.GetParameters().Length == 0)
                        {
                            method.Invoke(null, null);
                        }
                    }
                }
            }
        }

        /// <summary>GameObjects created inside this scope are prefabs: they never run and are never found.</summary>
        public static IDisposable PrefabScope()
        {
            prefabDepth++;
            return new Scope(() => prefabDepth--);
        }

        internal static IDisposable suspendLifecycle()
        {
            suspended++;
            return new Scope(() => suspended--);
        }

        private sealed class Scope : IDisposable
        {
            private Action onDispose;

            public Scope(Action onDispose)
            {
                this.onDispose = onDispose;
            }

            public void Dispose()
            {
                onDispose?.Invoke();
                onDispose = null;
            }
        }

        // ---- registry ----

        internal static void register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> liveObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isPrefab).ToList();
        }

        internal static IEnumerable<Object> findObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in liveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type == typeof(GameObject))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.getComponentList().ToList())
                {
                    if (Object.isAlive(c) && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        private static bool runs(Component c)
        {
            return c.gameObject != null && !c.gameObject.isPrefab;
        }

        // ---- lifecycle ----

        internal static MethodInfo findMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                if (found != null)
                {
                    break;
                }
            }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static void invoke(object target, string name)
        {
            MethodInfo method = findMethod(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb && name == "Start")
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static void awake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                invoke(mb, "Awake");
            }
        }

        internal static void componentAdded(Component c)
        {
            if (suspended > 0 || !runs(c) || !(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            awake(mb);
            if (mb.enabled && Object.isAlive(mb) && mb.gameObject.activeInHierarchy)
            {
                invoke(mb, "OnEnable");
            }
        }

        internal static void awakeTree(GameObject root)
        {
            if (!root.activeInHierarchy || root.isPrefab)
            {
                return;
            }
            activeChanged(root, true);
        }

        private static IEnumerable<GameObject> activeTree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.getChildList().ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject go in activeTree(child.gameObject))
                    {
                        yield return go;
                    }
                }
            }
        }

        internal static void activeChanged(GameObject root, bool active)
        {
            if (suspended > 0 || root.isPrefab)
            {
                return;
            }
            foreach (GameObject go in activeTree(root).ToList())
            {
                foreach (MonoBehaviour mb in go.getComponentList().OfType<MonoBehaviour>().ToList())
                {
                    if (!Object.isAlive(mb))
                    {
                        continue;
                    }
                    if (active)
                    {
                        awake(mb);
                        if (mb.enabled && Object.isAlive(mb) && go.activeInHierarchy)
                        {
                            invoke(mb, "OnEnable");
                        }
                    }
                    else if (mb.awoken)
                    {
                        stopCoroutines(mb);
                        if (mb.enabled)
                        {
                            invoke(mb, "OnDisable");
                        }
                    }
                }
            }
        }

        internal static void enabledChanged(Behaviour b, bool enabled)
        {
            if (suspended > 0 || !(b is MonoBehaviour mb) || !runs(b) || !mb.awoken || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            invoke(mb, enabled ? "OnEnable" : "OnDisable");
        }

        // ---- destroy ----

        internal static void scheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void destroyNow(Object obj)
        {
            if (!Object.isAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.getChildList().ToList())
                {
                    destroyNow(child.gameObject);
                }
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.getComponentList().ToList())
                {
                    destroyComponent(c, wasActive);
                }
                go.transform.setParentQuiet(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform and logs an error instead.
                destroyNow(t.gameObject);
            }
            else if (obj is Component component)
            {
                destroyComponent(component, component.gameObject.activeInHierarchy);
                component.gameObject.removeComponent(component);
            }
            else
            {
                invoke(obj, "OnDisable");
                invoke(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        private static void destroyComponent(Component c, bool wasActive)
        {
            if (c is MonoBehaviour mb && runs(mb))
            {
                stopCoroutines(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
                if (wasActive && mb.enabled && mb.awoken)
                {
                    invoke(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    invoke(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        private static void processDestroyQueue()
        {
            var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
            destroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due)
            {
                destroyNow(d.target);
            }
        }

        /// <summary>Destroys every live object that is not DontDestroyOnLoad (a scene unload).</summary>
        public static void DestroySceneObjects()
        {
            foreach (GameObject go in liveObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
            {
                destroyNow(go);
            }
        }

        /// <summary>Destroys every object: the end of the program or of a test.</summary>
        public static void Reset()
        {
            // Teardown code may make new objects (a singleton asked for in OnDestroy): they go too.
            for (int round = 0; round < 5 && objects.Any(g => !g.destroyed); round++)
            {
                foreach (GameObject go in objects.Where(g => !g.destroyed && g.transform.parent == null).Reverse().ToList())
                {
                    destroyNow(go);
                }
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            OnFrameUpdate = null;
            Time.reset();
            Application.resetQuit();
            // A new context: continuations of the ended run (a reply still on its way) never run.
            context = new LoopSynchronizationContext();
        }

        // ---- coroutines and invokes ----

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            advance(coroutine);
            return coroutine;
        }

        internal static void stopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
            }
        }

        internal static void stopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)))
            {
                c.done = true;
            }
        }

        private static void advance(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                if (coroutine.stack.Count == 0)
                {
                    coroutine.done = true;
                    return;
                }
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.done = true;
                    return;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.waitingFor = current;
                if (current is WaitForSeconds wait)
                {
                    coroutine.resumeAt = Time.time + wait.seconds;
                }
                return;
            }
        }

        private static bool ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingFor;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            switch (w)
            {
                case WaitForSeconds _:
                    return Time.time >= c.resumeAt - 1e-5f;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        private static void runCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done)
                {
                    continue;
                }
                if (!Object.isAlive(c.owner) || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (ready(c, endOfFrame))
                {
                    advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void invokeLater(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        internal static void cancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        private static void runInvokes()
        {
            var due = invokes.Where(i => i.at <= Time.time + 1e-5f).ToList();
            invokes.RemoveAll(i => i.at <= Time.time + 1e-5f);
            foreach (var i in due)
            {
                if (Object.isAlive(i.owner))
                {
                    invoke(i.owner, i.method);
                }
            }
        }

        // ---- the frame ----

        private static List<MonoBehaviour> runningBehaviours()
        {
            var result = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.getComponentList())
                {
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed)
                    {
                        result.Add(mb);
                    }
                }
            }
            return result;
        }

        private static void callEach(string method, bool startedOnly)
        {
            foreach (MonoBehaviour mb in runningBehaviours())
            {
                if (Object.isAlive(mb) && mb.isActiveAndEnabled && (!startedOnly || mb.started))
                {
                    invoke(mb, method);
                }
            }
        }

        private static void runStarts()
        {
            foreach (MonoBehaviour mb in runningBehaviours())
            {
                if (!mb.started && Object.isAlive(mb) && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    invoke(mb, "Start");
                }
            }
        }

        /// <summary>Runs one frame of FixedStep seconds.</summary>
        public static void Step()
        {
            if (SynchronizationContext.Current != context)
            {
                Init();
            }
            // deltaTime is always FixedStep, however long the frame really took, so waits and
            // invokes count frames of fixed length; Unity measures real elapsed time.
            Time.advance(FixedStep);
            runStarts();
            context.pump();
            // The physics step equals the frame step: one FixedUpdate a frame, before Update.
            callEach("FixedUpdate", true);
            callEach("Update", true);
            runInvokes();
            runCoroutines(false);
            OnFrameUpdate?.Invoke();
            runStarts();
            callEach("LateUpdate", true);
            runCoroutines(true);
            processDestroyQueue();
            Input.endFrame();
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FixedStep));
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        private sealed class LoopSynchronizationContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                // Runs the callback at once on the calling thread; Unity's context, when Send
                // comes from another thread, queues it for the main thread and blocks until it has
                // run.
                d(state);
            }

            public void pump()
            {
                int count = queue.Count;
                for (int i = 0; i < count && queue.TryDequeue(out var item); i++)
                {
                    try
                    {
                        item.callback(item.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
