// Stand-in for UnityEngine.UI (Graphic, Text, Image, Button, Slider...), UnityEngine.EventSystems (pointer
// handlers, PointerEventData) and UnityEngine.Events (UnityEvent with persistent target.method listeners).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		/// Listeners saved with the scene: a target object and a method name, as the inspector sets them.
		protected List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();
		protected List<object> arguments = new List<object>();
		public void AddPersistentListener(Object target, string method) { AddPersistentListener(target, method, null); }
		/// A listener with its one argument fixed in the inspector (an int, a string...).
		public void AddPersistentListener(Object target, string method, object argument) { persistent.Add(new KeyValuePair<Object, string>(target, method)); arguments.Add(argument); }
		protected void InvokePersistent(object[] args)
		{
			for (int i = 0; i < persistent.Count; i++)
				if (persistent[i].Key) Engine.Call(persistent[i].Key, persistent[i].Value, arguments[i] != null ? new[] { arguments[i] } : args);
		}
		internal UnityEventBase CloneWith(Func<object, object> map)
		{
			var n = (UnityEventBase)Activator.CreateInstance(GetType());
			for (int i = 0; i < persistent.Count; i++) n.AddPersistentListener((Object)map(persistent[i].Key), persistent[i].Value, arguments[i]);
			return n;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) { calls.Add(a); }
		public void RemoveListener(UnityAction a) { calls.Remove(a); }
		public void Invoke()
		{
			InvokePersistent(null);
			foreach (UnityAction a in calls.ToArray())
			{
				try { a(); }
				catch (Exception e) { Engine.LogException(e, "UnityEvent"); }
			}
		}
	}

}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public enum InputButton { Left, Right, Middle }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position, delta, pressPosition;
		
		public InputButton button;
		public PointerEventData() { }
		public PointerEventData(EventSystem es) { }
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public class UIBehaviour : MonoBehaviour { }
	public class EventSystem : UIBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum Origin360 { Bottom, Right, Top, Left }
		public Sprite sprite;
		public Type type;
		public float fillAmount = 1f;
		public int fillOrigin;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData e) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class Slider : Selectable
	{
		public float minValue = 0, maxValue = 1;
		public bool wholeNumbers;
		[SerializeField] float m_Value;
		/// <summary>
		/// Setting the value raises no event because this stub has no onValueChanged, while Unity's
		/// Slider invokes onValueChanged when the value changes.
		/// </summary>
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); }
		}
	}

}
