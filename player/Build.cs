// Helpers for the scene setups: make objects, add and fill components, wire buttons as the Unity scenes did.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace SlimePlayer
{
	public static class B
	{
		/// A UI object (RectTransform) under a parent.
		public static GameObject UI(string name, Transform parent = null, bool active = true)
		{
			var g = new GameObject(name, typeof(RectTransform));
			if (parent != null) g.transform.SetParent(parent, false);
			if (!active) g.SetActive(false);
			return g;
		}

		/// A plain (world) object under a parent.
		public static GameObject Obj(string name, Transform parent = null)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		public static T Add<T>(GameObject g, Action<T> fill = null) where T : Component
		{
			T c = g.AddComponent<T>();
			if (fill != null) fill(c);
			return c;
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			return Add<Text>(UI(name, parent), t => t.text = text);
		}

		public static Image Image(string name, Transform parent, bool active = true)
		{
			return Add<Image>(UI(name, parent, active), i => i.sprite = Sprite(name));
		}

		/// A button whose onClick calls target.method, as set in the inspector.
		public static Button Button(string name, Transform parent, Object target = null, string method = "Click", bool active = true)
		{
			GameObject g = UI(name, parent, active);
			Image img = Add<Image>(g, i => i.sprite = Sprite(name));
			Button b = Add<Button>(g, x => x.targetGraphic = img);
			if (target != null) b.onClick.AddPersistentListener(target, method);
			return b;
		}

		/// Fills a serialized field by name, [SerializeField] protected ones included (as the inspector does).
		public static T Set<T>(T target, string field, object value) where T : Component
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, value); return target; }
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		}

		/// Fills the field where the component has one.
		public static void TrySet(Component target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
				if (t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly) != null) { Set(target, field, value); return; }
		}

		/// A button with its own script, whose onClick calls the script's method (Click by default).
		public static Button Button<T>(string name, Transform parent, Action<T> fill = null, string method = "Click") where T : MonoBehaviour
		{
			Button b = Button(name, parent);
			b.onClick.AddPersistentListener(Add(b.gameObject, fill), method);
			return b;
		}

		public static Sprite Sprite(string name) { return new Sprite { name = name }; }
		public static Sprite[] Sprites(params string[] names) { return Array.ConvertAll(names, Sprite); }
		public static TextAsset TextAsset(string name, string text) { return new TextAsset(text) { name = name }; }

		/// Builds a prefab: made like scene objects, then kept out of the scene as an asset.
		public static GameObject Prefab(string name, Action<GameObject> build, bool ui = true)
		{
			GameObject g = ui ? UI(name) : Obj(name);
			build(g);
			return Engine.MakePrefab(g);
		}
	}
}
