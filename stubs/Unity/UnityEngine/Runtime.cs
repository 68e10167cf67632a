// Stand-in for Unity's services: Input, Application, Debug, PlayerPrefs (a file under the data folder), Screen,
// SystemInfo, Camera, Canvas, renderers, particles, GUI, audio (prints `bgm:` / `se:` lines), Animator, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityStandIn;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Return, Space, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, S, W, Backspace }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition;

		/// The player sets what is pressed for this frame; EndFrame clears the one-frame edges.
		public static void PressKey(KeyCode k) { held.Add(k); down.Add(k); }
		public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
		public static void SetMouse(int button, bool pressed, Vector3 pos)
		{
			mousePosition = pos;
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}
		/// Touches also move mouse button 0, as Unity simulates the mouse with touches.
		public static void SetTouches(params Touch[] t)
		{
			touchList = new List<Touch>(t);
			if (t.Length > 0) SetMouse(0, t[0].phase != TouchPhase.Ended && t[0].phase != TouchPhase.Canceled, t[0].position);
		}
		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
			touchList.Clear();
		}
		internal static void Reset() { EndFrame(); held.Clear(); for (int i = 0; i < 3; i++) mouseHeld[i] = false; }

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int i) { return touchList[i]; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel { get { return Engine.SceneNames.IndexOf(loadedLevelName); } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string version = "1.0.0";
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "slime-player");
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static void LoadLevel(int index) { Engine.LoadScene(Engine.SceneNames[index]); }
		/// <summary>
		/// Only prints the address, where Unity opens it in the system browser or the registered
		/// handler.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("url: " + url); }
		public static void Quit() { Engine.Print("quit"); Engine.Quit = true; }
		public static void CaptureScreenshot(string file)
		{
			Directory.CreateDirectory(persistentDataPath);
			// Writes a blank white PNG no larger than 64 by 64 pixels under persistentDataPath.
			// Unity instead captures the rendered screen at its full size.
			File.WriteAllBytes(Path.Combine(persistentDataPath, file), Screenshot.BlankPng(Screen.width, Screen.height));
			Engine.Print("screenshot: " + file);
		}
	}

	public static class Screenshot
	{
		/// A blank white PNG of the given size (the stand-in has no renderer).
		public static byte[] BlankPng(int w, int h)
		{
			w = Math.Max(1, Math.Min(w, 64)); h = Math.Max(1, Math.Min(h, 64));
			var raw = new MemoryStream();
			for (int y = 0; y < h; y++) { raw.WriteByte(0); for (int x = 0; x < w * 3; x++) raw.WriteByte(255); }
			var z = new MemoryStream();
			using (var d = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(d);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new MemoryStream();
			WriteBE(ihdr, w); WriteBE(ihdr, h); ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray()); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteBE(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteBE(s, data.Length);
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(t, 0, 4); s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			foreach (byte b in Concat(t, data)) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1; }
			WriteBE(s, (int)~crc);
		}
		static IEnumerable<byte> Concat(byte[] a, byte[] b) { foreach (byte x in a) yield return x; foreach (byte x in b) yield return x; }
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;
		/// <summary>
		/// Log and LogWarning print only when Engine.LogInfo is set, whereas Unity logs them every
		/// time.
		/// </summary>
		public static void Log(object m) { if (Engine.LogInfo) Engine.Print("log: " + m); }
		public static void LogWarning(object m) { if (Engine.LogInfo) Engine.Print("warning: " + m); }
		public static void LogError(object m) { Engine.Print("error: " + m); }
		public static void LogException(Exception e) { Engine.LogException(e, "LogException"); }
		public static void Assert(bool c) { if (!c) LogError("Assertion failed"); }
		public static void Assert(bool c, object m) { if (!c) LogError("Assertion failed: " + m); }
	}

	/// Saved settings: a plain key=value file under Application.persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (data != null && loadedFrom == FilePath) return data;
				data = new Dictionary<string, string>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('=');
						if (i > 0) data[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return data;
			}
		}
		static void Set(string k, string v) { Data[k] = v; Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var sb = new StringBuilder();
			foreach (var p in Data) sb.Append(Uri.EscapeDataString(p.Key)).Append('=').Append(Uri.EscapeDataString(p.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}
		public static bool HasKey(string k) { return Data.ContainsKey(k); }
		public static void DeleteKey(string k) { Data.Remove(k); Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
		public static void SetInt(string k, int v) { Set(k, v.ToString()); }
		public static void SetFloat(string k, float v) { Set(k, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string k, string v) { Set(k, v ?? ""); }
		public static int GetInt(string k) { return GetInt(k, 0); }
		/// <summary>
		/// All values share one string table, so after SetString("k","5") GetInt("k") gives 5.
		/// Unity keeps each key's type and would give the default here.
		/// </summary>
		public static int GetInt(string k, int d) { string v; int r; return Data.TryGetValue(k, out v) && int.TryParse(v, out r) ? r : d; }
		public static float GetFloat(string k) { return GetFloat(k, 0); }
		public static float GetFloat(string k, float d) { string v; float r; return Data.TryGetValue(k, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : d; }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { string v; return Data.TryGetValue(k, out v) ? v : d; }
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "StandIn Phone";
		public static string operatingSystem = "Android OS 6.0 / API-23";
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// Returns any Camera that is found, with no check of the MainCamera tag that Unity's
		/// Camera.main requires.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		/// Screen pixels to world units: the screen's middle is the origin, orthographicSize is half its height.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = orthographicSize * 2 / Screen.height;
			return new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z) + transform.position;
		}
	}
	public class Canvas : Behaviour { public Camera worldCamera; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class GUI
	{
		static readonly List<string> shown = new List<string>();
		static string clicked;
		/// The labels of the OnGUI buttons drawn in the last frame.
		public static List<string> Buttons = new List<string>();
		/// The player clicks an OnGUI button by its label; it answers true on the next OnGUI pass.
		public static void Click(string label) { clicked = label; }
		internal static void Begin() { Buttons = new List<string>(shown); shown.Clear(); }
		/// <summary>
		/// The Rect is ignored, so a button counts as clicked only by its label through Click.
		/// Unity tests the mouse against the rectangle instead.
		/// </summary>
		public static bool Button(Rect r, string text)
		{
			shown.Add(text);
			if (clicked != text) return false;
			clicked = null;
			return true;
		}
	}

	// ---- audio ----
	public class AudioClip : Object
	{
		public float length = 1f;
		public static AudioClip Create(string name) { return new AudioClip { name = name }; }
	}
	public class AudioListener : Behaviour
	{
		static float level = 1f;
		/// The master volume; a change is printed (`audio: volume`).
		public static float volume { get { return level; } set { if (value != level) Engine.Print("audio: volume " + value); level = value; } }
		public static bool pause;
	}
	/// Prints what it is asked to play: `bgm:` for clips whose name starts with bgm, else `se:`.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;
		internal static bool playedThisFrame;
		public bool isPlaying { get { return playing && (loop || clip == null || Time.time - startedAt < clip.length); } }
		string Kind { get { return clip != null && clip.name.StartsWith("bgm") ? "bgm" : "se"; } }
		void Say(string what) { Engine.Print(Kind + ": " + what + " " + (clip == null ? "(none)" : clip.name) + (what == "play" ? " volume " + volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + (loop ? " loop" : "") : "")); }
		public void Play() { playing = true; startedAt = Time.time; playedThisFrame = true; Say("play"); }
		/// <summary>
		/// Ignores the delay and plays at once, where Unity starts the clip after d seconds.
		/// </summary>
		public void PlayDelayed(float d) { Play(); }
		public void Stop() { if (playing) Say("stop"); playing = false; time = 0; }
		public void Pause() { if (playing) Say("pause"); playing = false; }
	}

	// ---- animation ----
	public struct AnimatorStateInfo
	{
		internal string state;
		internal float start, length;
		public bool IsName(string n) { return n == state || n == "Base." + state || n == "Base Layer." + state; }
		public float normalizedTime { get { return (Time.time - start) / length; } }
	}
	/// Records the state it is told to play; the state's normalizedTime grows with time (one second a loop).
	public class Animator : Behaviour
	{
		public float speed = 1f;
		[NonSerialized] string state = "Idle";
		[NonSerialized] float since;
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		/// <summary>
		/// Uses string.GetHashCode, so the values differ from Unity's hashes and, on .NET Core, can
		/// change from one process to the next.
		/// </summary>
		public static int StringToHash(string n) { int h = n.GetHashCode() & 0x7fffffff; names[h] = n; return h; }
		public void Play(string n) { Play(n, -1, 0f); }
		public void Play(string n, int layer) { Play(n, layer, 0f); }
		/// <summary>
		/// The layer and the normalized start time t are ignored, where Unity begins the state at
		/// t.
		/// </summary>
		public void Play(string n, int layer, float t) { state = n.StartsWith("Base Layer.") ? n.Substring(11) : n; since = Time.time; }
		public void Play(int hash) { Play(hash, -1, 0f); }
		public void Play(int hash, int layer) { Play(hash, layer, 0f); }
		public void Play(int hash, int layer, float t) { string n; Play(names.TryGetValue(hash, out n) ? n : hash.ToString(), layer, t); }
		/// <summary>
		/// The length is fixed at one second and speed is never applied, so normalizedTime ignores
		/// the clip length and playback speed that Unity uses.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state, start = since, length = 1f }; }
		public void SetBool(string n, bool v) { parameters[n] = v; }
		public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && (bool)v; }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) ? (float)v : 0; }
	}

	// ---- network ----
	/// An HTTP request on the machine's own HttpClient; isDone turns true when the answer is in.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		string body = "", err;
		public readonly string url;
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null) req.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (var h in headers)
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					HttpResponseMessage res = await client.SendAsync(req);
					body = await res.Content.ReadAsStringAsync();
					if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
				catch (Exception e) { err = e.GetBaseException().Message; }
			});
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return body; } }
		public string error { get { return err; } }
		/// Blocks until the answer is in (the player waits for it between frames).
		public void WaitDone() { task.Wait(); }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}
}

namespace UnityEngine.SceneManagement
{
	// the game names the namespace; it loads scenes through Application.LoadLevel
	class Namespace { }
}
