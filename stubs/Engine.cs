// Stand-in for the Unity engine, not the engine itself: the host's part. It keeps the scene, calls
// the scripts' messages each frame, tests trigger overlaps, copies prefabs and switches scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>The host's builder for each scene index.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int scene { get; private set; } = -1;
        /// <summary>Counts scene loads, so that a host sees a scene loaded again.</summary>
        public static int loads { get; private set; }
        public static bool quit;

        internal static int? pendingScene;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        private static readonly HashSet<Component> awake = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        private const BindingFlags AnyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Every object of the scene, shown or hidden; no prefabs.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.InScene).ToList();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        private static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        /// <summary>Removes the scene's objects and lets the builder for index make the new ones.</summary>
        public static void LoadScene(int index)
        {
            objects.ForEach(g => g.destroyed = true);
            objects = new List<GameObject>();
            awake.Clear();
            started.Clear();
            contacts.Clear();
            destroyed.Clear();
            pendingScene = null;
            scene = index;
            loads++;
            scenes[index]();
        }

        /// <summary>One frame: Awake and Start where due, bodies and triggers unless time stands
        /// still, Update, then what Destroy and LoadScene asked for.</summary>
        public static void Frame(IEnumerable<string> keys, IDictionary<string, float> axes)
        {
            Input.Feed(keys, axes);
            // Each frame is a fixed 1/50 s scaled by Time.timeScale, whereas Unity measures the
            // real time a frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            Awaken(objects);
            Scripts().ForEach(Start);
            if (Time.deltaTime > 0)
            {
                Physics(Time.deltaTime);
            }
            // Only Update runs here; unlike Unity, no FixedUpdate, LateUpdate, OnEnable or
            // OnCollision messages are sent.
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.enabled && script.gameObject.InScene && script.gameObject.activeInHierarchy)
                {
                    Start(script);
                    Send(script, "Update", AnyMethod);
                }
            }

            foreach (GameObject gameObject in destroyed.SelectMany(g => g.Family()).ToList())
            {
                gameObject.destroyed = true;
            }
            destroyed.Clear();
            objects.RemoveAll(g => g.destroyed);
            if (pendingScene is int next)
            {
                LoadScene(next);
            }
        }

        /// <summary>Calls the public method of the scene's scripts as a UI button would.</summary>
        public static bool Click(string method) =>
            Scripts().Any(script => Send(script, method, BindingFlags.Instance | BindingFlags.Public));

        internal static void Awaken(IEnumerable<GameObject> family)
        {
            foreach (MonoBehaviour script in family.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (awake.Add(script))
                {
                    Send(script, "Awake", AnyMethod);
                }
            }
        }

        private static void Start(MonoBehaviour script)
        {
            if (script.enabled && started.Add(script))
            {
                Send(script, "Start", AnyMethod);
            }
        }

        /// <summary>An exception in a message is written to standard error, and the frame goes on.</summary>
        private static bool Send(MonoBehaviour script, string message, BindingFlags flags, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(message, flags, args.Select(a => a.GetType()).ToArray());
            try
            {
                method?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return method != null;
        }

        /// <summary>Enter, Stay and Exit go to the scripts on both objects of each overlapping pair
        /// of which one is a trigger. An object and its children do not touch.</summary>
        private static void Physics(float deltaTime)
        {
            List<Component> components = Live().SelectMany(g => g.components).ToList();
            components.OfType<Rigidbody2D>().ToList().ForEach(body => body.Step(deltaTime));

            List<Collider2D> colliders = components.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unlike Unity, a trigger pair is reported here even with no Rigidbody2D on
                    // either object, and two solid colliders produce no messages at all.
                    if ((a.isTrigger || b.isTrigger) && Root(a.transform) != Root(b.transform) && a.Overlaps(b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                Trigger(a, b, contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(pair => !touching.Contains(pair)))
            {
                Trigger(a, b, "OnTriggerExit2D");
            }
            contacts = touching;
        }

        private static Transform Root(Transform transform) => transform.parent is null ? transform : Root(transform.parent);

        private static void Trigger(Collider2D a, Collider2D b, string message)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                if (self.gameObject.InScene && self.gameObject.activeInHierarchy)
                {
                    self.gameObject.components.OfType<MonoBehaviour>().ToList()
                        .ForEach(script => Send(script, message, AnyMethod, other));
                }
            }
        }

        /// <summary>Copies an object with its children and components. Field values are copied, and
        /// those that point at parts of the original point at the copy's parts.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, copies);
            foreach ((object from, object to) in copies.Where(pair => pair.Key is Component && pair.Key is not Transform))
            {
                for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(AnyMethod | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
                    }
                }
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> copies)
        {
            var to = new GameObject(from.name) { tag = from.tag };
            to.SetActive(from.activeSelf);
            to.transform.parent = parent;
            to.transform.position = from.transform.position;
            to.transform.eulerAngles = from.transform.eulerAngles;
            to.transform.localScale = from.transform.localScale;
            copies[from] = to;
            copies[from.transform] = to.transform;
            foreach (Component component in from.components.Where(c => c is not Transform))
            {
                var made = (Component)Activator.CreateInstance(component.GetType());
                made.gameObject = to;
                to.components.Add(made);
                copies[component] = made;
            }
            foreach (Transform child in from.transform.children.ToList())
            {
                CopyTree(child.gameObject, to.transform, copies);
            }
            return to;
        }

        private static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value is null || value is string)
            {
                return value;
            }
            if (copies.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                var copied = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return copied;
            }
            if (value is IList list)
            {
                var copied = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copied.Add(CopyValue(item, copies));
                }
                return copied;
            }
            if (value is IDictionary dictionary)
            {
                var copied = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary)
                {
                    copied[entry.Key] = CopyValue(entry.Value, copies);
                }
                return copied;
            }
            return value;
        }
    }
}
