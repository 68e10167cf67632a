// The player: plays Unity's part for the game. It loads a scene by building its objects (Scenes/), runs frames,
// feeds taps, flicks, keys and clicks, and prints what the game does and what the screens show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

namespace SlimePlayer
{
	public class Player
	{
		public string Scene = "Splash";
		public string DataDir = Path.Combine(Environment.CurrentDirectory, "player-data");
		public string Server = "http://127.0.0.1:8765/api/v2/";
		public string Script;
		public readonly TextWriter Out;

		public Player(TextWriter output) { Out = output; }

		public static int Main(string[] args)
		{
			var p = new Player(Console.Out);
			for (int i = 0; i < args.Length; i++)
			{
				string v = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--scene": p.Scene = v; i++; break;
					case "--script": p.Script = v; i++; break;
					case "--data": p.DataDir = v; i++; break;
					case "--server": p.Server = v; i++; break;
					case "--stage": p.Stage = v; i++; break;
					case "--seed": p.Seed = int.Parse(v); i++; break;
					default: Console.Error.WriteLine("usage: player [--scene NAME] [--script FILE] [--data DIR] [--server URL] [--stage NO-ID] [--seed N]"); return 2;
				}
			}
			p.Start();
			p.Run(p.Script == null ? Console.In : new StreamReader(p.Script));
			return 0;
		}

		/// The seed of UnityEngine.Random (0: a new one each launch).
		public int Seed;

		/// Chapter and stage (1-based, "2-3") given to a scene started with --scene.
		public string Stage;

		/// Starts the game as a phone launches the app: a fresh process state, then the first scene.
		public void Start()
		{
			ResetStatics(typeof(SystemManagerSingleton).Assembly);
			Engine.Reset();
			Engine.Out = Out;
			UnityEngine.Random.InitState(Seed != 0 ? Seed : Environment.TickCount);
			Engine.SceneNames = new List<string>(Scenes.Names);
			Engine.SceneBuilder = Scenes.Build;
			Application.persistentDataPath = DataDir;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Garvevik.ServerManager.ServerURL = Server.EndsWith("/") ? Server : Server + "/";
			Ringer("normal");
			Scenes.Assets();
			if (Stage != null)
			{
				string[] s = Stage.Split('-');
				SystemManagerSingleton.stageNo = int.Parse(s[0]) - 1;
				SystemManagerSingleton.stageId = int.Parse(s[1]) - 1;
			}
			Engine.LoadNow(Scene);
		}

