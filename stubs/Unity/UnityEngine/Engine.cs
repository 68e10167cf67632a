// Stand-in for the Unity engine's player loop: the lifecycle messages (called by name through reflection),
// coroutines, Invoke, Instantiate with Unity's serialization semantics, Destroy at the end of the frame,
// scene loading, Find/FindObjectOfType. The host program (player/) builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public class Invocation
	{
		internal MonoBehaviour target; internal string method; internal float at, repeat;
	}

	public static class Engine
	{
		/// Where everything the engine prints goes (the console, or a test's writer).
		public static TextWriter Out = Console.Out;
		/// Builds the objects of a scene named in SceneNames.
		public static Action<string> SceneBuilder = n => { };
		/// The scene names in build order (Application.loadedLevel is an index into it).
		public static List<string> SceneNames = new List<string>();
		public static float FrameTime = 1f / 60f;
		public static bool Quit;
		public static bool LogInfo;
		public static int frameCount;

		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static int suspended;
		static string pendingScene;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// Forgets every object and clock: a fresh engine (tests start each case with it).
		public static void Reset()
		{
			foreach (GameObject g in objects)  // what a script still holds of the last run is gone (Unity's null)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			suspended = 0; pendingScene = null; Quit = false; frameCount = 0;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Input.Reset(); Application.loadedLevelName = ""; AudioListener.volume = 1; AndroidJavaObject.Answers.Clear();
			Social.Active = null; GooglePlayGames.PlayGamesPlatform.instance = null; LobiRec.Reset();
		}

		public static void Print(string line) { Out.WriteLine(line); Out.Flush(); }

		internal static void Register(GameObject g) { objects.Add(g); }
		public static List<GameObject> Live() { objects.RemoveAll(g => g.destroyed); return new List<GameObject>(objects.FindAll(g => !g.isAsset)); }

		// ---- building: scene setups and prefabs ----
		/// While building, no lifecycle message runs; EndBuild wakes every active object made meanwhile.
		public static void BeginBuild() { suspended++; }
		public static void EndBuild()
		{
			if (--suspended > 0) return;
			foreach (GameObject g in Live())
				if (g.transform.parent == null) Activate(g);
		}
		/// Marks a built hierarchy as an asset (a prefab): outside the scene, never found, never run.
		public static GameObject MakePrefab(GameObject g)
		{
			g.isAsset = true;
			foreach (Transform c in g.transform.children) MakePrefab(c.gameObject);
			return g;
		}

		public static Component AddComponent(GameObject g, Type t)
		{
			Component c;
			if (typeof(Transform).IsAssignableFrom(t)) { c = (Component)Activator.CreateInstance(t); g.SetTransform((Transform)c); return c; }
			c = (Component)Activator.CreateInstance(t);
			c.go = g;
			g.components.Add(c);
			if (suspended == 0 && g.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.destroyed) return;
			if (!m.awoken) { m.awoken = true; Call(m, "Awake", null); }
			if (m.isEnabled && !m.onEnabled && m.go.activeInHierarchy && !m.destroyed) { m.onEnabled = true; Call(m, "OnEnable", null); }
		}

		static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) Wake(c);
			foreach (Transform ch in g.transform.children.ToArray()) Activate(ch.gameObject);
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null) continue;
				if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null); }
				StopCoroutines(m, x => true);
			}
			foreach (Transform ch in g.transform.children.ToArray())
				if (ch.gameObject.active) Deactivate(ch.gameObject);
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.active == value) return;
			bool was = g.activeInHierarchy;
			g.active = value;
			ActiveChanged(g, was);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (suspended > 0 || g.isAsset) return;
			bool now = g.activeInHierarchy;
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.isEnabled == value) return;
			b.isEnabled = value;
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || suspended > 0 || b.go == null || !b.go.activeInHierarchy) return;
			if (value) Wake(m);
			else if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null); }
		}

		// ---- messages ----
		static MethodInfo Method(Type t, string name)
		{
			string key = t.FullName + "::" + name;
			MethodInfo mi;
			if (methods.TryGetValue(key, out mi)) return mi;
			for (Type x = t; x != null && x != typeof(MonoBehaviour) && mi == null; x = x.BaseType)
				foreach (MethodInfo cand in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (cand.Name == name) { mi = cand; break; }
			methods[key] = mi;
			return mi;
		}

		/// Calls a script's method by name, as Unity sends a message; an exception is printed and swallowed.
		public static object Call(object target, string name, object[] args)
		{
			MethodInfo mi = Method(target.GetType(), name);
			if (mi == null) return null;
			ParameterInfo[] ps = mi.GetParameters();
			object[] a = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				a[i] = args != null && i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null));
			try { return mi.Invoke(target, a); }
			catch (TargetInvocationException e) { LogException(e.InnerException, target.GetType().Name + "." + name); return null; }
		}

		public static void LogException(Exception e, string where)
		{
			string trace = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Print("exception: " + where + ": " + e.GetType().Name + ": " + e.Message + " " + trace);
		}

		static void Broadcast(string name, object[] args, bool needStarted)
		{
			foreach (GameObject g in Live())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m == null || m.destroyed || !m.isEnabled || !m.awoken || (needStarted && !m.started)) continue;
					if (!g.activeInHierarchy) break;
					Call(m, name, args);
				}
			}
		}
		public static void SendToAll(string name, params object[] args) { Broadcast(name, args, false); }

		// ---- the frame ----
		/// Runs one frame: Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, OnGUI, then destroys and a scene load.
		public static void Step()
		{
			frameCount++;
			// Each frame advances Time.deltaTime and Time.time by the fixed FrameTime scaled by
			// timeScale (1/60 s at scale 1), whatever the wall clock did, while Unity measures the
			// real time between frames.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.unscaledDeltaTime = FrameTime;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;
			foreach (GameObject g in Live())
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && !m.started && m.awoken && m.isEnabled && g.activeInHierarchy && !m.destroyed) { m.started = true; Call(m, "Start", null); }
				}
			// FixedUpdate runs exactly once per frame here, with the same deltaTime as Update;
			// Unity runs it on its own fixed timestep, so it may run zero, one or several times in
			// a frame.
			Broadcast("FixedUpdate", null, true);
			Broadcast("Update", null, true);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.at > Time.time + 1e-4f || !invokes.Contains(inv)) continue;
				if (inv.repeat >= 0) inv.at += Math.Max(inv.repeat, FrameTime); else invokes.Remove(inv);
				if (inv.target && inv.target.isActiveAndEnabled) Call(inv.target, inv.method, null);
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.startFrame < frameCount && co.Ready()) Advance(co);
			coroutines.RemoveAll(c => c.done);
			Broadcast("LateUpdate", null, true);
			GUI.Begin();
			// OnGUI is sent once per frame; Unity sends it once per GUI event, so usually several
			// times per frame (layout, repaint and each input event).
			Broadcast("OnGUI", null, true);
			EndOfFrame();
			Input.EndFrame();
			// The game's sound guards compare the wall clock (10 ms): a frame that played a sound takes that long.
			if (AudioSource.playedThisFrame) { AudioSource.playedThisFrame = false; System.Threading.Thread.Sleep(11); }
		}

		public static void EndOfFrame()
		{
			DestroyDue();
			if (pendingScene != null)
			{
				string s = pendingScene; pendingScene = null;
				LoadNow(s);
				DestroyDue();  // what the new scene's Awake destroyed is gone before its first frame
			}
		}

		static void DestroyDue()
		{
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time + 1e-4f) { destroys.Remove(d); DestroyNow(d.Key); }
		}

		// ---- scenes ----
		internal static void LoadScene(string name) { pendingScene = name; }

		/// Loads a scene now: every object not kept is destroyed, the setup builds the scene, then OnLevelWasLoaded.
		public static void LoadNow(string name)
		{
			if (!SceneNames.Contains(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			foreach (GameObject g in Live())
				if (g.transform.parent == null && !g.kept) DestroyNow(g);
			Application.loadedLevelName = name;
			Print("scene: " + name);
			BeginBuild();
			try { SceneBuilder(name); }
			finally { EndBuild(); }
			Broadcast("OnLevelWasLoaded", new object[] { SceneNames.IndexOf(name) }, false);
		}

		// ---- destroy ----
		internal static void Destroy(Object o, float t)
		{
			if ((object)o == null) return;
			destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) Deactivate(g);
				Kill(g);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null)
				{
					if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null); }
					if (m.awoken) Call(m, "OnDestroy", null);
					StopCoroutines(m, x => true);
					CancelInvoke(m, null);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform ch in g.transform.children.ToArray()) Kill(ch.gameObject);
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.awoken && !m.destroyed) Call(m, "OnDestroy", null);
				if (m != null) { StopCoroutines(m, x => true); CancelInvoke(m, null); }
				c.destroyed = true;
			}
			g.destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g == null) return;
			if (g.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			g.kept = true;
		}

		// ---- find ----
		internal static List<Object> FindObjectsOfType(Type t)
		{
			var l = new List<Object>();
			foreach (GameObject g in Live())
			{
				if (!g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) l.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && t.IsInstanceOfType(c)) l.Add(c);
			}
			return l;
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in Live())
					if (g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy)
					{
						Transform t = g.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Live().Find(g => g.name == name && g.activeInHierarchy);
		}

		// ---- coroutines and invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = method, startFrame = frameCount };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (!co.owner || co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e, co.owner.GetType().Name + " coroutine"); co.done = true; return; }
				if (!moved) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
				co.Wait(cur);
				co.startFrame = frameCount;
				return;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && which(c)) c.done = true;
		}

		internal static void Invoke(MonoBehaviour m, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = m, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour m, string method) { invokes.RemoveAll(i => i.target == (object)m && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour m, string method) { return invokes.Exists(i => i.target == (object)m && i.method == method); }

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// An original that is neither a GameObject nor a Component, such as a ScriptableObject
			// or a Material, comes back as the same instance rather than a copy; Unity clones such
			// objects too.
			if (src == null) return original;
			var map = new Dictionary<object, object>();
			suspended++;
			GameObject clone;
			try
			{
				clone = CloneTree(src, map);
				clone.name = src.name + "(Clone)";
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			finally { suspended--; }
			if (parent != null) clone.transform.SetParent(parent, false);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (suspended == 0) Activate(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			g.active = src.active; g.tag = src.tag; g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType());
					n.go = g;
					if (c is Behaviour) ((Behaviour)n).isEnabled = ((Behaviour)c).isEnabled;
					g.components.Add(n);
					map[c] = n;
				}
			foreach (Transform ch in src.transform.children)
			{
				GameObject cg = CloneTree(ch.gameObject, map);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
			return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, engineType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (v is UnityEngine.Events.UnityEventBase) return ((UnityEngine.Events.UnityEventBase)v).CloneWith(x => CopyValue(x, map));
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(t);
				CopyFields(v, n, map);
				return n;
			}
			// A field that refers to an instance of a class not marked [Serializable] ends up
			// pointing at the same instance in the original and the clone; Unity leaves such a
			// field out of the copy, so its clone keeps its own initial value instead of sharing.
			return v;
		}
	}
}

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int startFrame;
		object waitFor;
		float until;
		internal bool Runs(IEnumerator r) { return stack.Contains(r); }
		internal void Wait(object o)
		{
			waitFor = o;
			if (o is WaitForSeconds) until = Time.time + ((WaitForSeconds)o).seconds;
		}
		internal bool Ready()
		{
			if (waitFor is WaitForSeconds) return Time.time + 1e-4f >= until;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor is WWW) { ((WWW)waitFor).WaitDone(); return true; }  // the player waits for the answer between frames
			// Any other yielded value resumes on the next frame, after Update; Unity treats
			// end-of-frame and fixed-update waits differently, resuming them at the end of the
			// same frame or after the next physics step.
			return true;
		}
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static int frameCount { get { return UnityStandIn.Engine.frameCount; } }
	}
}
