// Stand-in for the Unity engine, not the engine itself: objects, components and transforms, with
// only the members that the scripts in src/ call, plus the host side that the example needs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        internal virtual bool Dead => destroyed;

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Copies the object with its children and components; the copy joins the scene at once.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy.Family());
            return copy;
        }

        /// <summary>Takes effect at the end of the frame; null does nothing.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject && !gameObject.Dead)
            {
                Engine.destroyed.Add(gameObject);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal override bool Dead => gameObject.Dead;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        /// <summary>Host side: a prefab is kept out of the scene, for Instantiate to copy.</summary>
        public bool isPrefab;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene => !Dead && (transform.parent is null ? !isPrefab : transform.parent.gameObject.InScene);

        /// <summary>Host side. Null public strings, alone or in arrays, read as "", as a scene leaves
        /// them. On an active object of the scene the component wakes at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            foreach (var field in typeof(T).GetFields())
            {
                if (field.FieldType == typeof(string) && field.GetValue(component) == null)
                {
                    field.SetValue(component, "");
                }
                else if (field.GetValue(component) is string[] strings)
                {
                    for (int i = 0; i < strings.Length; i++)
                    {
                        strings[i] ??= "";
                    }
                }
            }
            components.Add(component);
            if (component is MonoBehaviour)
            {
                Engine.Awaken(new[] { this });
            }
            return component;
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() =>
            Family().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        /// <summary>This object and all below it, parents first.</summary>
        internal IEnumerable<GameObject> Family() =>
            transform.children.SelectMany(c => c.gameObject.Family()).Prepend(this);
    }

    /// <summary>World positions; children move with their parent. Rotation only turns eulerAngles.</summary>
    public class Transform : Component
    {
        private Vector3 worldPosition;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 moved = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                {
                    child.position += moved;
                }
            }
        }

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = eulerAngles };
            set => eulerAngles = value.eulerAngles;
        }

        /// <summary>Host side.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3(Turn(eulerAngles.x + x), Turn(eulerAngles.y + y), Turn(eulerAngles.z + z));
        }

        private static float Turn(float degrees) => (degrees % 360 + 360) % 360;
    }
}
