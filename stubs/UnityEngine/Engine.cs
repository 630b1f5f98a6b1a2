// Stand-in for Unity's player loop and scene loading: the host builds a scene when its index is
// loaded, and each Step runs one frame of the scripts' messages, coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Builds the scene of the given index; set by the host.</summary>
        public static Action<int> buildScene;
        public static float step = 0.02f;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; public int frame; }
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static AsyncOperation loading;
        static int frame;
        static double clock, gameClock, fixedClock;

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (loading != null)
            {
                var op = loading;
                if (op.progress >= 0.9f) { Load(op.scene); op.isDone = true; }
                else op.progress = Math.Min(0.9f, op.progress + 0.3f);
            }
            frame++;
            Time.unscaledDeltaTime = step;
            clock += step;
            Time.deltaTime = step * Time.timeScale;
            gameClock += Time.deltaTime;
            // Objects made since the last frame get Awake and Start here, at the start of the next
            // Step, whereas Unity runs Awake as soon as an active object is instantiated.
            Wake();
            for (; fixedClock + Time.fixedDeltaTime <= gameClock + 1e-6; fixedClock += Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
            }
            Time.deltaTime = step * Time.timeScale;
            Send("Update");
            foreach (var r in routines.ToArray())
            {
                // A behaviour that is only disabled loses its coroutines here; Unity stops them
                // only when the object is deactivated or destroyed.
                if (!Alive(r.owner)) routines.Remove(r);
                else if (r.frame < frame && clock >= r.resumeAt - 1e-6) Advance(r);
            }
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.gone) invokes.Remove(i);
                else if (gameClock >= i.at - 1e-6) { invokes.Remove(i); Call(i.owner, i.method, null); }
            }
            Send("LateUpdate");
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / step); n > 0; n--) Step();
        }

        /// <summary>Quits the application: every behaviour gets OnApplicationQuit, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            foreach (var b in Behaviours()) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>Takes an object out of the scene, as a prefab to instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        internal static void Load(int index)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            loading = null;
            buildScene(index);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            foreach (var c in original.components)
                if (!(c is Transform)) copy.components.Add(c.CloneFor(copy));
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            return copy;
        }

        static bool Alive(MonoBehaviour b) => !b.gone && b.enabled && b.gameObject.activeInHierarchy;

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>();

        /// <summary>Awakes every active behaviour before any Start, and starts each before its first Update.</summary>
        static void Wake()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in Behaviours().Where(b => !b.awoken).ToArray())
                    if (Alive(b)) { b.awoken = true; again = true; Call(b, "Awake", null); }
                if (again) continue;
                foreach (var b in Behaviours().Where(b => b.awoken && !b.started).ToArray())
                    if (Alive(b)) { b.started = true; again = true; Call(b, "Start", null); }
            }
        }

        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && Alive(b)) Call(b, message, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            r.frame = frame;
            // Only WaitForSecondsRealtime delays a coroutine here. Any other yielded value resumes
            // it on the next frame, including an AsyncOperation, which Unity waits on until it is
            // done.
            r.resumeAt = r.body.Current is WaitForSecondsRealtime w ? clock + w.time : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, gameClock + time));

        /// <summary>Calls a method by name, public or not, with or without its one argument.</summary>
        internal static void Call(object target, string name, object arg)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float time;
        public WaitForSecondsRealtime(float time) { this.time = time; }
    }

    public class AsyncOperation
    {
        internal readonly int scene;
        internal AsyncOperation(int scene) { this.scene = scene; }
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>The touch screen, keys and accelerometer, as the host sets them.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 acceleration;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, UpArrow, DownArrow }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Reports to Google Play Games: each report is logged, kept in reports and answered with success.</summary>
    public static class Social
    {
        public static readonly List<string> reports = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Report(achievementID + " " + progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Report(board + " " + score, callback);

        static void Report(string report, Action<bool> callback)
        {
            Debug.Log("Google Play Games: " + report);
            reports.Add(report);
            callback(true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The old scene is replaced at once, during this call; Unity's LoadScene replaces it in
        /// the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);

        /// <summary>Loads over the next frames: progress rises to 0.9, then the scene replaces the old one.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.loading = new AsyncOperation(sceneBuildIndex);
    }
}
