// Stand-in for the Unity engine (not Unity's code): objects, components, the frame loop and scene loading,
// only as far as the game's scripts call them. The host registers scene builders and runs the frames here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>The host's side: the scene builders by name, scene loading and one frame at a time.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string Scene { get; private set; }
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static int frame;
        internal static string pending;
        static bool woken;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Destroys the current scene's objects, builds the named scene and wakes it.</summary>
        public static void Load(string name)
        {
            foreach (var b in Behaviours().Where(b => b.awoken)) b.Call("OnDestroy");
            Objects.Clear();
            touching.Clear();
            woken = false;
            Scene = name;
            Scenes[name]();
            woken = true;
            Wake();
        }

        /// <summary>Awake for every behaviour that is active and not yet awake, once the scene is wired.</summary>
        internal static void Wake()
        {
            if (!woken) return;
            foreach (var b in Behaviours())
                if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; b.Call("Awake"); }
        }

        public static void RunFrame(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            var live = Behaviours().Where(b => b.awoken).ToList();
            foreach (var b in live)
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; b.Call("Start"); }
            foreach (var b in live)
                if (b.started && b.gameObject.activeInHierarchy) b.Call("Update");
            foreach (var b in live)
                if (b.gameObject.activeInHierarchy) b.StepCoroutines();
            Triggers();
            if (pending != null) { var name = pending; pending = null; Load(name); }
        }

        /// <summary>OnTriggerEnter/OnTriggerExit for pairs of overlapping colliders of which one is a trigger.</summary>
        static void Triggers()
        {
            var all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
            // Any overlapping pair where one collider is a trigger gets OnTriggerEnter here with
            // no Rigidbody. In Unity, one of the two must have a Rigidbody.
            foreach (var (a, b) in now.Except(touching).ToList()) { a.SendMessage("OnTriggerEnter", b); b.SendMessage("OnTriggerEnter", a); }
            foreach (var (a, b) in touching.Except(now).ToList())
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) { a.SendMessage("OnTriggerExit", b); b.SendMessage("OnTriggerExit", a); }
            touching = now;
        }
    }

    public class Object
    {
        /// <summary>Copies the object, its children and its components' fields, in the current scene.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = Copy(original);
            Engine.Wake();
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            foreach (var child in original.transform.children) Copy(child.gameObject).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>The components of type T on active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }

        /// <summary>As in Unity, typeof(RectTransform) among the types makes the transform a RectTransform.</summary>
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            transform = (Transform)components[0];
            foreach (var type in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) Attach((Component)Activator.CreateInstance(type));
            Engine.Objects.Add(this);
            Engine.Wake();
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var waking = value && !active;
            active = value;
            if (waking) Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Engine.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Itself and its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>() => components.OfType<T>()
            .Concat(transform.children.Where(c => c.gameObject.active).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>Calls the method of that name, public or not, on each of its behaviours that has one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no behaviour has is ignored here. Unity's default RequireReceiver
            // option logs an error instead.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here. Unity throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal virtual Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>From the yaw alone: 0 is +z, 90 is +x.</summary>
        public Vector3 forward => new Vector3((float)Math.Sin(eulerAngles.y * Math.PI / 180), 0f, (float)Math.Cos(eulerAngles.y * Math.PI / 180));

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }

        internal override Component CopyTo(GameObject owner)
        {
            var t = (Transform)base.CopyTo(owner);
            t.children = new List<Transform>();
            t.parentTransform = null;
            return t;
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        /// <summary>Runs to the first yield now, then resumes once a frame after the updates.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine, frame = Engine.frame };
            if (Advance(r)) routines.Add(r);
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));

        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0f;
            return true;
        }

        /// <summary>WaitForSeconds counts scaled time, so at timeScale 0 it stalls.</summary>
        internal void StepCoroutines()
        {
            foreach (var r in routines.ToList())
            {
                if (r.frame == Engine.frame || (r.wait -= Time.deltaTime) > 0f) continue;
                if (!Advance(r)) routines.Remove(r);
            }
        }

        /// <summary>Unity's messages, found by name whatever their access.</summary>
        internal object Call(string name, params object[] args)
        {
            var key = (GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal override Component CopyTo(GameObject owner)
        {
            var b = (MonoBehaviour)base.CopyTo(owner);
            b.awoken = b.started = false;
            b.routines = new List<Routine>();
            return b;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>Kept across scene loads.</summary>
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is swapped after the current frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
