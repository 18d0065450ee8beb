// The "Sandbox" scene: the host's scene for the event-channel components (GameEvent assets, listeners, the player's
// status text, the hidden-object events) and the Lanredor UI components.
using System.Reflection;
using Lanredor;
using Lanredor.Sandbox;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static void Sandbox()
        {
            // Writes a non-public instance field by reflection, so the field name must match
            // exactly; GetField returns null for a misspelt name and the SetValue call then
            // throws.
            void Set(object target, string field, object value) =>
                target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
            // Creates each channel as an in-memory GameEvent instance rather than a saved asset,
            // named after its channel so it can be told apart.
            GameEvent Event(string name) { var e = ScriptableObject.CreateInstance<GameEvent>(); e.name = name; return e; }
            // Gives g a GameEventListener on channel e whose response is a new UnityEvent with one
            // persistent call to the method named by the string on target.
            void Listen(GameObject g, GameEvent e, Object target, string method) =>
                g.With<GameEventListener>(l => { l.gameEvent = e; l.response = new UnityEvent(); l.response.AddPersistentListener(target, method); });

            // The same four instances go both to the objects that hold the channels and to the
            // listeners; that shared reference is the only link between them.
            GameEvent alive = Event("OnPlayerAlive"), damaged = Event("OnPlayerDamaged"), dead = Event("OnPlayerDead"), found = Event("OnHiddenObjectFound");

            MainCamera();
            Go("EventSystem").Add<EventSystem>();

            // The player's three channel fields are private, so Set fills them by name, and each
            // name must match its field.
            var player = Go("Player").Add<PlayerController>();
            Set(player, "onPlayerAlive", alive);
            Set(player, "onPlayerDamaged", damaged);
            Set(player, "onPlayerDead", dead);

            var canvas = Go("Canvas");
            canvas.tag = "Canvas";
            canvas.Add<Canvas>();
            // The one UITextController here is the target of all three listeners below, so every
            // player event rewrites the same text.
            var status = Label("MessageText", canvas.transform).gameObject.Add<UITextController>();
            Listen(Go("PlayerAliveListener", canvas.transform), alive, status, nameof(UITextController.OnPlayerAliveText));
            Listen(Go("PlayerDamagedListener", canvas.transform), damaged, status, nameof(UITextController.OnPlayerShooted));
            Listen(Go("PlayerDeadListener", canvas.transform), dead, status, nameof(UITextController.OnPlayerDied));
            // Each pair gives a button and the player method its click calls by name, for example
            // "ShootButton" calls PlayerShootedEvent.
            foreach (var (name, method) in new[] { ("AliveButton", "PlayerAliveEvent"), ("ShootButton", "PlayerShootedEvent"), ("DeadButton", "PlayerDeadEvent") })
            {
                var g = Ui(name, canvas.transform, true, 200, 100);
                g.Add<LanredorImage>().sprite = Sprite(name);
                g.Add<LanredorButton>().onClick.AddPersistentListener(player, method);
            }
            var portrait = Ui("PlayerPortrait", canvas.transform, true, 200, 200);
            portrait.Add<LanredorImage>().sprite = Sprite("PlayerPortrait");
            // The portrait's PointerClick entry calls PlayerShootedEvent, the same method
            // ShootButton calls.
            var click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            click.callback.AddPersistentListener(player, "PlayerShootedEvent");
            portrait.Add<LanredorEventTrigger>().triggers.Add(click);

            var background = Go("Background");
            // At z 1, the background sits behind its children, whose local z of -1 brings them to
            // world z 0.
            background.transform.position = new Vector3(0, 0, 1);
            background.Add<BoxCollider2D>().size = new Vector2(20, 20);
            var hidden = new GameObject[5];
            // i runs from 0 to 4, giving Object_A at x -2 up to Object_E at x 2.
            for (int i = 0; i < hidden.Length; i++)
            {
                var g = hidden[i] = Go("Object_" + (char)('A' + i), background.transform);
                g.transform.localPosition = new Vector3(i - 2, 0, -1);
                // Each object's collider starts disabled.
                g.Add<BoxCollider2D>().enabled = false;
                g.With<HiddenObject>(h => h.hiddenObjectName = h.translatedWord = g.name);
                Go("Animation", g.transform).Add<Animation>();
                // All five objects and FoundStars listen on the single found channel, so each
                // raise of it reaches all six listeners.
                Listen(g, found, g.GetComponent<HiddenObject>(), nameof(HiddenObject.ObjectFound));
            }
            var stars = Go("FoundStars");
            stars.Add<Animation>();
            Listen(stars, found, stars.Add<AnimationController>(), nameof(AnimationController.ObjectFound));

            // The controller's private channel and object-list fields are filled by name, as with
            // the player.
            var controller = Go("GameControllerEvents").Add<GameControllerEvents>();
            Set(controller, "OnHiddenObjectFound", found);
            Set(controller, "allHiddenObjects", hidden);
        }
    }
}
