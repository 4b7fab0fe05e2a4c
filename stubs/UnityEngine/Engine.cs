// Stand-in for the Unity engine's scene: only what the game's scripts use, under Unity's names. The engine itself
// is not part of this project; Host is the stand-in's own frame loop, which the host program (example/) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// Fields that point into the original's hierarchy point at the copy's counterparts.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original as GameObject ?? ((Component)(object)original).gameObject, null, map);
            foreach (var (from, to) in map.Where(p => p.Key is Component && p.Key is not Transform))
                for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(from);
                        if (v is not Material)
                            f.SetValue(to, v != null && map.TryGetValue(v, out var counterpart) ? counterpart : v);
                    }
            // Unity keeps the original's active state on the clone; this stub always activates it,
            // so an inactive prefab gives a live clone.
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name + (parent == null ? "(Clone)" : "")) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Unlike Unity, which destroys at the end of the frame and also takes components, this
        /// stub removes the object and its descendants at once and takes only GameObjects.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var g = (GameObject)obj;
            g.transform.SetParent(null);
            foreach (var o in g.Tree(false).ToList())
                Host.objects.Remove(o);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new();
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && Host.objects.Contains(this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is called here.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// Unity calls Awake at once on an active object; this stub calls nothing until a frame's
        /// Start.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// Itself and its active descendants.
        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(o => o.components).OfType<T>().ToArray();
        internal IEnumerable<GameObject> Tree(bool activeOnly) =>
            transform.children.Select(c => c.gameObject).Where(o => o.activeSelf || !activeOnly).SelectMany(o => o.Tree(activeOnly)).Prepend(this);
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                Host.Call(b, methodName, new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        /// Keeps the world position and rotation, as Unity does.
        public void SetParent(Transform newParent)
        {
            var (p, r) = (position, rotation);
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            (position, rotation) = (p, r);
        }
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public static class Host
    {
        public static readonly List<GameObject> objects = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new();

        /// <summary>
        /// Unity runs FixedUpdate on its own fixed step, zero or more times a frame; this stub runs
        /// it once per frame with the frame's deltaTime.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            var live = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(Runs).ToList();
            foreach (var b in live.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var method in new[] { "FixedUpdate", "Update" })
                foreach (var b in live.Where(Runs))
                    Call(b, method);
            foreach (var r in routines.ToList())
                if (!r.owner.gameObject.activeInHierarchy || r.until <= Time.time)
                {
                    routines.Remove(r);
                    if (r.owner.gameObject.activeInHierarchy)
                        Resume(r.owner, r.routine);
                }
        }

        /// Empties the scene for the host's next one.
        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            Time.time = 0;
            Input.held.Clear();
        }

        static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>
        /// Unlike Unity, which resumes a routine that yields null on the next frame, a routine
        /// started during Start or Update here is due at once and resumes again in the same Frame.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Call(MonoBehaviour b, string method, object[] args = null) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }
}
