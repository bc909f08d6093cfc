// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: texts, images, buttons,
// events and the pointer handlers. EventSystem delivers a press and a release as Unity's event system does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract class UnityEventBase
	{
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.Remove(call); }

		public void Invoke()
		{
			foreach (UnityAction listener in listeners.ToArray())
				listener();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
	}

	public class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}

	/// <summary>
	/// Delivers one touch to the first object, from target up its parents, that handles it: a press at
	/// pressPosition, a release at releasePosition, and a click when the touch did not move far. A touch
	/// that moves 20 px or more is a drag instead: begin drag, drag, then end drag after the release.
	/// </summary>
	public static class EventSystem
	{
		public static void Touch(GameObject target, Vector2 pressPosition, Vector2 releasePosition)
		{
			var data = new PointerEventData { position = pressPosition, pressPosition = pressPosition };
			// Uses a fixed 20 px threshold, where Unity's EventSystem starts a drag at its
			// pixelDragThreshold, 10 px by default.
			bool dragged = (releasePosition - pressPosition).magnitude >= 20f;
			Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			data.position = releasePosition;
			data.delta = releasePosition - pressPosition;
			if (dragged)
			{
				Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
				Send<IDragHandler>(target, h => h.OnDrag(data));
			}
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			if (dragged)
				Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
			else
				Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
		}

		static void Send<T>(GameObject target, Action<T> call) where T : class
		{
			for (Transform t = target.transform; !(t is null); t = t.parent)
			{
				bool handled = false;
				foreach (Component component in t.gameObject.components.ToArray())
				{
					var behaviour = component as Behaviour;
					// Only enabled is checked, not whether the GameObject is active, while Unity's
					// event execution skips behaviours that are not both active and enabled.
					if (component is T handler && (behaviour is null || behaviour.enabled))
					{
						handled = true;
						try { call(handler); }
						catch (Exception e) { Debug.LogException(e); }
					}
				}
				if (handled)
					return;
			}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable)
				m_OnClick.Invoke();
		}
	}
}
