// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): hierarchy, activation, message lifecycle, coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EngineHost;

namespace UnityEngine
{
    /// <summary>
    /// Gives the program a minimal object model: GameObjects hold components, report added
    /// components and activation or enable changes to the host, and hand cloning, destruction,
    /// coroutines and Invoke to the host.
    /// </summary>
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null);
        /// <summary>
        /// The rotation argument is ignored and only the position is set, whereas Unity applies
        /// both to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Host.Clone(original, null);
            Host.ObjectOf(clone).transform.position = position;
            return clone;
        }
        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj) => Host.KeepOnLoad(obj);
        public static T FindObjectOfType<T>() where T : Object => Host.AllComponents(false).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal string sceneName;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            sceneName = Host.NewObjectScene;
            if (sceneName != null) Host.AddRoot(this);
            foreach (var t in types) AddComponent(t);
        }
        internal GameObject(string name, bool rect) : this(name)
        {
            if (rect) { components.Clear(); transform = new RectTransform(); Attach(transform); }
        }
        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public SceneManagement.Scene scene => new SceneManagement.Scene(transform.root.gameObject.sceneName);

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var rect = new RectTransform();
                rect.MoveFrom(transform);
                components[0] = rect; rect.gameObject = this; transform = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Host.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (var child in transform.children.ToArray()) child.gameObject.Collect(list, includeInactive);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                found |= Host.Call(c, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// Only an exact name match is tested, whereas Unity also accepts a hierarchy path with '/'
        /// separators.
        /// </summary>
        public static GameObject Find(string name) => Host.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that no object uses gives an empty array here, whereas Unity throws a
        /// UnityException when the tag is not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy && !destroyed) Host.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => Host.StartCoroutine(this, (IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null));
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(c => c == routine);
        public void StopAllCoroutines() => Host.StopCoroutines(c => c.owner == this);
        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
        public void CancelInvoke() => Host.CancelInvoke(this);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;
        internal IEnumerator Top => stack.Count > 0 ? stack.Peek() : null;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>
    /// Only the one-type constructor exists, whereas Unity also offers forms taking two or three
    /// required types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class Header : Attribute { public Header(string header) { } }
    public class Tooltip : Attribute { public Tooltip(string tooltip) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class CreateAssetMenu : Attribute { }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }
}
