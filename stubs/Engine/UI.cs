// Stand-in for the game engine's UI and event system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// graphics hold their values, buttons react to clicks, a scroll rect moves its content,
// events call their listeners; EngineHost.UIHost delivers a host's click or drag to an object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using EngineHost;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperRight }

    [Serializable]
    public class RectOffset { public int left, right; }

    public sealed class Canvas : Behaviour { }
    public sealed class CanvasRenderer : Component { }

    public sealed class CanvasGroup : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall { public Object target; public string method; public object[] arguments; }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        protected readonly List<Delegate> calls = new List<Delegate>();
        public int GetPersistentEventCount() => persistentCalls.Count;
        public void RemoveAllListeners() => calls.Clear();
        public void AddPersistentListener(Object target, string method, params object[] arguments) =>
            persistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        public void AddPersistentListener(UnityAction call) => AddPersistentListener((Object)call.Target, call.Method.Name);

        protected void InvokePersistent(params object[] eventArgs)
        {
            foreach (var p in persistentCalls.ToList())
            {
                if (!p.target) continue;
                var args = p.arguments.Length > 0 ? p.arguments : eventArgs;
                MethodInfo Find(int n) => p.target.GetType().GetMethods().FirstOrDefault(m => m.Name == p.method && m.GetParameters().Length == n);
                var method = Find(args.Length) ?? Find(0) ?? throw new MissingMethodException(p.target.GetType().Name, p.method);
                try { method.Invoke(p.target, method.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction c in calls.ToList()) c();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Only persistent calls run through this stub's one-argument event, and it has no
        /// AddListener; Unity's UnityEvent&lt;T0&gt; also takes runtime listeners through
        /// AddListener.
        /// </summary>
        public void Invoke(T0 arg0) => InvokePersistent(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => Host.AllComponents(false).OfType<EventSystem>().FirstOrDefault(e => e.enabled);
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        /// <summary>Whether the pointer is on a UI object: from a finger put down on one (UIHost.Press) until it is lifted.</summary>
        public bool IsPointerOverGameObject() => pointerOver != null;
        internal static GameObject pointerOver;
    }

    public enum EventTriggerType { PointerClick }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }

        public List<Entry> triggers = new List<Entry>();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            foreach (var e in triggers.ToList()) if (e.eventID == EventTriggerType.PointerClick) e.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string content = "";
        public string text { get => content; set => content = value ?? ""; }
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public float lineSpacing = 1;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Shadow : UIBehaviour
    {
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    public class Outline : Shadow { }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Only the interactable field counts here; in Unity a parent CanvasGroup whose
        /// interactable is off also makes this return false.
        /// </summary>
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any click counts, since this stub's PointerEventData carries no button; Unity's
            // Button reacts only to the left button.
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// This is a plain field: setting it raises no event and a click never flips it, unlike
        /// Unity's Toggle, which raises onValueChanged and handles clicks.
        /// </summary>
        public bool isOn;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        Vector2 contentStart, pointerStart;

        RectTransform View => (RectTransform)transform;
        static float Size(RectTransform r, int axis) => axis == 0 ? r.rect.width : r.rect.height;
        static float Min(RectTransform r, int axis) => axis == 0 ? r.rect.xMin : r.rect.yMin;
        float ContentMin(int axis) => (axis == 0 ? content.position.x - View.position.x : content.position.y - View.position.y) + Min(content, axis);
        float GetNormalized(int axis)
        {
            float hidden = Size(content, axis) - Size(View, axis), min = ContentMin(axis);
            return hidden <= 0 ? (Min(View, axis) > min ? 1 : 0) : (Min(View, axis) - min) / hidden;
        }
        void SetNormalized(int axis, float value)
        {
            float shift = Min(View, axis) - value * (Size(content, axis) - Size(View, axis)) - ContentMin(axis);
            content.anchoredPosition += axis == 0 ? new Vector2(shift, 0) : new Vector2(0, shift);
        }
        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(0, value); }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            contentStart = content.anchoredPosition;
            pointerStart = eventData.position;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            var moved = eventData.position - pointerStart;
            content.anchoredPosition = contentStart + new Vector2(horizontal ? moved.x : 0, vertical ? moved.y : 0);
            // Each drag step pins the content inside the view at once, as Unity's Clamped movement
            // type does; Unity's default, Elastic, lets the content overshoot and spring back.
            if (horizontal) SetNormalized(0, Mathf.Clamp01(GetNormalized(0)));
            if (vertical) SetNormalized(1, Mathf.Clamp01(GetNormalized(1)));
        }
        /// <summary>
        /// The body is empty, so the content stops where the last drag left it, without the inertia
        /// Unity's ScrollRect applies after a drag ends.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    /// <summary>
    /// This stub only holds its values and arranges no children, unlike Unity's GridLayoutGroup,
    /// which places each child in a cell.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace EngineHost
{
    public static class UIHost
    {
        static bool Live(object c) => c is Behaviour b ? b.isActiveAndEnabled : ((Component)c).gameObject.activeInHierarchy;
        static List<T> Handlers<T>(GameObject g) => g.GetComponents<T>().Where(h => Live(h)).ToList();

        static GameObject Target<T>(GameObject g)
        {
            if (!g || !g.activeInHierarchy) return null;
            for (var t = g.transform; t != null; t = t.parent) if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static void Send(Action call)
        {
            try { call(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Host: the UI object a finger is put down on, or null for none.</summary>
        public static void Press(GameObject g) => EventSystem.pointerOver = g;

        public static bool Click(GameObject g)
        {
            var system = EventSystem.current;
            var target = Target<IPointerClickHandler>(g);
            if (system == null || target == null) return false;
            var handlers = Handlers<IPointerClickHandler>(target);
            system.SetSelectedGameObject(Handlers<Selectable>(target).Count > 0 ? target : null);
            if (!handlers.Any(h => !(h is Selectable s) || s.IsInteractable())) return false;
            var data = new PointerEventData();
            foreach (var h in handlers) Send(() => h.OnPointerClick(data));
            return true;
        }

        public static bool Drag(GameObject g, Vector2 delta)
        {
            var system = EventSystem.current;
            var target = Target<IDragHandler>(g);
            if (system == null || target == null) return false;
            var data = new PointerEventData();
            foreach (var h in Handlers<IBeginDragHandler>(target)) Send(() => h.OnBeginDrag(data));
            foreach (var h in Handlers<IDragHandler>(target)) Send(() => h.OnDrag(data));
            data.position = delta;
            foreach (var h in Handlers<IDragHandler>(target)) Send(() => h.OnDrag(data));
            foreach (var h in Handlers<IEndDragHandler>(target)) Send(() => h.OnEndDrag(data));
            return true;
        }
    }
}
