// Stand-in for the Unity engine: the headless frame loop that the player and the tests drive.
// One frame: new scripts Start, Update, due Invokes, coroutines, tweens, end-of-frame waits, OnGUI,
// deferred destroys. Time advances by a fixed step, so timings are repeatable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<WWW> requests = new List<WWW>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static GameObject templateRoot;
        static string pendingScene;
        static long invokeSeq;

        /// <summary>Exceptions thrown by scripts and caught by the loop, as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Names of the audio clips played, in order.</summary>
        public static readonly List<string> PlayedClips = new List<string>();

        /// <summary>Per-frame hook for libraries that advance with frames (tweens).</summary>
        public static event Action<float> Tick;

        /// <summary>Raised by Reset, so libraries can drop their state too.</summary>
        public static event Action Resetting;

        public static bool QuitRequested { get; internal set; }

        public static string DataPath { get; private set; } = Path.Combine(Path.GetTempPath(), "unity-standin");

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Clears every object, timer and setting, and points the data folder at dataPath.</summary>
        public static void Reset(string dataPath)
        {
            Resetting?.Invoke();
            foreach (var go in roots.ToArray()) go.DestroyNow();
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            requests.Clear();
            sceneBuilders.Clear();
            Exceptions.Clear();
            PlayedClips.Clear();
            Resources.prefabs.Clear();
            templateRoot = null;
            pendingScene = null;
            Time.time = 0;
            Time.frameCount = 0;
            Input.Clear();
            QuitRequested = false;
            DataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
        }

        /// <summary>
        /// An inactive holder for prefab templates: objects under it never run, and Instantiate copies
        /// them into the scene.
        /// </summary>
        public static Transform Templates
        {
            get
            {
                if (templateRoot == null)
                {
                    templateRoot = new GameObject("Templates", false);
                    templateRoot.isTemplate = true;
                }
                return templateRoot.transform;
            }
        }

        /// <summary>Registers the code that builds a scene for SceneManager.LoadScene.</summary>
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

        // Like Unity, the switch happens at the end of the current frame.
        internal static void LoadScene(string name) { pendingScene = name; }

        static void SwitchScene(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (var go in roots.ToArray())
                if (!go.dontDestroyOnLoad) go.DestroyNow();
            build();
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            WaitForRequests();
            // Each frame advances by exactly FrameTime, so deltaTime is always 1/30 s; Unity
            // measures it from the real time that has passed.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.frameCount++;

            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.destroyed || !mb.live || mb.started) continue;
                    mb.started = true;
                    any = true;
                    SendMessage(mb, "Start");
                }
            }

            // Only Start, Update and OnGUI are sent by the loop; this stub never calls FixedUpdate
            // or LateUpdate, which Unity also sends.
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.live && mb.started) SendMessage(mb, "Update");

            RunInvokes();
            RunCoroutines(false);
            Tick?.Invoke(FrameTime);
            RunCoroutines(true);

            GUI.labels.Clear();
            // OnGUI runs once per frame here; Unity calls it several times a frame, once per GUI
            // event such as layout and repaint.
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.live) SendMessage(mb, "OnGUI");

            foreach (var o in destroyQueue.ToArray())
            {
                if (o.destroyAt > Time.time) continue;
                destroyQueue.Remove(o);
                o.DestroyNow();
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                SwitchScene(scene);
            }
        }

        /// <summary>Runs frames until the given simulated time has passed.</summary>
        public static void Advance(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            do Frame(); while (Time.time < end && !QuitRequested);
        }

        /// <summary>Sends OnApplicationPause(paused) to every live script, as the device does.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.live) continue;
                var m = Messages.Find(mb.GetType(), "OnApplicationPause", new[] { typeof(bool) });
                if (m != null) Call(mb, m, new object[] { paused });
            }
        }

        /// <summary>Every live scene object (not templates), for finding and printing.</summary>
        public static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (var root in roots.ToArray())
                foreach (var go in Walk(root)) yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Walk(child.gameObject)) yield return g;
        }

        // Real network, simulated clock: while a request is out, frames keep pace with real time.
        static void WaitForRequests()
        {
            requests.RemoveAll(r => r.isDone);
            if (requests.Count > 0)
                Task.WaitAny(requests.Select(r => r.task).ToArray(), (int)(FrameTime * 1000));
        }

        internal static void SendMessage(Behaviour b, string message)
        {
            if (!(b is MonoBehaviour mb)) return;
            var m = Messages.Find(mb.GetType(), message, Type.EmptyTypes);
            if (m == null) return;
            object result = Call(mb, m, null);
            if (message == "Start" && result is System.Collections.IEnumerator routine && mb.gameObject.activeInHierarchy)
                mb.StartCoroutine(routine);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
            public long seq;
        }

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay, float rate)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + delay, rate = rate, seq = invokeSeq++ });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            var due = invokes.Where(i => i.due <= Time.time + 0.0001f).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
            foreach (var inv in due)
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate >= 0) inv.due += Math.Max(inv.rate, FrameTime);
                else invokes.Remove(inv);
                var m = Messages.Find(inv.target.GetType(), inv.method, Type.EmptyTypes);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                    continue;
                }
                Call(inv.target, m, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.done = true;
                if (co.Ready(endOfFrame)) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb) co.done = true;
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            if (destroyQueue.Contains(obj))
            {
                obj.destroyAt = Math.Min(obj.destroyAt, at);
                return;
            }
            obj.destroyAt = at;
            destroyQueue.Add(obj);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
