// Stand-in for the game engine's player loop: the host API that a host program (the Player example) and the tests use
// to register scenes, step frames, feed input and set the screen and data folder; it runs the scripts' messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, Invoke, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace EngineHost
{
    public interface ITicking { void Tick(); }

    public static class Host
    {
        const string KeptScene = "DontDestroyOnLoad";
        public static Action<string> Print = Console.WriteLine;
        internal static string DataFolder { get; private set; } = Path.Combine(Path.GetTempPath(), "game-data");
        public static string CdnFolder;
        internal static readonly List<string> BuildScenes = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> destroys = new List<Object>();
        static readonly List<Component> pendingWake = new List<Component>();
        static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
        static int building;
        static int frame;
        internal static string ActiveScene = "";
        internal static string NewObjectScene => building < 0 ? null : ActiveScene;

        public static void RegisterScene(string name, int buildIndex, Action builder)
        {
            builders[name] = builder;
            while (BuildScenes.Count <= buildIndex) BuildScenes.Add(null);
            BuildScenes[buildIndex] = name;
        }

        /// <summary>Starts a fresh game: every object of the last run gone, time at zero, prefs read from the folder.</summary>
        public static void Reset(string dataFolder)
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingWake.Clear(); loads.Clear();
            building = 0; frame = 0; ActiveScene = "";
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            Time.Reset();
            AssetBundle.Reset();
            Input.Reset();
            PlayerPrefs.Load();
            Application.targetFrameRate = -1;
        }

        public static void Start(int buildIndex = 0)
        {
            SceneManager.LoadScene(buildIndex);
            Step();
        }

        public static void Step()
        {
            frame++;
            Time.Advance();
            foreach (var b in Behaviours().Where(b => !b.started).ToList())
                if (b.isActiveAndEnabled && !b.started) { b.started = true; Call(b, "Start", null); }
            foreach (var b in Behaviours().ToList()) if (b.isActiveAndEnabled && b.started) Call(b, "Update", null);
            foreach (var co in coroutines.ToList()) if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method, null);
            }
            foreach (var c in AllComponents(false).OfType<ITicking>().ToList()) if (!(c is Behaviour b) || b.isActiveAndEnabled) c.Tick();
            foreach (var b in Behaviours().ToList()) if (b.isActiveAndEnabled) Call(b, "LateUpdate", null);
            // OnGUI runs once a frame here, after LateUpdate. Unity calls it for each GUI event,
            // usually more than once a frame.
            foreach (var b in Behaviours().ToList()) if (b.isActiveAndEnabled) Call(b, "OnGUI", null);
            foreach (var d in destroys.ToList()) { destroys.Remove(d); DestroyNow(d); }
            foreach (var l in loads.ToList())
            {
                var op = l.op;
                // While activation is held back, progress climbs 0.3 a frame and stops at 0.9.
                // Unity's also stops at 0.9, but its climb follows the real loading rather than a
                // fixed step. Once allowed, or for a synchronous load, the scene is built at the
                // end of this same frame.
                if (op != null && !op.allowSceneActivation) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                loads.Remove(l);
                LoadNow(l.name, l.additive);
                if (op != null) { op.progress = 1; op.isDone = true; }
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.FixedStep));
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours().ToList()) if (b.isActiveAndEnabled) Call(b, "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            foreach (var b in Behaviours().ToList()) if (b.isActiveAndEnabled) Call(b, "OnApplicationQuit", null);
        }

        // ---- scenes ----
        internal static AsyncOperation QueueLoad(string name, bool additive, bool async)
        {
            if (name == null || !builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return new AsyncOperation();
            }
            var op = async ? new AsyncOperation() : null;
            loads.Add((name, additive, op));
            return op;
        }
        static void LoadNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (var root in Roots().Where(r => r.sceneName != KeptScene).ToList()) DestroyNow(root);
                ActiveScene = name;
            }
            var previous = ActiveScene;
            ActiveScene = name;
            Build(builders[name]);
            if (additive) ActiveScene = previous;
        }

        /// <summary>Runs a builder whose components wake (Awake, OnEnable) only once it has finished, as a loaded scene's do.</summary>
        static void Build(Action builder)
        {
            building++;
            try { builder(); } finally { building--; }
            if (building == 0) WakePending();
        }

        /// <summary>Builds a prefab: objects in no scene, never woken until instantiated.</summary>
        public static GameObject BuildPrefab(Func<GameObject> builder)
        {
            int saved = building;
            building = -1;
            try { return builder(); } finally { building = saved; pendingWake.RemoveAll(c => c.gameObject.transform.root.gameObject.sceneName == null); }
        }

        static void WakePending()
        {
            var list = pendingWake.ToList();
            pendingWake.Clear();
            foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m)) { if (c is Behaviour b && b.enabled) Call(c, "OnEnable", null); return; }
            if (!m.awoken) { m.awoken = true; Call(m, "Awake", null); if (!m.destroyed) Call(m, "OnApplicationPause", false); }
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable", null);
        }

        // ---- objects ----
        internal static void AddRoot(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parentTransform == null && g.sceneName != null).ToList();
        public static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (var c in t.children) Walk(c); }
            foreach (var r in Roots()) Walk(r.transform);
            return list;
        }
        public static IEnumerable<Component> AllComponents(bool includeInactive) =>
            AllObjects().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);
        static IEnumerable<MonoBehaviour> Behaviours() => AllComponents(false).OfType<MonoBehaviour>();
        internal static GameObject ObjectOf(Object o) => o as GameObject ?? (o as Component)?.gameObject;

        internal static void Added(Component c)
        {
            if (building != 0) { pendingWake.Add(c); return; }
            if (c.gameObject.activeInHierarchy && c.gameObject.transform.root.gameObject.sceneName != null) Wake(c);
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.transform.root.gameObject.sceneName == null) return;
            if (building > 0 && nowActive) return;
            var subtree = new List<GameObject>();
            void Walk(GameObject o) { if (o.active || o == g) { subtree.Add(o); foreach (var c in o.transform.children.ToList()) Walk(c.gameObject); } }
            Walk(g);
            foreach (var o in subtree)
                foreach (var c in o.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (nowActive) { if (o.activeInHierarchy) Wake(c); }
                    else if (c is Behaviour b && b.enabled && (!(c is MonoBehaviour m) || m.awoken))
                    {
                        Call(c, "OnDisable", null);
                        if (c is MonoBehaviour mb) StopCoroutines(co => co.owner == mb);
                    }
                }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour m && !m.awoken) { if (enabled) Wake(m); return; }
            Call(b, enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void Destroy(Object obj)
        {
            if (obj) destroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) ActivationChanged(g, false);
                void Kill(GameObject o)
                {
                    foreach (var c in o.transform.children.ToList()) Kill(c.gameObject);
                    foreach (var c in o.components.ToList()) { if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy", null); c.destroyed = true; }
                    o.destroyed = true;
                    objects.Remove(o);
                }
                Kill(g);
                g.transform.parentTransform?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.isActiveAndEnabled) Call(c, "OnDisable", null);
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            coroutines.RemoveAll(co => !co.owner);
        }

        internal static void KeepOnLoad(Object obj)
        {
            var g = ObjectOf(obj);
            if (g != null) g.transform.root.gameObject.sceneName = KeptScene;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            var source = ObjectOf(original);
            if (source == null) return original;
            var map = new Dictionary<object, object>();
            GameObject Copy(GameObject o, Transform p)
            {
                // The copy takes over only the name, tag, active flag, local position, local scale
                // and a RectTransform's sizeDelta. Any other Transform or RectTransform value is
                // not copied, while Unity's Instantiate copies them all.
                var g = new GameObject(o.name, o.transform is RectTransform) { tag = o.tag, active = o.active };
                map[o] = g; map[o.transform] = g.transform;
                g.transform.localPosition = o.transform.localPosition; g.transform.localScale = o.transform.localScale;
                if (g.transform is RectTransform r && o.transform is RectTransform sourceRect) r.sizeDelta = sourceRect.sizeDelta;
                if (p != null) g.transform.SetParent(p, false);
                foreach (var c in o.components.Skip(1).Where(c => !c.destroyed))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType());
                    copy.gameObject = g; g.components.Add(copy); map[c] = copy;
                    if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                }
                foreach (var child in o.transform.children) Copy(child.gameObject, g.transform);
                return g;
            }
            building++;
            GameObject clone;
            try
            {
                clone = Copy(source, parent);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        // Every instance field declared below the engine base types is copied,
                        // private ones included, unless it is readonly or marked NonSerialized.
                        // Unity copies only serialized fields (public ones or those marked
                        // SerializeField), so a private unmarked field keeps the source's value
                        // here but starts fresh in Unity.
                        foreach (var f in Fields(c.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
                        pendingWake.Add((Component)pair.Value);
                    }
            }
            finally { building--; }
            if (building == 0) WakePending();
            return original is GameObject ? clone : (Object)map[original];
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Object || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(v.GetType());
                foreach (var f in Fields(v.GetType())) f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            // Delegates and objects of any other class, dictionaries among them, are shared with
            // the source component. Unity does not serialize such fields, so its clone does not
            // share them.
            return v;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod);
            return methods[(type, name, args)] = found;
        }

        /// <summary>Calls a message by name, as the engine does: exceptions are logged and the frame goes on.</summary>
        internal static bool Call(Component target, string name, object arg)
        {
            var m = arg != null ? Method(target.GetType(), name, 1) ?? Method(target.GetType(), name, 0) : Method(target.GetType(), name, 0) ?? Method(target.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                var result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return false; }
            switch (co.waitingFor)
            {
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case WWW w: return w.isDone;
                case int yieldedFrame: return yieldedFrame < frame;
                default: return Time.time >= co.resumeAt - 1e-4f;
            }
        }

        static void Advance(Coroutine co)
        {
            try
            {
                while (true)
                {
                    var top = co.Top;
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0) { co.done = true; return; }
                        continue;
                    }
                    var y = top.Current;
                    co.waitingFor = null;
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                    else if (y is Coroutine || y is AsyncOperation || y is WWW) co.waitingFor = y;
                    else co.waitingFor = frame;
                    return;
                }
            }
            catch (Exception ex) { co.done = true; Debug.LogException(ex); }
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.Where(c => which(c))) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));
        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == owner);
    }
}
