// Stand-in for the Unity engine (not the engine): the frame loop that the host drives, scenes,
// time, saved prefs, input and application calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host registers scenes and steps frames here.</summary>
    public static class EngineLoop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static AsyncOperation pending;
        static bool building;

        /// <summary>Registers the code that creates a scene's objects, as a scene file would.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Clears every object, scene, saved pref, input and clock.</summary>
        public static void Reset()
        {
            Unload();
            scenes.Clear();
            pending = null;
            PlayerPrefs.DeleteAll();
            Input.down.Clear();
            Input.held.Clear();
            Time.timeScale = 1;
            Time.time = Time.timeSinceLevelLoad = 0;
            Time.frameCount = 0;
            AudioListener.volume = 1;
            Application.quitRequested = false;
            Application.openedURL = null;
        }

        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds; t += frame) Step(frame);
        }

        public static void Step(float seconds = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            foreach (var b in behaviours.ToList())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
            Triggers();
            foreach (var b in behaviours.ToList())
                if (b.live && b.started) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && c.frame < Time.frameCount && c.resumeAt <= Time.time) Advance(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
            Input.down.Clear();
            if (pending != null && pending.allowSceneActivation)
            {
                var op = pending;
                pending = null;
                Load(op.scene);
                op.isDone = true;
                op.progress = 1;
            }
        }

        internal static AsyncOperation Request(string scene)
        {
            if (!scenes.ContainsKey(scene)) throw new ArgumentException("Scene '" + scene + "' was never registered");
            // An unregistered name throws here, unlike Unity, which logs an error and loads
            // nothing; a registered one reports progress 0.9 at once and loads at the end of the
            // next Step.
            return pending = new AsyncOperation { scene = scene, progress = 0.9f };
        }

        static void Load(string scene)
        {
            Unload();
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            foreach (var g in objects.Where(g => g.transform.parent is null).ToList())
                if (g.activeInHierarchy) Propagate(g, true);
        }

        /// <summary>
        /// Unloading sends OnDisable only; no object here ever gets OnDestroy, neither on unload
        /// nor on Destroy, unlike Unity, which sends it in both cases.
        /// </summary>
        static void Unload()
        {
            var all = objects.ToList();
            foreach (var g in all.Where(g => g.transform.parent is null)) MarkDestroyed(g);
            foreach (var b in all.SelectMany(g => g.components).OfType<MonoBehaviour>()) Refresh(b);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            contacts.Clear();
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var c in g.transform.children) MarkDestroyed(c.gameObject);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                bool wasActive = g.activeInHierarchy;
                MarkDestroyed(g);
                if (wasActive) Propagate(g, false);
                g.transform.parent?.children.Remove(g.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) Refresh(b);
            }
            else if (obj is not null) obj.destroyed = true;
        }

        // Called when a hierarchy becomes active (on) or inactive (off).
        internal static void Propagate(GameObject g, bool on)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on) Wake(b);
                else
                {
                    Refresh(b);
                    foreach (var c in coroutines.Where(c => c.owner == b)) c.done = true;
                }
            }
            foreach (var t in g.transform.children.ToList())
                if (t.gameObject.active) Propagate(t.gameObject, on);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (building || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            Refresh(b);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            bool on = b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            if (on == b.live) return;
            b.live = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        // Calls a behaviour's message by name, public or private, with or without its argument.
        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                messages[key] = m;
            }
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            string type = routine.GetType().Name;
            var c = new Coroutine { owner = owner, routine = routine, method = type.StartsWith("<") ? type.Substring(1, type.IndexOf('>') - 1) : type };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (!c.owner || !c.routine.MoveNext()) { c.done = true; return; }
            c.frame = Time.frameCount;
            // Only WaitForSeconds delays a coroutine here; any other yielded value, an
            // AsyncOperation included, resumes it on the next frame, whereas Unity waits for the
            // operation to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // Two overlapping colliders, one of them a trigger, get OnTriggerEnter once per contact.
        static void Triggers()
        {
            // No Rigidbody is needed for a pair to trigger, and OnTriggerStay and OnTriggerExit
            // are never sent, unlike Unity, which needs a Rigidbody on one side and sends both.
            var all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
            {
                foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", b);
                foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", a);
            }
            contacts = now;
        }
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, timeSinceLevelLoad;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>
    /// Prefs live in memory only and vanish with the process, unlike Unity, which saves them to
    /// disk.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum KeyCode { None, Space, UpArrow, DownArrow, H }

    /// <summary>Input that the host sets: Press marks a key or button down for the next frame.</summary>
    public static class Input
    {
        internal static HashSet<string> down = new HashSet<string>(), held = new HashSet<string>();
        public static Vector3 mousePosition;

        static string Name(KeyCode key) => key == KeyCode.UpArrow ? "up" : key == KeyCode.DownArrow ? "down" : key.ToString().ToLowerInvariant();
        /// <summary>
        /// An unknown key name just reads false, unlike Unity, which throws an ArgumentException,
        /// as GetButtonDown does there for an axis that is not set up.
        /// </summary>
        public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
        public static bool GetButtonDown(string name) => down.Contains(name.ToLowerInvariant());
        public static bool GetMouseButton(int button) => held.Contains("mouse " + button);

        public static void Press(string name) => down.Add(name.ToLowerInvariant());
        public static void Press(KeyCode key) => down.Add(Name(key));
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed) held.Add("mouse " + button); else held.Remove("mouse " + button);
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class Application
    {
        /// <summary>Stand-in only: recorded so a run can show them.</summary>
        public static bool quitRequested;
        public static string openedURL;
        /// <summary>
        /// Quit and OpenURL only record and log the call, while Unity closes the player or opens
        /// the URL.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { openedURL = url; Debug.Log("Application.OpenURL " + url); }
    }

    public static class Debug
    {
        public static bool enabled = true;
        public static void Log(object message, Object context = null) { if (enabled) Console.WriteLine(message); }
        public static void LogError(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// DrawLine does nothing, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineLoop.Request(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineLoop.Request(sceneName);
    }
}
