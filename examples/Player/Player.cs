// The host example: it does the engine host's part for the game's scripts. It registers the scenes it builds, starts the
// game at build index 0, runs the frames and turns typed commands into the input a player would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Settings for one game start. Main sets only Data, Offline and Debug; the other fields keep
    /// the defaults below.
    /// </summary>
    public class Options
    {
        /// <summary>
        /// By default the data folder is "player-data" under the system temp folder.
        /// </summary>
        public string Data = Path.Combine(Path.GetTempPath(), "player-data");
        public bool Offline;
        public bool Debug;
        /// <summary>
        /// Cdn stays null when no "stubs/cdn" folder is found above the program.
        /// </summary>
        public string Cdn = FindUp("stubs/cdn");
        public string PingAddress = "127.0.0.1";
        public string PackageName = "com.example.hiddenobjects";

        /// <summary>
        /// Walks from the program's base directory up to the root and returns the first ancestor
        /// that contains the relative path. For example, from /repo/bin/Debug it tries
        /// /repo/bin/Debug/stubs/cdn, then /repo/bin/stubs/cdn, then /repo/stubs/cdn, and so on.
        /// </summary>
        static string FindUp(string relative)
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, relative))) return Path.Combine(dir.FullName, relative);
            return null;
        }
    }

    public static class Game
    {
        /// <summary>
        /// Replaced by each Start, so after a restart it holds the options of the latest start.
        /// </summary>
        public static Options Options { get; private set; } = new Options();
        /// <summary>
        /// Every message and echo goes through this delegate, so the output can be redirected by
        /// assigning a different one.
        /// </summary>
        public static Action<string> Out = Console.WriteLine;
        /// <summary>
        /// Set by the "quit" command. Run checks it after each line and stops.
        /// </summary>
        public static bool Quit { get; private set; }

        /// <summary>A fresh game: a fresh engine state over the data folder, the scenes registered, build index 0 loaded.</summary>
        public static void Start(Options options)
        {
            // The game's statics are restored before the host is reset and the scenes load, so
            // nothing from an earlier Start carries over into the new scene.
            FreshStatics();
            Options = options;
            Quit = false;
            Host.Print = s => Out(s);
            Host.Reset(options.Data);
            // Offline means no CDN folder is handed to the host at all.
            Host.CdnFolder = options.Offline ? null : options.Cdn;
            AndroidNativeFunctions.PackageName = options.PackageName;
            Scenes.Register();
            // Scenes are registered before the host starts, so build index 0, the splash, can be
            // resolved.
            Host.Start(0);
        }

        /// <summary>
        /// A snapshot taken on the first Start and reused for every later one.
        /// </summary>
        static List<(FieldInfo field, object value)> initialStatics;

        /// <summary>The game's static fields back at their values of a new process, as a new start of the app has them.</summary>
        static void FreshStatics()
        {
            // Arrays are cloned and generic lists rebuilt from their items, so the snapshot never
            // hands out its own instance. For example, a static List<int> holding [1, 2] that the
            // game grows to [1, 2, 3] comes back as a new [1, 2] list. Anything else is stored and
            // restored as the same reference.
            object Copy(object v) => v is Array a ? a.Clone() : v is System.Collections.IList l && v.GetType().IsGenericType ? Activator.CreateInstance(v.GetType(), l) : v;
            // Covers every static field declared on each non-generic-definition type in the game's
            // assembly, except constants and readonly fields, which are left untouched.
            initialStatics ??= typeof(GameControllerBaseClass).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToList();
            // Each restore copies the value again, so the snapshot stays as it was taken.
            foreach (var (field, value) in initialStatics) field.SetValue(null, Copy(value));
        }

        /// <summary>
        /// Blank lines and lines starting with '#' are skipped. Every other line is echoed with
        /// "&gt; " before it runs, and a "quit" ends the loop at once.
        /// </summary>
        public static void Run(IEnumerable<string> lines)
        {
            foreach (var line in lines)
            {
                if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
                Out("> " + line.Trim());
                Execute(line.Trim());
                if (Quit) break;
            }
        }

        /// <summary>
        /// The first word selects the command and the rest are its arguments; repeated spaces are
        /// dropped. An empty line makes parts[0] throw inside the try and is reported like any
        /// other error.
        /// </summary>
        public static void Execute(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (parts[0])
                {
                    case "wait": Host.Run(Float(parts[1])); break;
                    // All words after the target are joined with single spaces into one argument,
                    // so "call X.Y two words" passes "two words".
                    case "call": Call(parts[1], parts.Length > 2 ? string.Join(" ", parts.Skip(2)) : null); break;
                    // Exactly two arguments, the first a number, make a screen point. For example,
                    // "tap 540 960" taps that point, while "tap Start Button" taps the object
                    // named "Start Button".
                    case "tap": if (parts.Length == 3 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)) Touches.Tap(new Vector2(x, Float(parts[2]))); else Tap(string.Join(" ", parts.Skip(1))); break;
                    // "in" pinches inwards; any other word pinches outwards.
                    case "pinch": Touches.Pinch(parts[1] == "in"); break;
                    // Three arguments mean a named UI object and a delta ("drag Map 100 0"); two
                    // mean a finger drag by that delta.
                    case "drag": if (parts.Length == 4) DragUi(parts[1], new Vector2(Float(parts[2]), Float(parts[3]))); else Touches.Drag(new Vector2(Float(parts[1]), Float(parts[2]))); break;
                    // Key names are matched to KeyCode ignoring case.
                    case "key": Touches.Key((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true)); break;
                    case "pause": Host.Pause(true); Out("paused"); break;
                    // After unpausing, one Host.Step runs before "resumed" is printed.
                    case "resume": Host.Pause(false); Host.Step(); Out("resumed"); break;
                    case "show": Show(); break;
                    case "prefs": foreach (var p in PlayerPrefs.All()) Out(p.Key + " = " + p.Value); break;
                    case "quit": Host.Quit(); Quit = true; Out("quit"); break;
                    default: Out("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                // Methods run through reflection wrap their exceptions in
                // TargetInvocationException, so the inner message is printed. Each failing command
                // is reported and the script goes on.
                Out("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
        }

        /// <summary>
        /// Numbers in commands always use the invariant culture, with '.' as the decimal point.
        /// </summary>
        static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>
        /// The game's assembly comes first, so a type name found in both assemblies resolves to the
        /// game's type.
        /// </summary>
        static readonly Assembly[] assemblies = { typeof(GameControllerBaseClass).Assembly, typeof(Object).Assembly };
        /// <summary>
        /// Matches either the short name or the full name and takes the first match. An unknown
        /// name becomes an ArgumentException, which Execute reports.
        /// </summary>
        static Type FindType(string name) =>
            assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name || t.FullName == name)
            ?? throw new ArgumentException("no type " + name);

        /// <summary>A UI button's click: the public method of the first active component of that type, or a static one.</summary>
        static void Call(string target, string arg)
        {
            // Splits at the last dot: "MenuController.LoadLevel" gives the type "MenuController"
            // and the method "LoadLevel", and "A.B.C.M" looks up the type "A.B.C".
            int dot = target.LastIndexOf('.');
            var type = FindType(target.Substring(0, dot));
            var name = target.Substring(dot + 1);
            // The command can supply at most one argument, so given is 0 or 1.
            int given = arg == null ? 0 : 1;
            // A candidate must need no more arguments than given and accept at least that many.
            // Instance methods sort before static ones, then fewer parameters first, so Foo(int)
            // is tried before Foo(int, bool = false).
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= given && m.GetParameters().Length >= given)
                .OrderBy(m => m.IsStatic).ThenBy(m => m.GetParameters().Length))
            {
                var ps = method.GetParameters();
                object[] args;
                // The argument fills the first parameter and declared defaults fill the rest. If
                // the argument cannot be converted to this overload's type, the next candidate is
                // tried.
                try { args = ps.Select((p, i) => i < given ? Parse(arg, p.ParameterType) : p.DefaultValue).ToArray(); }
                catch (Exception x) when (x is FormatException || x is InvalidCastException) { continue; }
                object instance = null;
                // An instance method runs on the first component of that type, or a subclass of
                // it, in Host.AllComponents(false). If none exists, the call fails with an
                // ArgumentException.
                if (!method.IsStatic)
                    instance = Host.AllComponents(false).FirstOrDefault(c => type.IsInstanceOfType(c))
                        ?? throw new ArgumentException("no active " + type.Name);
                method.Invoke(instance, args);
                Out("called " + target + (arg == null ? "" : " " + arg));
                // The call is followed by one Host.Step before returning, as "resume" and a UI
                // drag are.
                Host.Step();
                return;
            }
            // Reached when no candidate matched the name and argument count, or none could take
            // the argument.
            throw new ArgumentException("no public method " + target + " taking " + given + " argument(s)");
        }

        /// <summary>
        /// Strings pass through unchanged, a GameObject is the first object with that name, enums
        /// are matched ignoring case, and anything else goes through Convert with the invariant
        /// culture, so "0.5" becomes 0.5f and "true" becomes true.
        /// </summary>
        static object Parse(string arg, Type type)
        {
            if (type == typeof(string)) return arg;
            if (type == typeof(GameObject)) return Host.AllObjects().FirstOrDefault(g => g.name == arg) ?? throw new ArgumentException("no object " + arg);
            if (type.IsEnum) return Enum.Parse(type, arg, true);
            return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Requiring activeInHierarchy picks the visible one among objects that share a name, such
        /// as the two "BackButton" objects in the Loading scene, each under its own panel.
        /// </summary>
        static GameObject ActiveObject(string name) =>
            Host.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? throw new ArgumentException("no active object " + name);

        /// <summary>A tap on an object: a UI button is pressed and clicked by a finger, a scene object is touched at its screen point.</summary>
        static void Tap(string name)
        {
            var g = ActiveObject(name);
            // Objects made with Build.Ui have a RectTransform. They are pressed as buttons instead
            // of being touched in the world.
            if (g.transform is RectTransform)
            {
                if (!Touches.Tap(g.transform.position, g)) throw new ArgumentException(name + " has no interactable button");
                Out("clicked " + name);
                return;
            }
            // A scene object is touched at the centre of its 2D collider if it has one, otherwise
            // at its pivot, projected to the screen by the camera tagged "MainCamera".
            var collider = g.GetComponent<Collider2D>();
            var world = collider != null ? collider.bounds.center : g.transform.position;
            Touches.Tap(Camera.main.WorldToScreenPoint(world));
        }

        /// <summary>A swipe over a UI object: its drag handlers get the drag, as the event system gives them a finger's.</summary>
        static void DragUi(string name, Vector2 delta)
        {
            var g = ActiveObject(name);
            // UIHost.Drag reports whether any drag handler took the drag; if none did, the command
            // fails.
            if (!UIHost.Drag(g, delta)) throw new ArgumentException(name + " takes no drag");
            Out($"dragged {name} {delta.x:F0} {delta.y:F0}");
            Host.Step();
        }

        /// <summary>
        /// Prints the active scene, the first MenuManager's current menu, every Text with its line
        /// breaks shown as "\n" so each stays on one line, and the coin count.
        /// </summary>
        static void Show()
        {
            Out("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            var manager = Host.AllComponents(false).OfType<MenuManager>().FirstOrDefault();
            if (manager != null && manager.CurrentMenu) Out("menu: " + manager.CurrentMenu.name);
            // OfType<Text> also yields TextExtender labels, since they derive from Text.
            foreach (var t in Host.AllComponents(false).OfType<Text>()) Out("  " + t.name + ": " + t.text?.Replace("\n", "\\n"));
            Out("coins: " + GeneralSettings.coins);
        }
    }

    public static class Program
    {
        /// <summary>
        /// Options come first and a script path comes last. Any argument that is not a flag is
        /// taken as the script, and a later one replaces an earlier one.
        /// </summary>
        public static void Main(string[] args)
        {
            var options = new Options();
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // "--data" consumes the next argument as the folder path.
                    case "--data": options.Data = args[++i]; break;
                    case "--offline": options.Offline = true; break;
                    case "--debug": options.Debug = true; break;
                    default: script = args[i]; break;
                }
            }
            Game.Start(options);
            // Without a script, commands come from standard input until it ends.
            Game.Run(script != null ? File.ReadLines(script) : ReadStdin());
        }

        /// <summary>
        /// Lines are yielded lazily, so each typed command runs before the next one is read.
        /// </summary>
        static IEnumerable<string> ReadStdin()
        {
            string line;
            while ((line = Console.ReadLine()) != null) yield return line;
        }
    }
}
