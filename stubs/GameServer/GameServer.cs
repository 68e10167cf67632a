// Stand-in for the game's HTTP server (the Garvevik API under api/v2/): a small server on 127.0.0.1 that keeps
// its users in memory and works out each answer from the request. A request is a JSON object (POST); an answer
// is a JSON object, with an HTTP error status and {message, result_code, url, url_flg, url_button, cancel_button,
// show_alert, application_flg} for an error. With a maintenance message set, status checks answer that error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		public class Maintenance
		{
			public string message, url = "", url_button = "", cancel_button = "", result_code = "503";
			public bool url_flg, show_alert;
		}

		class User { public string id, uuid, name = ""; }

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, User> byUuid = new Dictionary<string, User>();
		readonly Dictionary<string, User> byId = new Dictionary<string, User>();
		readonly Random random = new Random();
		readonly TextWriter log;
		public readonly int Port;
		/// Set to answer status checks with a maintenance error; null for normal service.
		public volatile Maintenance Down;
		public readonly List<string> Requests = new List<string>();

		public Server(int port, TextWriter log)
		{
			Port = port;
			this.log = log;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public string ApiBase { get { return "http://127.0.0.1:" + Port + "/api/v2/"; } }

		/// A free port on the loopback interface (for tests).
		public static int FreePort()
		{
			var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		public Server Start()
		{
			listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
			return this;
		}

		public void Dispose() { try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { } }

		void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); }
				catch (Exception) { return; }
				try { Serve(c); }
				catch (Exception e) { Reply(c, 500, new Dictionary<string, object> { { "message", e.Message }, { "result_code", "500" } }); }
			}
		}

		void Serve(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath.TrimStart('/');
			if (path == "kiyaku" || path == "copyright" || path == "store/review")
			{
				byte[] page = Encoding.UTF8.GetBytes("<html><body>" + path + "</body></html>");
				c.Response.ContentType = "text/html";
				c.Response.OutputStream.Write(page, 0, page.Length);
				c.Response.Close();
				return;
			}
			string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
			JsonElement req = body.Trim() == "" ? default(JsonElement) : JsonDocument.Parse(body).RootElement;
			string api = path.StartsWith("api/v2/") ? path.Substring(7) : path;
			lock (Requests) Requests.Add(api);
			int status; Dictionary<string, object> answer;
			lock (byUuid) Answer(api, req, c.Request.Headers["X-Garvevik-Secret"] ?? "", out status, out answer);
			if (log != null) { log.WriteLine("server: " + api + " -> " + status + " " + JsonSerializer.Serialize(answer, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })); log.Flush(); }
			Reply(c, status, answer);
		}

		static string Str(JsonElement req, string key)
		{
			JsonElement v;
			if (req.ValueKind != JsonValueKind.Object || !req.TryGetProperty(key, out v)) return "";
			return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
		}

		static Dictionary<string, object> Ok(params object[] kv)
		{
			var d = new Dictionary<string, object> { { "result_code", 0 } };
			for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}

		static Dictionary<string, object> Error(string message, string code)
		{
			return new Dictionary<string, object> { { "message", message }, { "result_code", code }, { "url", "" }, { "url_flg", false }, { "url_button", "" }, { "cancel_button", "" }, { "show_alert", false }, { "application_flg", false } };
		}

		void Answer(string api, JsonElement req, string secret, out int status, out Dictionary<string, object> answer)
		{
			status = 200;
			User user;
			byId.TryGetValue(Str(req, "user_id"), out user);
			switch (api)
			{
				case "game/signup":
					{
						string uuid = Str(req, "uuid");
						if (uuid == "") { status = 400; answer = Error("bad uuid", "400"); return; }
						User u;
						if (byUuid.TryGetValue(uuid, out u)) { answer = Ok("result_code", 1, "user_id", u.id); return; }
						string id;
						do id = random.Next(100000000, 999999999).ToString(); while (byId.ContainsKey(id));
						u = new User { id = id, uuid = uuid };
						byUuid[uuid] = u; byId[id] = u;
						answer = Ok("user_id", id);
						return;
					}
				case "game/status_check":
					{
						Maintenance m = Down;
						if (m != null)
						{
							status = 503;
							answer = Error(m.message, m.result_code);
							answer["url"] = m.url; answer["url_flg"] = m.url_flg; answer["url_button"] = m.url_button;
							answer["cancel_button"] = m.cancel_button; answer["show_alert"] = m.show_alert;
							return;
						}
						answer = Ok("user_id", Str(req, "user_id"));
						return;
					}
				case "review":
					answer = Ok("url", "http://127.0.0.1:" + Port + "/store/review");
					return;
				case "payment/start":
				case "payment/cancel":
				case "payment/finish":
					status = 402;
					answer = Error("购买功能不可用。", "402");
					return;
			}
			if (user == null) { status = 406; answer = Error("未注册的用户。", "406"); return; }
			switch (api)
			{
				case "player/load": answer = Ok("player", new Dictionary<string, object> { { "user_id", user.id }, { "name", user.name } }); return;
				case "player/name": user.name = Str(req, "player.name"); answer = Ok("player", new Dictionary<string, object> { { "name", user.name } }); return;
				case "game/error_report": answer = Ok("error_code", Str(req, "error_code")); return;
				case "stage/start":
				case "stage/retry":
				case "stamina/heal":
					answer = Ok("player", JsonSerializer.Deserialize<Dictionary<string, object>>(req.GetProperty("player").GetRawText()));
					return;
				case "sns/posted_notify": answer = Ok("sns.type", Str(req, "sns.type")); return;
				case "relation/save":
					JsonElement rel = req.GetProperty("relation_data");
					answer = Ok("relation_code", user.id + "-" + Str(rel, "score"));
					return;
			}
			status = 404;
			answer = Error("no such api: " + api, "404");
		}

		static void Reply(HttpListenerContext c, int status, Dictionary<string, object> answer)
		{
			byte[] b = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
			c.Response.StatusCode = status;
			c.Response.ContentType = "application/json";
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}

		public static int Main(string[] args)
		{
			int port = 8765;
			Maintenance m = null;
			for (int i = 0; i < args.Length; i++)
			{
				string v = i + 1 < args.Length ? args[i + 1] : "";
				switch (args[i])
				{
					case "--port": port = int.Parse(v); i++; break;
					case "--maintenance": (m = m ?? new Maintenance()).message = v; i++; break;
					case "--url": (m = m ?? new Maintenance()).url = v; m.url_flg = v != ""; i++; break;
					case "--url-button": (m = m ?? new Maintenance()).url_button = v; i++; break;
					case "--cancel-button": (m = m ?? new Maintenance()).cancel_button = v; i++; break;
					case "--show-alert": (m = m ?? new Maintenance()).show_alert = true; break;
					default:
						Console.Error.WriteLine("usage: GameServer [--port N] [--maintenance MESSAGE [--url URL] [--url-button LABEL] [--cancel-button LABEL] [--show-alert]]");
						return 2;
				}
			}
			using (var s = new Server(port, Console.Out) { Down = m }.Start())
			{
				Console.WriteLine("server: listening on " + s.ApiBase + (m != null ? " (maintenance)" : ""));
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
