// A plain stand-in for the Unity engine: objects, components and the frame loop that the host drives,
// only as far as the game's scripts need them. No game rule lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity also makes a destroyed object test false. Here the test is only a null check, so
        /// an object passed to Destroy still tests true until the reference is dropped.
        /// </summary>
        public static implicit operator bool(Object obj) => obj is not null;

        /// <summary>Clones the whole hierarchy; references into the original point at the clone's own parts.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject clone = Copy(original, null, map);
            foreach (Component part in map.Values.OfType<Component>())
                for (Type type = part.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(part) is Object value && map.TryGetValue(value, out object own))
                            field.SetValue(part, own);
            clone.transform.position = position;
            List<GameObject> tree = Engine.Tree(clone).ToList();
            Engine.objects.AddRange(tree);
            Engine.Awake(tree);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.components)
            {
                var own = (Component)component.MemberwiseClone();
                own.gameObject = clone;
                clone.components.Add(own);
                map[component] = own;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, clone.transform, map);
            return clone;
        }

        /// <summary>The object and its children leave the scene at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public bool enabled = true;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // In Unity, setting parent keeps the world position and takes the child off its
                // old parent. This stub keeps localPosition instead, and the old parent's children
                // list still holds the child.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Calls the script's own message method by name, as the engine does; an exception is logged.</summary>
        internal void Send(string message, params object[] args)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>The engine's side of the loop, driven by the host: scenes, frames, triggers and destruction.</summary>
    public static class Engine
    {
        /// <summary>Scene i is built by scenes[i], which adds its objects with Add.</summary>
        public static Action[] scenes;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int? levelToLoad;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Add(GameObject obj) => objects.Add(obj);

        public static void LoadLevel(int index)
        {
            objects.Clear();
            doomed.Clear();
            touching.Clear();
            scenes[index]();
            Console.WriteLine("scene " + index + " loaded");
            Awake(objects.ToList());
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour script in Scripts(objects).Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            // Unity skips Update on disabled behaviours, but this loop sends it to every script
            // whatever its enabled flag.
            foreach (MonoBehaviour script in Scripts(objects))
                script.Send("Update");

            List<Collider> colliders = objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
                foreach (Collider b in colliders)
                    if (a.gameObject != b.gameObject && Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
                        foreach (MonoBehaviour script in Scripts(new[] { a.gameObject }))
                            script.Send("OnTriggerEnter", b);
            touching = now;

            // Objects leave the list here without an OnDestroy message, which Unity would send.
            foreach (GameObject part in doomed.SelectMany(Tree).ToList())
                objects.Remove(part);
            doomed.Clear();
            Input.EndFrame();
            if (levelToLoad is int level)
            {
                levelToLoad = null;
                LoadLevel(level);
            }
        }

        internal static void Awake(List<GameObject> list)
        {
            foreach (MonoBehaviour script in Scripts(list))
                script.Send("Awake");
        }

        internal static IEnumerable<GameObject> Tree(GameObject obj) =>
            obj.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(obj);

        static List<MonoBehaviour> Scripts(IEnumerable<GameObject> list) =>
            list.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // A box of the collider's size around each position.
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, s = a.size + b.size;
            return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
        }
    }
}
