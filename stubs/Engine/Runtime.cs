// Stand-in for the game engine's runtime services: Time (a fixed step from the target frame rate), Input fed by the host,
// Screen, Application (paths under the host's data folder), Debug logging, PlayerPrefs kept in a file, and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EngineHost;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for the engine's runtime services. Time advances a fixed step per frame, the host
    /// sets input that is cleared at frame end, and preferences, logging and scene loads go to
    /// files or to the host.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static float FixedStep => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
        /// <summary>
        /// deltaTime is always the fixed step, not measured time as in Unity: with targetFrameRate
        /// at its default -1 it is 1/30, about 0.0333 s.
        /// </summary>
        internal static void Advance() { deltaTime = FixedStep; time += deltaTime; frameCount++; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        /// <summary>
        /// Only button 0 is ever set, by touches. Buttons 1 and 2 always read false, unlike Unity,
        /// which tracks each mouse button.
        /// </summary>
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        /// <summary>Host: the key's state for the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        /// <summary>The left button's state and position for the next frame.</summary>
        static void SetMouse(Vector2 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !mouse[0]) mouseDown[0] = true;
            if (!pressed && mouse[0]) mouseUp[0] = true;
            mouse[0] = pressed;
        }
        /// <summary>Host: the touches of the next frame; the first one also drives the mouse, as on a phone.</summary>
        public static void SetTouches(params Touch[] current)
        {
            touches = current;
            if (current.Length > 0) SetMouse(current[0].position, current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled);
        }
        internal static void EndFrame()
        {
            if (mouseUp[0]) EventSystems.EventSystem.pointerOver = null;
            down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
            touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
        }
        internal static void Reset() { held.Clear(); EndFrame(); touches = new Touch[0]; mouse[0] = false; mousePosition = Vector3.zero; }
    }

    public class UnityException : Exception { }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }

    /// <summary>
    /// Only three log types exist here, and their numeric values differ from Unity's enum, which
    /// also has Assert and Warning.
    /// </summary>
    public enum LogType { Error, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor => false;
        public static string persistentDataPath => Folder("persistent");
        public static string temporaryCachePath => Folder("cache");
        public static string dataPath => Folder("data");
        static string Folder(string name) { var p = Path.Combine(Host.DataFolder, name); Directory.CreateDirectory(p); return p; }
        /// <summary>
        /// OpenURL and Quit only print a line, whereas Unity opens the link or quits the player.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("[OpenURL] " + url);
        public static void Quit() => Host.Print("[Quit]");
        internal static void Log(string message, string stack, LogType type)
        {
            Host.Print((type == LogType.Log ? "" : "[" + type + "] ") + message);
            logMessageReceived?.Invoke(message, stack, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Log);
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogError(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Error);
        public static void LogException(Exception e) => Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Host.DataFolder, "playerprefs.txt");
        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]))
                : new Dictionary<string, string>();
        }
        static string Get(string key) => values.TryGetValue(key, out var v) ? v : null;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
        /// <summary>
        /// Each setter writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void Save() => File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value ?? "")));
        /// <summary>Host: every key and value, for the Player's `prefs`.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() => values.OrderBy(p => p.Key, StringComparer.Ordinal);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Host.ActiveScene);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.QueueLoad(sceneName, mode == LoadSceneMode.Additive, false);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(Name(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.QueueLoad(sceneName, mode == LoadSceneMode.Additive, true);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(Name(sceneBuildIndex), mode);
        static string Name(int index) => index >= 0 && index < Host.BuildScenes.Count ? Host.BuildScenes[index] : "#" + index;
    }
}
