// Stand-in for UnityEngine.EventSystems (the engine is not here): the event system object, pointer
// event data, the handler interfaces and ExecuteEvents, which sends an event to the enabled
// handlers on an object (or the first object up its hierarchy that has one), as the engine's input
// module does. There is no raycasting: the host picks the object the pointer is on.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped in this stub, whereas the engine's BaseEventData
		/// keeps it to answer currentInputModule and selectedObject.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public int clickCount { get; set; }
		public InputButton button { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e));

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			T t = data as T;
			if (t == null) throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
			return t;
		}

		// The components of an active object that implement T, skipping disabled behaviours.
		static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			List<T> list = new List<T>();
			if (go == null || !go.activeInHierarchy) return list;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (!(c is T)) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.enabled) continue;
				list.Add((T)(object)c);
			}
			return list;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T h in handlers)
			{
				Component c = h as Component;
				if (c == null) continue; // destroyed by an earlier handler
				// An exception thrown by a handler leaves this stub and skips the remaining
				// handlers, whereas the engine's ExecuteEvents catches it, logs it and goes on to
				// the next handler.
				functor(h, eventData);
			}
			return handlers.Count > 0;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		[SerializeField] int m_DragThreshold = 10;

		public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }

		public static EventSystem current
		{
			get
			{
				systems.RemoveAll(s => s == null);
				return systems.Count > 0 ? systems[0] : null;
			}
			set
			{
				if (systems.Remove(value)) systems.Insert(0, value);
			}
		}

		void OnEnable() { systems.Add(this); }

		void OnDisable() { systems.Remove(this); }
	}
}
