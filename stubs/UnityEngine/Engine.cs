// Stand-in for the Unity player's main loop (the host's part, not Unity API), with Application, AsyncOperation, Time and WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the player does around the scripts: scenes, frames, coroutines, invokes, input.
    /// </summary>
    public static class Engine
    {
        internal class Invoked { public MonoBehaviour owner; public string name; public float at; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public int frame; public float until; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invoked> invokes = new List<Invoked>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Action> answers = new List<Action>();
        static AsyncOperation loading;
        static string loadingName;
        static int frame;

        public static string scene { get; private set; }
        public static IEnumerable<GameObject> Objects { get { return objects; } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Destroys the scene's objects, but for those kept by DontDestroyOnLoad, and builds the named one.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(o => !Kept(o)).ToList())
                Kill(go);
            scene = name;
            Time.timeSinceLevelLoad = 0;
            scenes[name]();
        }

        static bool Kept(GameObject go) { return go.persistent || (go.transform.parent != null && Kept(go.transform.parent.gameObject)); }

        /// <summary>
        /// Takes a built object out of the scene, as a prefab that only Instantiate copies.
        /// </summary>
        public static GameObject Asset(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                Asset(child.gameObject);
            return go;
        }

        /// <summary>
        /// Destroys every object and forgets all that is pending, as a new start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                Kill(go);
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            answers.Clear();
            touches.Clear();
            keys.Clear();
            keysBefore.Clear();
            loading = null;
            Time.timeScale = 1f;
            Time.time = 0;
        }

        /// <summary>
        /// A touch that begins at this screen position in the next frame.
        /// </summary>
        public static void Tap(Vector2 position) { touches.Add(new Touch { fingerId = touches.Count, phase = TouchPhase.Began, position = position }); }

        /// <summary>
        /// A key held down for the next frame; held in the frame before too, it is not pressed anew.
        /// </summary>
        public static void HoldKey(KeyCode key) { keys.Add(key); }

        /// <summary>
        /// A service's answer, given at the start of the next frame.
        /// </summary>
        internal static void Later(Action answer) { answers.Add(answer); }

        /// <summary>
        /// Runs one frame of the given real seconds.
        /// </summary>
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            List<Action> due = answers;
            answers = new List<Action>();
            foreach (Action answer in due)
                answer();

            List<MonoBehaviour> live = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => Runs(b) && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live)
                if (Runs(behaviour) && behaviour.started)
                    Call(behaviour, "Update");

            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner)
                    routines.Remove(routine);
                else if (Ready(routine))
                    Step(routine);
            }

            foreach (Invoked invoked in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(invoked);
                if (invoked.owner)
                    Call(invoked.owner, invoked.name);
            }

            touches.Clear();
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            keys.Clear();
            foreach (Object obj in destroyQueue.ToList())
                Kill(obj);
            destroyQueue.Clear();

            if (loading != null && loading.allowSceneActivation)
            {
                LoadScene(loadingName);
                loading.isDone = true;
                loading = null;
            }
        }

        static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        internal static AsyncOperation StartLoading(string name)
        {
            loadingName = name;
            return loading = new AsyncOperation();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            bool more;
            try { more = routine.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            routine.frame = frame;
            WaitForSeconds wait = routine.wait as WaitForSeconds;
            if (wait != null)
                routine.until = Time.time + wait.seconds;
        }

        static bool Ready(Routine routine)
        {
            if (routine.wait is WaitForSeconds)
                return Time.time >= routine.until;
            AsyncOperation operation = routine.wait as AsyncOperation;
            if (operation != null)
                return operation.isDone;
            return frame > routine.frame;
        }

        /// <summary>
        /// Calls a method without parameters by name, public or not, as the engine does; an error is logged, not thrown.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string name)
        {
            string key = behaviour.GetType().FullName + "." + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type type = behaviour.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method == null)
                return;
            try { method.Invoke(behaviour, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
                return;
            obj.destroyed = true;
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList())
                Kill(child.gameObject);
            foreach (Component part in go.components)
                part.destroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static bool isShowingSplashScreen { get { return false; } }

        /// <summary>
        /// The scene is built at the end of the first frame in which allowSceneActivation is true.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.StartLoading(levelName); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
