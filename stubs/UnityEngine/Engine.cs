// Stand-in for the Unity engine's player loop (UnityEngine): the part that the host (here the example)
// drives. It keeps the scene's objects, loads scenes through the builders that the host registers,
// sends the messages (Awake, Start, FixedUpdate, OnTriggerEnter2D, Update, LateUpdate) by reflection,
// runs coroutines, Invokes and tweens, and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        /// <summary>Every line printed for what a player would see or hear.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>Also write the printed lines to the console (the example host sets it).</summary>
        public static bool Echo;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int? sceneToLoad;
        internal static int activeScene = -1;

        public static void Print(string line)
        {
            Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>Clears every object, scene, saved preference, key, tween and the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            scenes.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Lines.Clear();
            sceneToLoad = null;
            activeScene = -1;
            QuitRequested = false;
            WWW.reachable = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics2D.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            DG.Tweening.DOTween.Clear();
        }

        /// <summary>Keeps a built object out of the scene, to be cloned by Instantiate.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            Unregister(go);
        }

        /// <summary>Loads the scene at once (the host's first scene).</summary>
        public static void LoadScene(int buildIndex)
        {
            sceneToLoad = null;
            if (!scenes.ContainsKey(buildIndex))
            {
                Print("error: scene " + buildIndex + " can't be loaded: it is not in the build");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            Physics2D.Reset();
            activeScene = buildIndex;
            Time.timeSinceLevelLoad = 0;
            loading = true;
            try { scenes[buildIndex](); }
            finally { loading = false; }
            Print("scene " + buildIndex + " loaded");
            foreach (GameObject go in objects.ToArray()) Awaken(go);
            RunStarts();
        }

        internal static void RequestScene(int buildIndex) { sceneToLoad = buildIndex; }

        /// <summary>Runs one frame of dt seconds of unscaled time.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Input.BeginFrame();
            Time.frameCount++;
            double target = Time.frameTime + dt * Time.timeScale;
            // There is no cap on how many fixed steps one frame may run here, so a long dt runs
            // every step it covers. Unity limits a frame's catch-up to Time.maximumDeltaTime,
            // which is a third of a second by default.
            while (Time.fixedTime + FixedStep <= target + 1e-6)
            {
                Time.fixedTime += FixedStep;
                Time.inFixedStep = true;
                RunStarts();
                Send("FixedUpdate");
                Physics2D.FindTriggers();
                Time.inFixedStep = false;
            }
            Time.deltaTime = dt * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameTime = target;
            RunStarts();
            Send("Update");
            RunCoroutines();
            RunInvokes();
            DG.Tweening.DOTween.Tick(Time.deltaTime, dt);
            Send("LateUpdate");
            Input.EndFrame();
            RunDestroys();
            if (sceneToLoad.HasValue) LoadScene(sceneToLoad.Value);
        }

        // ---- objects

        internal static void Register(GameObject go) { objects.Add(go); }

        static void Unregister(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Unregister(child.gameObject);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed) yield return go;
            }
        }

        internal static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        /// <summary>Awake for every behaviour below go that is active and not yet awake.</summary>
        internal static void Awaken(GameObject go)
        {
            if (loading || go.isPrefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    pendingStart.Add(b);
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in pendingStart.ToArray())
            {
                if (b.destroyed) pendingStart.Remove(b);
                else if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    pendingStart.Remove(b);
                    b.started = true;
                    // If Start is written as an IEnumerator, it is only invoked here, and the
                    // returned enumerator is dropped, so none of its body runs. Unity runs such a
                    // Start as a coroutine.
                    Call(b, "Start");
                }
            }
        }

        static void Send(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.started && b.enabled && !b.destroyed && go.activeInHierarchy) Call(b, message);
                }
            }
        }

        internal static void SendTrigger(GameObject go, Collider2D other)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnTriggerEnter2D", other);
            }
        }

        static MethodInfo Find(Type type, string name, Type[] parameters)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                    null, parameters, null);
            }
            return methods[(type, name)] = found;
        }

        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            Type[] parameters = args.Length == 0 ? Type.EmptyTypes : new[] { typeof(Collider2D) };
            MethodInfo m = Find(b.GetType(), name, parameters);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Print("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        // ---- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner) c.done = true;
            }
        }

        internal static void StopCoroutinesBelow(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) StopCoroutines(b);
            }
            foreach (Transform child in go.transform.children) StopCoroutinesBelow(child.gameObject);
        }

        static void Advance(Coroutine c)
        {
            c.wait = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.resumeFrame = Time.frameCount + 1;
            if (c.wait is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                if (c.done)
                {
                    coroutines.Remove(c);
                    continue;
                }
                // Anything yielded other than WaitForSeconds or WWW resumes on the next frame
                // here, including a nested IEnumerator or a Coroutine. Unity runs a yielded
                // IEnumerator as a nested coroutine and waits for a yielded Coroutine to finish.
                bool due = c.wait is WaitForSeconds ? Time.time >= c.resumeTime - 1e-6
                         : c.wait is WWW www ? www.isDone
                         : Time.frameCount >= c.resumeFrame;
                if (due) Advance(c);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add((target, method, Time.time + time));
        }

        static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (entry.target.destroyed) invokes.Remove(entry);
                else if (Time.time >= entry.time - 1e-6)
                {
                    invokes.Remove(entry);
                    // When the target has no method of that name, Call returns silently here,
                    // whereas Unity logs an error that the method couldn't be called.
                    Call(entry.target, entry.method);
                }
            }
        }

        // ---- destroy and instantiate

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) destroyQueue.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.obj.destroyed) destroyQueue.Remove(entry);
                else if (Time.time >= entry.time - 1e-6)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.obj);
                }
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            // A Component passed on its own is only flagged as destroyed and stays in its
            // GameObject's components list. Unity removes a destroyed component from its
            // GameObject.
            obj.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = GameObjectOf(original);
            GameObject clone = CloneTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Awaken(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.active = source.active;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        // Unity copies serialized fields: the public ones of scripts, all of the engine's own.
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // Private script fields marked [SerializeField] are skipped here too, though
                    // Unity copies them into the clone.
                    if (t.Assembly != engine && !f.IsPublic) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(target, MapValue(f.GetValue(source), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            // Values that are not engine objects, arrays or generic lists, such as instances of
            // plain classes, end up shared by reference between the original and the clone. Unity
            // gives the clone its own copy of a [Serializable] class field.
            return value;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object wait;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>There is no network here: every request ends at once with an error and never connects,
    /// unless the host has made every address reachable.</summary>
    public class WWW
    {
        /// <summary>Set by the host's "online": from then on every address is reached.</summary>
        public static bool reachable;

        public WWW(string url) { if (!reachable) error = "no network here: " + url + " was not reached"; }

        public string error { get; private set; }
        public bool isDone { get { return true; } }
    }

    public static class Time
    {
        internal static double frameTime, fixedTime;
        internal static bool inFixedStep;
        static float scaledDelta;

        public static float time { get { return (float)(inFixedStep ? fixedTime : frameTime); } }
        public static float deltaTime { get { return inFixedStep ? Engine.FixedStep : scaledDelta; } internal set { scaledDelta = value; } }
        public static float timeScale { get; set; } = 1;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            frameTime = fixedTime = 0;
            scaledDelta = 0;
            timeScale = 1;
            timeSinceLevelLoad = 0;
            frameCount = 0;
            inFixedStep = false;
        }
    }

    public enum KeyCode { None, Space, Escape, UpArrow, LeftArrow, RightArrow, C, E, P, X }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool pressed)> queued = new List<(KeyCode, bool)>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>The host presses (true) or releases (false) a key; the next frame sees it.</summary>
        public static void SetKey(KeyCode key, bool pressed) { queued.Add((key, pressed)); }

        internal static void BeginFrame()
        {
            foreach (var k in queued) (k.pressed ? down : up).Add(k.key);
            queued.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            queued.Clear();
            EndFrame();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the life of the process, whereas Unity's PlayerPrefs
        /// keeps them on disk between runs.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// The value is stored but has no effect here, since a frame lasts whatever dt the host
        /// passes to Engine.Frame. Unity paces its frames to this value.
        /// </summary>
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// The URL is only printed here, and no browser opens as it would in Unity.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("open " + url); }

        /// <summary>
        /// Quit only sets a flag and prints here, whereas Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Print("quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log " + message); }
        public static void LogError(object message) { Engine.Print("error " + message); }
        /// <summary>
        /// Both draw nothing here, while Unity draws the line in the Editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
