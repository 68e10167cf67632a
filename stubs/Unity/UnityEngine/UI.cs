// Stand-in for UnityEngine.UI (Graphic, Text, Image, Button, Slider...), UnityEngine.EventSystems (pointer
// handlers, PointerEventData) and UnityEngine.Events (UnityEvent with persistent target.method listeners).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);

	public abstract class UnityEventBase
	{
		/// Listeners saved with the scene: a target object and a method name, as the inspector sets them.
		protected List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();
		protected List<object> arguments = new List<object>();
		public void AddPersistentListener(Object target, string method) { AddPersistentListener(target, method, null); }
		/// A listener with its one argument fixed in the inspector (an int, a string...).
		public void AddPersistentListener(Object target, string method, object argument) { persistent.Add(new KeyValuePair<Object, string>(target, method)); arguments.Add(argument); }
		public int GetPersistentEventCount() { return persistent.Count; }
		public string GetPersistentMethodName(int i) { return persistent[i].Value; }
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
		public void RemoveAllListeners() { Clear(); }
		protected abstract void Clear();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) { calls.Add(a); }
		public void RemoveListener(UnityAction a) { calls.Remove(a); }
		protected override void Clear() { calls.Clear(); }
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

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) { calls.Add(a); }
		public void RemoveListener(UnityAction<T0> a) { calls.Remove(a); }
		protected override void Clear() { calls.Clear(); }
		public void Invoke(T0 v)
		{
			InvokePersistent(new object[] { v });
			foreach (UnityAction<T0> a in calls.ToArray())
			{
				try { a(v); }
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
		public GameObject pointerPress, pointerEnter;
		public int clickCount = 1;
		public InputButton button;
		public PointerEventData() { }
		public PointerEventData(EventSystem es) { }
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
	public class UIBehaviour : MonoBehaviour { }
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
		public GameObject currentSelectedGameObject;
		public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
		public void SetNativeSize() { }
	}
	public class MaskableGraphic : Graphic { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public TextAnchor alignment;
		public bool supportRichText = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public enum OriginHorizontal { Left, Right }
		public enum OriginVertical { Bottom, Top }
		public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
		public enum Origin180 { Bottom, Left, Top, Right }
		public enum Origin360 { Bottom, Right, Top, Left }
		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1f;
		public int fillOrigin;
		public bool fillClockwise = true;
		public bool preserveAspect;
	}
	public class RawImage : MaskableGraphic { public Texture texture; }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public bool IsInteractable() { return interactable; }
		public void Select() { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData e) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public bool isOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public float minValue = 0, maxValue = 1;
		public bool wholeNumbers;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();
		public float value
		{
			get { return m_Value; }
			set { float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v != m_Value) { m_Value = v; onValueChanged.Invoke(v); } }
		}
		public float normalizedValue { get { return maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue); } set { this.value = minValue + value * (maxValue - minValue); } }
	}

	public class ScrollRect : UIBehaviour { public RectTransform content; public Vector2 normalizedPosition; }
	public class CanvasScaler : UIBehaviour { }
	public class GraphicRaycaster : UIBehaviour { }
	public class Mask : UIBehaviour { }
	public class Outline : UIBehaviour { public Color effectColor; }
	public class Shadow : UIBehaviour { public Color effectColor; }
	public class LayoutElement : UIBehaviour { }
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}
}
