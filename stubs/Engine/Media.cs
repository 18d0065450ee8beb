// Stand-in for the game engine's assets and time-based components: Sprite, Texture2D, Font, Material, TextAsset, AudioClip,
// AudioSource, ParticleSystem, Animator and Animation (with the clip events a scene attaches), Renderer, the orthographic
// Camera, 2D colliders and the point raycast, Resources, AssetBundle, WWW from the download folder, Caching, GUI and the
// Android bridge (both report their calls and draw or do nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EngineHost;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
    public class AudioClip : Object { public float length = 1; }

    /// <summary>Something that plays for a length of game time, measured by the host's frames.</summary>
    public abstract class Playing : Behaviour, ITicking
    {
        internal float elapsed = -1;
        internal abstract float Length { get; }
        internal virtual bool Looping => false;
        public bool isPlaying => elapsed >= 0 && (Looping || elapsed < Length);
        public float time { get => Math.Max(0, elapsed); set => elapsed = value; }
        public virtual void Play() => elapsed = 0;
        public void Stop() => elapsed = -1;
        void ITicking.Tick() { if (elapsed >= 0) elapsed += Time.deltaTime; }
        void OnDisable() => elapsed = -1;
    }

    public class AudioSource : Playing
    {
        public AudioClip clip;
        public bool loop;
        internal override float Length => clip ? clip.length : 0;
        internal override bool Looping => loop;
    }

    public class ParticleSystem : Playing
    {
        /// <summary>
        /// A particle system always plays for one second here, whereas in Unity its duration comes
        /// from its own settings.
        /// </summary>
        internal override float Length => 1;
        public void Play(bool withChildren) => Play();
    }

    public class Animation : Playing
    {
        internal override float Length => 1;
        /// <summary>
        /// The name is ignored and the result is always true. Unity plays that clip and returns
        /// false when there is no clip of that name.
        /// </summary>
        public bool Play(string animation) { Play(); return true; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => name == stateName || name == "Base Layer." + stateName;
    }

    public class Animator : Behaviour, ITicking
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<(string kind, string key, bool value, float time, string function)> clipEvents = new List<(string, string, bool, float, string)>();
        readonly List<(float at, string function, string key)> due = new List<(float, string, string)>();
        string state = "Idle";
        float stateTime;

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
            names[hash] = name;
            return hash;
        }
        static string Short(string name) => name.StartsWith("Base Layer.") ? name.Substring(11) : name;

        /// <summary>Host: a clip event that sends `function` to this object `time` seconds after the state is played.</summary>
        public void OnState(string stateName, float time, string function) => clipEvents.Add(("state", stateName, true, time, function));
        /// <summary>Host: a clip event sent `time` seconds after the Animator is enabled.</summary>
        public void OnEnabled(float time, string function) => clipEvents.Add(("enable", null, true, time, function));
        /// <summary>Host: a clip event sent `time` seconds after the bool parameter turns to `value` (or the trigger is set).</summary>
        public void OnParameter(string parameter, bool value, float time, string function) => clipEvents.Add(("param", parameter, value, time, function));

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0) =>
            Enter(names.TryGetValue(stateNameHash, out var n) ? Short(n) : stateNameHash.ToString(), normalizedTime);
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value) return;
            bools[name] = value;
            due.RemoveAll(d => d.key == name); // turned back before its clip ended: that clip's events are dropped
            Fire("param", name, value);
        }
        public void SetTrigger(string name) => Fire("param", Short(name), true);
        public void SetTrigger(int hash) => SetTrigger(names.TryGetValue(hash, out var n) ? n : hash.ToString());
        /// <summary>Every state's clip lasts one second.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state, normalizedTime = stateTime };

        void Enter(string s, float normalizedTime)
        {
            state = s;
            stateTime = normalizedTime;
            due.Clear();
            Fire("state", s, true);
        }
        void Fire(string kind, string key, bool value)
        {
            if (!isActiveAndEnabled) return; // an inactive animator plays nothing
            foreach (var e in clipEvents.Where(e => e.kind == kind && e.key == key && e.value == value))
                due.Add((Time.time + e.time, e.function, key));
        }
        void OnEnable()
        {
            state = "Idle"; stateTime = 0;
            Fire("enable", null, true);
        }
        void OnDisable() => due.Clear();
        void ITicking.Tick()
        {
            stateTime += Time.deltaTime;
            foreach (var d in due.Where(d => d.at <= Time.time + 1e-4f).ToList())
                if (due.Remove(d)) gameObject.SendMessage(d.function); // not when an earlier event disabled or replayed it
        }
    }

    public class Renderer : Component
    {
        public readonly Material material = new Material();
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }

    public struct Ray
    {
        public Vector3 origin;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float UnitsPerPixel => 2 * orthographicSize / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            new Vector3(transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel, transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel, transform.position.z + p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3(Screen.width / 2f + (p.x - transform.position.x) / UnitsPerPixel, Screen.height / 2f + (p.y - transform.position.y) / UnitsPerPixel, p.z - transform.position.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = ScreenToWorldPoint(p) };
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Size => Vector2.zero;
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Size.x * Math.Abs(s.x), Size.y * Math.Abs(s.y), 0));
            }
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction, a point test: the front-most enabled collider of an active object under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is never read, so every call is the point test, while Unity casts
            // along the direction. Hits sort by z, and among equal z the object found later in the
            // hierarchy walk wins.
            var hits = Host.AllObjects().Select((g, i) => (g, i)).Where(p => p.g.activeInHierarchy)
                .SelectMany(p => p.g.GetComponents<Collider2D>().Select(c => (c, p.i)))
                .Where(p => p.c.enabled && p.c.bounds.Contains(origin))
                .OrderBy(p => p.c.transform.position.z).ThenByDescending(p => p.i);
            var hit = hits.FirstOrDefault();
            return new RaycastHit2D { collider = hit.c };
        }
    }

    public static class Resources
    {
        /// <summary>Reads a text file from the Resources folder shipped beside the game's binaries.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only a TextAsset can come back: any other T gives null even when the file exists,
            // while Unity loads assets of any type.
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>Host: prefab builders served as bundles by file name (e.g. "SceneHolder1.unity3d").</summary>
        public static readonly Dictionary<string, Func<GameObject>> Registered = new Dictionary<string, Func<GameObject>>();
        static readonly List<string> loaded = new List<string>();
        Func<GameObject> prefab;
        string[] assetNames = new string[0];

        public static AssetBundle LoadFromFile(string path)
        {
            var file = path.Split('/', '\\', '!').Last();
            if (loaded.Contains(file)) { Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            var bundle = new AssetBundle { name = file };
            if (Registered.TryGetValue(file, out var builder)) bundle.prefab = builder;
            else if (File.Exists(path)) bundle.assetNames = File.ReadAllLines(path).Where(l => l.Trim() != "").ToArray();
            else { Debug.LogError("Unable to open archive file: " + path); return null; }
            loaded.Add(file);
            return bundle;
        }
        public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
        public Object LoadAsset(string name, Type type)
        {
            // A registered bundle yields its prefab only under the bundle's file name without
            // extension, built fresh on each call. A plain file yields only empty Texture2D
            // objects for the names it lists, whereas Unity looks assets up by their own names.
            if (prefab != null && Path.GetFileNameWithoutExtension(this.name) == name) return Host.BuildPrefab(prefab);
            return assetNames.Contains(name) && type == typeof(Texture2D) ? new Texture2D { name = name } : null;
        }
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(name); destroyed = true; }
        internal static void Reset() => loaded.Clear();
    }

    /// <summary>Downloads by URL from the host's download folder: the URL's last path segment names the file; it takes ten frames.</summary>
    public class WWW : IDisposable
    {
        readonly int started = Time.frameCount;
        public string error { get; }
        public byte[] bytes { get; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public bool isDone => progress >= 1;
        public float progress => Math.Min(1, (Time.frameCount - started) / 10f);
        public WWW(string url)
        {
            var file = Host.CdnFolder == null ? null : Path.Combine(Host.CdnFolder, Uri.UnescapeDataString(url.Split('?')[0].TrimEnd('/').Split('/').Last()));
            if (Host.CdnFolder == null) error = "Cannot resolve destination host";
            else if (!File.Exists(file)) error = "404 Not Found";
            else bytes = File.ReadAllBytes(file);
        }
        public void Dispose() { }
    }

    public static class Caching
    {
        public static bool CleanCache()
        {
            // This deletes every file under the temporary cache folder and always returns true.
            // Unity's CleanCache clears the AssetBundle download cache instead.
            var dir = Application.temporaryCachePath;
            foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories)) File.Delete(f);
            Host.Print("[Caching] cache cleared");
            return true;
        }
    }

    public static class GUI
    {
        public static string TextArea(Rect position, string text) => text;
        /// <summary>
        /// Nothing is drawn and no click is ever seen, so Button always returns false and TextArea
        /// returns its text unchanged.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        protected AndroidJavaObject(string className, bool quiet) { this.className = className; }
        public AndroidJavaObject(string className, params object[] args) : this(className, true) { Report("new", args); }
        protected void Report(string member, object[] args) => Host.Print("[Android] " + className + "." + member + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a)) + ")");
        public void Call(string method, params object[] args) => Report(method, args);
        public T Call<T>(string method, params object[] args) { Report(method, args); return Default<T>(method); }
        public T CallStatic<T>(string method, params object[] args) { Report(method, args); return Default<T>(method); }
        /// <summary>
        /// A string field reads back its own name, not the Java value Unity would fetch. Calls
        /// typed AndroidJavaObject return a new object named after the member, and other types
        /// return their default.
        /// </summary>
        public T GetStatic<T>(string field) { Report(field, new object[0]); return typeof(T) == typeof(string) ? (T)(object)field : Default<T>(field); }
        T Default<T>(string member) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member, true) : default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className, true) { } }
}

namespace UnityEngine.Advertisements { }
namespace UnityEngine.Analytics { }
