// Stand-in for the Unity engine's object model and player loop: objects, components, the
// lifecycle messages, coroutines, Invoke, the clock and the typed commands that stand in for
// touch and keys. No rendering, physics or editor.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            return c;
                        }
                    }
                }
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        // A destroyed object equals null, as in Unity, so the singletons find the new scene's.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            // Gives the name alone; Unity's ToString adds the type in parentheses.
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a new GameObject in Unity has a plain
            // Transform, so casts to RectTransform always succeed in this code.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            // While a scene is being built, Awake and OnEnable wait until Player.Load finishes,
            // whereas Unity's AddComponent calls them at once on an active object.
            if (!Player.loading && activeInHierarchy && c is MonoBehaviour mb)
            {
                Player.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            List<GameObject> before = Subtree().Where(g => g.activeInHierarchy).ToList();
            active = value;
            foreach (GameObject g in Subtree())
            {
                bool was = before.Contains(g);
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
                {
                    if (was && !g.activeInHierarchy)
                    {
                        Player.Sleep(mb);
                    }
                    else if (!was && g.activeInHierarchy && !Player.loading)
                    {
                        Player.Wake(mb);
                    }
                }
            }
        }

        internal GameObject Root
        {
            get { return transform.parent == null ? this : transform.parent.gameObject.Root; }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject g in child.gameObject.Subtree())
                {
                    yield return g;
                }
            }
        }

        public static GameObject Find(string name)
        {
            // Matches the exact name only; Unity also reads a name containing '/' as a path
            // through the hierarchy.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                {
                    received = true;
                    Player.Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
                }
            }
            if (!received)
            {
                // Printed through Debug.Log, where Unity, with its default RequireReceiver option,
                // logs this as an error.
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
        }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>What the screen command prints of this component, or null.</summary>
        internal virtual string Describe()
        {
            return null;
        }

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Player.Wake(mb);
                    }
                    else
                    {
                        // Disabling a component stops its coroutines here, since Sleep calls
                        // StopAllCoroutines; in Unity only deactivating the GameObject does that,
                        // and coroutines on a disabled component keep running.
                        Player.Sleep(mb);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            // Starts even when the object is inactive, where Unity refuses with an error.
            Player.routines.Add(c);
            Player.Advance(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            Player.routines.RemoveAll(c => c.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            Player.Schedule(time, this, () => Player.Call(this, methodName));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal double wakeAt;
        internal long frame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public virtual bool isDone
        {
            // Every operation counts as done at once; Unity's reports false until the work
            // completes.
            get { return true; }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float realtimeSinceStartup
        {
            // Reads the player's clock, so under Step it follows simulated frames rather than wall
            // time as in Unity.
            get { return (float)Player.now; }
        }
    }

    /// <summary>
    /// The player loop: frames on the clock, scene loading, and the typed commands.
    /// </summary>
    public static class Player
    {
        public const float FrameTime = 0.02f;
        internal static double now;
        internal static long frameCount;
        internal static bool loading;
        internal static bool inFrame;
        internal static bool quit;
        internal static string pendingScene;
        internal static List<Coroutine> routines = new List<Coroutine>();
        static List<Tuple<double, MonoBehaviour, Action>> timers = new List<Tuple<double, MonoBehaviour, Action>>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static bool HasQuit
        {
            get { return quit; }
        }

        /// <summary>Runs the frames of the given game time, for tests.</summary>
        public static void Step(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quit; i++)
            {
                Frame(FrameTime);
            }
        }

        /// <summary>Runs in real time, taking typed commands from the input, until Application.Quit or the end of input once the last wait is over.</summary>
        public static void Run(TextReader input)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0, holdUntil = 0;
            string next;
            while (!quit && !(lines.IsCompleted && now >= holdUntil))
            {
                while (now >= holdUntil && lines.TryTake(out next))
                {
                    string[] words = next.Trim().Split(' ');
                    if (words[0] == "wait" && words.Length == 2)
                    {
                        holdUntil = now + double.Parse(words[1], CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        Command(next);
                    }
                }
                Thread.Sleep(15);
                double t = clock.Elapsed.TotalSeconds;
                Frame((float)(t - last));
                last = t;
            }
        }

        internal static void Frame(float dt)
        {
            now += dt;
            frameCount++;
            // The raw elapsed time, with no cap like Unity's Time.maximumDeltaTime.
            Time.deltaTime = dt;
            inFrame = true;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    // Only Start and Update run each frame; LateUpdate, FixedUpdate and OnGUI are
                    // never called here.
                    Call(mb, "Update");
                }
            }
            foreach (Tuple<double, MonoBehaviour, Action> timer in timers.Where(t => t.Item1 <= now + 1e-6).ToList())
            {
                timers.Remove(timer);
                if (timer.Item2 == null || !timer.Item2.destroyed)
                {
                    Guard(timer.Item3);
                }
            }
            foreach (Coroutine c in routines.ToArray())
            {
                bool ready = c.waitingFor is AsyncOperation op ? op.isDone : now >= c.wakeAt - 1e-6 && frameCount > c.frame;
                if (ready && routines.Contains(c))
                {
                    Advance(c);
                }
            }
            Input.down = null;
            inFrame = false;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Advance(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                routines.Remove(c);
                return;
            }
            object current = c.routine.Current;
            c.waitingFor = current;
            c.frame = frameCount;
            c.wakeAt = current is WaitForSeconds wait ? now + wait.seconds : now;
        }

        internal static void Schedule(float delay, MonoBehaviour owner, Action action)
        {
            timers.Add(Tuple.Create(now + delay, owner, action));
        }

        internal static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
            {
                Guard(() => m.Invoke(mb, null));
            }
        }

        /// <summary>Runs game code; an exception is logged and the loop goes on, as in Unity.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("Exception: " + inner);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.live && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        public static void RegisterScene(string name, Action builder)
        {
            builders[name] = builder;
        }

        internal static void Load(string scene)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.Root.kept)
                {
                    Destroy(go);
                }
            }
            loading = true;
            try
            {
                builders[scene]();
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        static void Destroy(GameObject go)
        {
            // Objects are flagged and dropped without OnDisable or OnDestroy, which Unity calls
            // when a scene unloads them.
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            routines.RemoveAll(c => c.owner.gameObject == go);
            GameObject.all.Remove(go);
        }

        /// <summary>Destroys every object, kept ones too, and drops all timers and tweens: a fresh start for the next run in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                Destroy(go);
            }
            routines.Clear();
            timers.Clear();
            LeanTween.tweens.Clear();
            pendingScene = null;
            quit = false;
        }

        /// <summary>One typed command: click, toggle, slide, key, send or screen.</summary>
        public static void Command(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                return;
            }
            GameObject target = w.Length > 1 ? GameObject.all.FirstOrDefault(g => g.name == w[1]) : null;
            switch (w[0])
            {
                case "click":
                case "toggle":
                case "slide":
                    Selectable s = target == null ? null : target.GetComponent<Selectable>();
                    if (s == null)
                    {
                        Console.WriteLine("> no " + w[0] + " target named " + (w.Length > 1 ? w[1] : ""));
                    }
                    else if (!target.activeInHierarchy)
                    {
                        Console.WriteLine("> " + w[1] + " is hidden");
                    }
                    else if (!s.interactable)
                    {
                        Console.WriteLine("> " + w[1] + " is disabled");
                    }
                    else
                    {
                        Guard(() => s.Press(w.Length > 2 ? w[2] : null));
                    }
                    break;
                case "key":
                    KeyCode key;
                    if (w.Length > 1 && Enum.TryParse(w[1], true, out key))
                    {
                        Input.down = key;
                    }
                    break;
                case "send":
                    GameObject receiver = w.Length > 2 ? GameObject.Find(w[1]) : null;
                    if (receiver == null)
                    {
                        Console.WriteLine("> no active object for " + line.Trim());
                    }
                    else
                    {
                        receiver.SendMessage(w[2], w.Length > 3 ? w[3] : "");
                    }
                    break;
                case "screen":
                    foreach (GameObject go in GameObject.all.Where(g => g.activeInHierarchy))
                    {
                        string shown = string.Join(", ", go.components.OfType<Behaviour>().Select(c => c.Describe()).Where(d => d != null));
                        if (shown != string.Empty)
                        {
                            Console.WriteLine("  " + go.name + ": " + shown);
                        }
                    }
                    break;
                default:
                    Console.WriteLine("> commands: click NAME, toggle NAME, slide NAME VALUE, key escape, send OBJECT METHOD [TEXT], wait SECONDS, screen");
                    break;
            }
        }
    }
}
