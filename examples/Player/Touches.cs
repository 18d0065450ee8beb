// The Player's input: taps, pinches, drags and keys turned into the touches and keys of successive frames.
using System.Linq;
using EngineHost;
using UnityEngine;

namespace Player
{
    public static class Touches
    {
        const int Frames = 10;

        /// <summary>A finger down and up at p. On a UI object the event system has the pointer over it, and the object's click
        /// comes with the release; returns whether it was clicked.</summary>
        public static bool Tap(Vector2 p, GameObject ui = null)
        {
            Input.SetTouches(new Touch { position = p, phase = TouchPhase.Began });
            UIHost.Press(ui);
            Host.Step();
            Input.SetTouches(new Touch { position = p, phase = TouchPhase.Ended });
            bool clicked = ui != null && UIHost.Click(ui);
            Host.Step();
            if (ui == null) Game.Out($"tapped {p.x:F0} {p.y:F0}");
            return clicked;
        }

        /// <summary>Two fingers around the screen's centre: apart for "in" (zoom in), together for "out".</summary>
        public static void Pinch(bool zoomIn)
        {
            var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
            float from = zoomIn ? 100 : 400, to = zoomIn ? 400 : 100;
            Input.SetTouches(Pair(c, from, Vector2.zero, TouchPhase.Began));
            Host.Step();
            for (int i = 1; i <= Frames; i++)
            {
                float step = (to - from) / Frames;
                Input.SetTouches(Pair(c, from + step * i, new Vector2(step, 0), TouchPhase.Moved));
                Host.Step();
            }
            Input.SetTouches(Pair(c, to, Vector2.zero, TouchPhase.Ended));
            Host.Step();
            Game.Out("pinched " + (zoomIn ? "in" : "out"));
        }

        static Touch[] Pair(Vector2 c, float half, Vector2 delta, TouchPhase phase) => new[]
        {
            new Touch { position = c - new Vector2(half, 0), deltaPosition = -delta, phase = phase },
            new Touch { position = c + new Vector2(half, 0), deltaPosition = delta, phase = phase },
        };

        /// <summary>One finger from the screen's centre, moved by (dx, dy) pixels over several frames.</summary>
        public static void Drag(Vector2 d)
        {
            var p = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.SetTouches(new Touch { position = p, phase = TouchPhase.Began });
            Host.Step();
            foreach (var i in Enumerable.Range(1, Frames))
            {
                Input.SetTouches(new Touch { position = p + d * (i / (float)Frames), deltaPosition = d / Frames, phase = TouchPhase.Moved });
                Host.Step();
            }
            Input.SetTouches(new Touch { position = p + d, phase = TouchPhase.Ended });
            Host.Step();
            Game.Out($"dragged {d.x:F0} {d.y:F0}");
        }

        public static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            Host.Step();
            Input.SetKey(key, false);
            Host.Step();
            Game.Out("key " + key);
        }
    }
}
