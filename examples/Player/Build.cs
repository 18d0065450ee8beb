// The Player's scene-building vocabulary: objects, UI elements and blank placeholder art (sprites, fonts, clips).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Stateless helpers the scene builders use through a static import: plain and UI objects,
    /// extension methods that add components, text and button factories, an animator fed by a small
    /// event syntax, and blank placeholder assets that need no files.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// Makes a named object, optionally under a parent and optionally inactive; every other
        /// builder here starts from this one.
        /// </summary>
        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            var g = new GameObject(name);
            // With worldPositionStays false, the local position, rotation and scale stay as given
            // instead of being adjusted to keep the world pose, so localPosition values set
            // afterwards mean the same under any parent.
            if (parent != null) g.transform.SetParent(parent, false);
            // The object is switched off after it is parented, so components added later by the
            // caller sit on an object that is already inactive.
            if (!active) g.SetActive(false);
            return g;
        }

        /// <summary>
        /// A UI element is a Go object with a RectTransform sized width by height, 100 by 100
        /// unless told otherwise. Full-screen menus pass 1080 by 1920.
        /// </summary>
        public static GameObject Ui(string name, Transform parent = null, bool active = true, float width = 100, float height = 100)
        {
            var g = Go(name, parent, active);
            // Tap in Player.cs checks `transform is RectTransform` to tell UI objects built here
            // from scene objects made with Go.
            g.Add<RectTransform>().sizeDelta = new Vector2(width, height);
            return g;
        }

        public static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();
        /// <summary>
        /// The setter runs on the new component before it is returned, so callers can configure it
        /// in one expression, as Menu does with ScrollRect and TextScaler.
        /// </summary>
        public static T With<T>(this GameObject g, System.Action<T> set) where T : Component { var c = g.AddComponent<T>(); set(c); return c; }

        /// <summary>
        /// Text of any Text-derived type in a 400 by 80 box at size 40. TextX passes TextExtender
        /// through here, which the constraint requires to derive from Text.
        /// </summary>
        public static T Label<T>(string name, Transform parent, string text = "", bool active = true) where T : Text
        {
            var t = Ui(name, parent, active, 400, 80).Add<T>();
            t.text = text;
            // Fonts[0] is the "Regular" placeholder. No text made here gets a Thai font.
            t.font = Fonts[0];
            t.fontSize = 40;
            return t;
        }
        public static Text Label(string name, Transform parent, string text = "", bool active = true) => Label<Text>(name, parent, text, active);
        public static TextExtender TextX(string name, Transform parent, string text = "", bool active = true) => Label<TextExtender>(name, parent, text, active);

        /// <summary>A button whose click calls the given handler, wired like an inspector listener.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
        {
            // Buttons are 200 by 100, with an Image whose sprite is named after the button.
            var g = Ui(name, parent, active, 200, 100);
            g.Add<Image>().sprite = Sprite(name);
            var b = g.Add<Button>();
            // With no handler the button has no listener. Menu's Btn uses this and then adds a
            // listener by method name with arguments.
            if (onClick != null) b.onClick.AddPersistentListener(onClick);
            return b;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            // Images keep the default 100 by 100 size, and their sprite is named after the object.
            var i = Ui(name, parent, active).Add<Image>();
            i.sprite = Sprite(name);
            return i;
        }

        /// <summary>An Animator with clip events: each "State@seconds=Function" fires Function that long after State plays.</summary>
        public static Animator Animator(this GameObject g, params string[] events)
        {
            // Each event splits on '@' and '='. For example, "bool:IsOpen!@0.5=ResetObject" gives
            // ["bool:IsOpen!", "0.5", "ResetObject"]. The parameter becomes "IsOpen", and the
            // trailing '!' makes the value false, so ResetObject fires 0.5 s after IsOpen turns
            // false. "trigger:" always passes true. Anything that is not "enable" or a parameter
            // names a state. With no events the result is a bare Animator.
            var a = g.Add<Animator>();
            foreach (var e in events)
            {
                var parts = e.Split('@', '=');
                // The time is parsed with the invariant culture, so "0.5" reads the same under any
                // system locale.
                float time = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                if (parts[0] == "enable") a.OnEnabled(time, parts[2]);
                else if (parts[0].StartsWith("bool:")) a.OnParameter(parts[0].Substring(5).TrimEnd('!'), !parts[0].EndsWith("!"), time, parts[2]);
                else if (parts[0].StartsWith("trigger:")) a.OnParameter(parts[0].Substring(8), true, time, parts[2]);
                else a.OnState(parts[0], time, parts[2]);
            }
            return a;
        }

        /// <summary>The scene's camera, tagged "MainCamera", ten units in front of the picture.</summary>
        public static GameObject MainCamera(float size = 5)
        {
            // The camera sits at z = -10. Camera.main finds it through the "MainCamera" tag, and
            // Player's Tap depends on that.
            var camera = Go("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.Add<Camera>().orthographicSize = size;
            return camera;
        }

        /// <summary>
        /// Placeholder assets carry only a name (and, for clips, a length), so nothing is loaded
        /// from disk.
        /// </summary>
        public static Sprite Sprite(string name) => new Sprite { name = name };
        public static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };

        /// <summary>The game's six normal fonts and their six Thai counterparts (blank placeholders).</summary>
        public static readonly Font[] Fonts = { new Font { name = "Regular" }, new Font { name = "Bold" }, new Font { name = "Italic" }, new Font { name = "Title" }, new Font { name = "Numbers" }, new Font { name = "Outline" } };
        /// <summary>
        /// Kept in the same order as Fonts, so index i names the Thai counterpart of Fonts[i].
        /// </summary>
        public static readonly Font[] ThaiFonts = { new Font { name = "Thai Regular" }, new Font { name = "Thai Bold" }, new Font { name = "Thai Italic" }, new Font { name = "Thai Title" }, new Font { name = "Thai Numbers" }, new Font { name = "Thai Outline" } };
    }
}