		/// A launch starts with the statics as the program declares them (as a new process would): their first
		/// values are kept before any game code runs and given back at each launch, collections as fresh copies.
		static List<KeyValuePair<FieldInfo, object>> initial;
		static void ResetStatics(Assembly a)
		{
			if (initial == null)
			{
				initial = new List<KeyValuePair<FieldInfo, object>>();
				foreach (Type t in a.GetTypes())
				{
					if (t.IsGenericTypeDefinition) continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
					if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>))
						initial.Add(new KeyValuePair<FieldInfo, object>(t.BaseType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic), null));
				}
			}
			foreach (var p in initial) p.Key.SetValue(null, Fresh(p.Value));
		}

		static object Fresh(object v)
		{
			if (v is Array) return ((Array)v).Clone();
			if (v is System.Collections.ICollection && v.GetType().GetConstructor(new[] { v.GetType() }) != null)
				return Activator.CreateInstance(v.GetType(), v);
			if (v is System.Collections.ICollection && v.GetType().GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(v.GetType());
			return v;
		}

		/// Reads commands until quit or the end of the input.
		public void Run(TextReader input)
		{
			string line;
			while (!Engine.Quit && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line == "" || line.StartsWith("#")) continue;
				if (!Do(line)) break;
			}
		}

		public void Run(string commands) { Run(new StringReader(commands)); }

		/// Runs frames for the given seconds of game time.
		public void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
			for (int i = 0; i < frames && !Engine.Quit; i++) Engine.Step();
		}

		static readonly Vector2 Middle = new Vector2(360, 640);

		public bool Do(string line)
		{
			string[] w = line.Split(new[] { ' ' }, 2);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			switch (w[0])
			{
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "click": Click(arg); break;
				case "flick": Flick(arg); break;
				case "tap": Tap(); break;
				case "key": Key(arg); break;
				case "drag": Drag(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "pause": Engine.SendToAll("OnApplicationPause", true); Engine.Step(); break;
				case "resume": Engine.SendToAll("OnApplicationPause", false); Engine.Step(); break;
				case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
				case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "show": Show(); break;
				case "ringer": Ringer(arg); break;
				case "install": Install(arg); break;
				case "quit": return false;
				default: Out.WriteLine("unknown command: " + line); break;
			}
			return !Engine.Quit;
		}

		/// Pointer down, up and click on the named object (its Button's onClick runs if interactable), then a frame.
		public void Click(string name)
		{
			if (GUI.Buttons.Contains(name)) { GUI.Click(name); Engine.Step(); return; }  // an OnGUI button by its label
			GameObject g = GameObject.Find(name);
			if (g == null)
			{
				Out.WriteLine("click: no active object " + name);
				return;
			}
			var e = new PointerEventData { position = Middle, pressPosition = Middle };
			Input.SetMouse(0, true, Middle);
			foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
			foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
			foreach (IPointerClickHandler h in g.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
			Engine.Step();
			Input.SetMouse(0, false, Middle);
			Engine.Step();
		}

		public void Tap()
		{
			Input.SetTouches(new Touch { position = Middle, phase = TouchPhase.Began });
			Engine.Step();
			Input.SetTouches(new Touch { position = Middle, phase = TouchPhase.Ended });
			Engine.Step();
		}

		public void Flick(string dir)
		{
			Vector2 d = dir == "up" ? Vector2.up : dir == "down" ? Vector2.down : dir == "left" ? Vector2.left : Vector2.right;
			Input.SetTouches(new Touch { position = Middle, phase = TouchPhase.Began });
			Engine.Step();
			Input.SetTouches(new Touch { position = Middle + d * 200, deltaPosition = d * 200, phase = TouchPhase.Moved });
			Engine.Step();
			Input.SetTouches(new Touch { position = Middle + d * 200, phase = TouchPhase.Ended });
			Engine.Step();
		}

		public void Key(string name)
		{
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), name);
			Input.PressKey(k);
			Engine.Step();
			Input.ReleaseKey(k);
			Engine.Step();
		}

		/// The mouse held and moved by dx pixels over a few frames, then released.
		public void Drag(float dx)
		{
			int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(dx) / 40));
			Vector3 p = new Vector3(Middle.x, Middle.y, 0);
			Input.SetMouse(0, true, p);
			Engine.Step();
			for (int i = 0; i < steps; i++)
			{
				p.x += dx / steps;
				Input.SetMouse(0, true, p);
				Engine.Step();
			}
			Input.SetMouse(0, false, p);
			Engine.Step();
		}

		/// The phone's ringer (normal, vibrate, silent) and headset, as the Android bridge reports them.
		public void Ringer(string mode)
		{
			int m = mode == "silent" ? 0 : mode == "vibrate" ? 1 : 2;
			AndroidJavaObject.Answers["jp.co.dortedor.chogeplugin.Bridge.GetRingerMode"] = m;
			AndroidJavaObject.Answers["jp.co.dortedor.chogeplugin.Bridge.GetCurrentRingerModeRealtime"] = m;
			AndroidJavaObject.Answers["jp.co.dortedor.chogeplugin.Bridge.GetHeadsetMode"] = 1;
		}

		/// An app installed on the phone, as the package manager lists it (e.g. com.twitter.android).
		public void Install(string package)
		{
			const string apps = "android.app.Activity.getPackageManager.getInstalledApplications";
			AndroidJavaObject.Answers[apps + ".size"] = 1;
			AndroidJavaObject.Answers[apps + ".get.packageName"] = package;
		}

		/// Prints the scene, every active Text and the board.
		public void Show()
		{
			Out.WriteLine("scene: " + Application.loadedLevelName);
			foreach (GameObject g in Engine.Live())
				if (g.transform.parent == null) ShowTexts(g.transform, "");
			Board.Show(Out);
			Out.Flush();
		}

		void ShowTexts(Transform t, string path)
		{
			if (!t.gameObject.activeInHierarchy) return;
			path = path == "" ? t.gameObject.name : path + "/" + t.gameObject.name;
			Text text = t.gameObject.GetComponent<Text>();
			if (text != null && text.isActiveAndEnabled && text.color.a > 0) Out.WriteLine("text: " + path + ": " + text.text.Replace("\n", "\\n"));
			for (int i = 0; i < t.childCount; i++) ShowTexts(t.GetChild(i), path);
		}
	}
}
