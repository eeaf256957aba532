// Stand-in for the Unity player loop: the host builds scenes through registered builders and runs
// frames of game time with Engine.Step; messages, coroutines, invokes, destruction at the end of a
// frame and level loads happen here as the engine does them. Exceptions thrown by game code are
// logged and the loop goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frame loop the scripts see: frames pass Start, Update, invokes, coroutines,
    /// LateUpdate, OnGUI, end-of-frame coroutines, queued destruction and level loads in that
    /// order.
    /// </summary>
    public static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();
        static int s_building;
        static int s_order;
        static string s_pendingLevel;

        /// <summary>Called after a scene is built and before it wakes (the host's inspector overrides).</summary>
        public static Action<string> BeforeSceneWakes;

        /// <summary>Raised after a level has loaded, with its name.</summary>
        public static event Action<string> LevelLoaded;

        /// <summary>Raised by Reset, so that libraries drop their own state.</summary>
        public static event Action Resetting;

        /// <summary>Every error and exception the game logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static string LoadedLevelName { get; private set; }

        public static int FrameCount { get; private set; }

        /// <summary>Drops every object, coroutine and scene: a fresh player.</summary>
        public static void Reset()
        {
            if (Resetting != null)
            {
                Resetting();
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_sceneBuilders.Clear();
            s_loads.Clear();
            s_building = 0;
            s_pendingLevel = null;
            LoadedLevelName = null;
            FrameCount = 0;
            QuitRequested = false;
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            GUILayout.Reset();
            BeforeSceneWakes = null;
        }

        /// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
        public static bool QuitRequested { get; private set; }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                Message(mb, "OnApplicationQuit");
            }
            // Only the flag is set: the objects stay alive and get no OnDisable or OnDestroy,
            // while a Unity player shuts down after OnApplicationQuit.
            QuitRequested = true;
        }

        public static void RegisterScene(string name, Action build) { s_sceneBuilders[name] = build; }

        public static bool HasScene(string name) { return s_sceneBuilders.ContainsKey(name); }

        /// <summary>Marks an object as a prefab asset: it stays out of the scene and gets no messages, and
        /// Instantiate makes live copies of it.</summary>
        public static T MakeAsset<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.transform.SetParent(null, false);
            MarkAsset(go);
            return obj;
        }

        static void MarkAsset(GameObject go)
        {
            go.m_isAsset = true;
            s_objects.Remove(go);
            foreach (Transform child in go.transform.m_children)
            {
                MarkAsset(child.m_gameObject);
            }
        }

        internal static void Register(GameObject go)
        {
            go.m_order = s_order++;
            s_objects.Add(go);
        }

        /// <summary>Every live object of the scene, active or not, in the order they were made.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return s_objects.Where(go => !go.m_destroyed && !go.m_isAsset).ToArray();
        }

        // ------------------------------------------------------------------ messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                s_methods[type] = byName;
            }
            MethodInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                byName[name] = found;
            }
            return found;
        }

        /// <summary>Calls a message method on a component if it has one; true if it had.</summary>
        internal static bool Invoke(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object result = Call(c, m, ps.Length == 0 ? null : new[] { value });
            IEnumerator routine = result as IEnumerator;
            // The IEnumerator any message returns is started as a coroutine, whereas Unity runs
            // only some messages, such as Start, as coroutines and does not accept Update or Awake
            // as one.
            if (routine != null && c is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)c, routine);
            }
            return true;
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        static void Message(MonoBehaviour mb, string name)
        {
            if (!mb.m_destroyed)
            {
                Invoke(mb, name, null);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && s_building == 0 && c.gameObject.activeInHierarchy)
            {
                UpdateState(mb);
            }
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && s_building == 0 && mb.m_awoken)
            {
                UpdateState(mb);
            }
        }

        /// <summary>Brings the messages of a hierarchy in line with its active state: Awake on first
        /// activation, then OnEnable or OnDisable; coroutines stop when an object goes inactive.</summary>
        internal static void Refresh(GameObject go)
        {
            if (s_building > 0 || go.m_isAsset)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    UpdateState(mb);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Refresh(child.m_gameObject);
            }
        }

        static void UpdateState(MonoBehaviour mb)
        {
            if (mb.m_destroyed)
            {
                return;
            }
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.m_awoken)
            {
                mb.m_awoken = true;
                Message(mb, "Awake");
                // As the engine tells each object as it starts: the application is not paused.
                if (!mb.m_destroyed)
                {
                    Invoke(mb, "OnApplicationPause", false);
                }
            }
            bool enabled = mb.m_awoken && mb.isActiveAndEnabled && !mb.m_destroyed;
            if (enabled && !mb.m_onEnableCalled)
            {
                mb.m_onEnableCalled = true;
                Message(mb, "OnEnable");
            }
            else if (!enabled && mb.m_onEnableCalled)
            {
                mb.m_onEnableCalled = false;
                Message(mb, "OnDisable");
            }
            if (!mb.gameObject.activeInHierarchy)
            {
                StopAllCoroutines(mb);
            }
        }

        // ------------------------------------------------------------------ scenes

        /// <summary>Objects made inside a build wake only when the build ends, in the order they were made.</summary>
        public static void BeginBuild() { s_building++; }

        public static void EndBuild()
        {
            s_building--;
            if (s_building == 0)
            {
                foreach (GameObject go in SceneObjects())
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null)
                        {
                            UpdateState(mb);
                        }
                    }
                }
            }
        }

        internal static void RequestLoad(string name) { s_pendingLevel = name; }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            AsyncOperation op = new AsyncOperation(name, Time.time);
            s_loads.Add(op);
            return op;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
        public static void LoadLevelNow(string name)
        {
            Action build;
            if (!s_sceneBuilders.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null && !go.m_dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            LoadedLevelName = name;
            BeginBuild();
            try
            {
                build();
            }
            finally
            {
                s_building--;
            }
            if (BeforeSceneWakes != null)
            {
                BeforeSceneWakes(name);
            }
            s_building++;
            EndBuild();
            // Scripts get no OnLevelWasLoaded message here, which Unity sends them after a level
            // loads; only this event is raised.
            if (LevelLoaded != null)
            {
                LevelLoaded(name);
            }
        }

        // ------------------------------------------------------------------ the frame

        /// <summary>Runs one frame of dt seconds of game time.</summary>
        public static void Step(float dt)
        {
            FrameCount++;
            Time.Advance(dt);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_started && mb.m_awoken && mb.isActiveAndEnabled && !mb.m_destroyed)
                {
                    mb.m_started = true;
                    Message(mb, "Start");
                }
            }
            // No FixedUpdate is ever sent, unlike Unity, which calls it on its fixed time step.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
                {
                    Message(mb, "Update");
                }
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
                {
                    Message(mb, "LateUpdate");
                }
            }
            // OnGUI runs once a frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            GUILayout.BeginFrame();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
                {
                    Message(mb, "OnGUI");
                }
            }
            GUILayout.EndFrame();
            RunCoroutines(true);
            // Queued destruction runs after the end-of-frame coroutines, so those still see the
            // objects, whereas Unity destroys before rendering and so before WaitForEndOfFrame
            // resumes.
            RunDestroyQueue();
            RunLoads();
            Input.EndFrame();
        }

        /// <summary>Runs frames of dt seconds until the given game time has passed.</summary>
        public static void Run(float seconds, float dt)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += dt)
            {
                Step(dt);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> entry in s_destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time + 1e-4f)
                {
                    s_destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        static void RunLoads()
        {
            foreach (AsyncOperation op in s_loads.ToArray())
            {
                op.Advance();
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    s_loads.Remove(op);
                    LoadLevelNow(op.m_level);
                    op.Finish();
                }
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadLevelNow(level);
            }
        }

        // ------------------------------------------------------------------ destruction

        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed || obj.m_destroyQueued)
            {
                return;
            }
            obj.m_destroyQueued = true;
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyHierarchy(go);
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                    go.transform.m_parent = null;
                }
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
                return;
            }
            obj.m_destroyed = true;
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyHierarchy(child.m_gameObject);
            }
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_onEnableCalled)
                {
                    mb.m_onEnableCalled = false;
                    Message(mb, "OnDisable");
                }
                if (mb.m_awoken)
                {
                    Message(mb, "OnDestroy");
                }
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
            c.m_destroyed = true;
        }

        // ------------------------------------------------------------------ coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (co.m_done)
            {
                return;
            }
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.m_routine.Current;
            co.m_frame = FrameCount;
            co.m_wait = y;
            WaitForSeconds seconds = y as WaitForSeconds;
            if (seconds != null)
            {
                co.m_until = Time.time + seconds.m_seconds;
            }
            IEnumerator nested = y as IEnumerator;
            if (nested != null)
            {
                co.m_wait = StartCoroutine(co.m_owner, nested);
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_wait;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            WaitForSeconds seconds = w as WaitForSeconds;
            if (seconds != null)
            {
                return Time.time + 1e-4f >= co.m_until;
            }
            Coroutine other = w as Coroutine;
            if (other != null)
            {
                return other.m_done;
            }
            AsyncOperation op = w as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            return FrameCount > co.m_frame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || co.m_owner.m_destroyed)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                {
                    Advance(co);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_owner, owner))
                {
                    Finish(co);
                }
            }
        }

        // ------------------------------------------------------------------ invokes

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, next = Time.time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.owner.m_destroyed)
                {
                    s_invokes.Remove(e);
                    continue;
                }
                if (Time.time + 1e-4f < e.next || !s_invokes.Contains(e))
                {
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.next += e.rate;
                }
                else
                {
                    s_invokes.Remove(e);
                }
                if (e.owner.gameObject.activeInHierarchy)
                {
                    Invoke(e.owner, e.method, null);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal object m_wait;
        internal int m_frame;
        internal float m_until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly string m_level;
        readonly float m_startTime;
        float m_progress;
        bool m_isDone;

        /// <summary>Time a level takes to load, in game seconds.</summary>
        const float LoadTime = 0.5f;

        internal AsyncOperation(string level, float startTime)
        {
            m_level = level;
            m_startTime = startTime;
            allowSceneActivation = true;
        }

        public bool allowSceneActivation { get; set; }

        public float progress { get { return m_progress; } }

        public bool isDone { get { return m_isDone; } }

        /// <summary>
        /// Every load takes the same half second of game time here, whatever the scene, while a
        /// real load takes as long as the scene needs.
        /// </summary>
        internal void Advance() { m_progress = Mathf.Min(0.9f, (Time.time - m_startTime) / LoadTime * 0.9f); }

        internal void Finish()
        {
            m_progress = 1f;
            m_isDone = true;
        }
    }
}
