// Stand-in for the game's server, which is not part of this project: an HTTP server on 127.0.0.1 (a free port)
// serving the config file (config/{namespace}/{platform}.json) and the /api/ endpoints the client calls.
// Parameters come as URLRequest sends them: in the query string, and the POST-only ones in a form body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer {
	public sealed class StandInServer {
		readonly HttpListener _listener;
		readonly World _world;

		/// <summary>The server's address, e.g. "http://127.0.0.1:PORT/": the value for Core.Config.API_Config_Base_URL.</summary>
		public string BaseUrl { get; private set; }

		StandInServer(HttpListener listener, string baseUrl, MasterData data) {
			_listener = listener;
			BaseUrl = baseUrl;
			_world = new World(data, baseUrl);
			new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
		}

		/// <summary>Starts a server on a free port of 127.0.0.1 with the master data file beside this assembly.</summary>
		public static StandInServer Start() {
			MasterData data = MasterData.Load(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "GameServer.data.json"));
			for (int attempt = 0; ; attempt++) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				string baseUrl = "http://127.0.0.1:" + port + "/";
				var listener = new HttpListener();
				listener.Prefixes.Add(baseUrl);
				try {
					listener.Start();
				} catch (HttpListenerException) {
					listener.Close();
					if (attempt < 5) continue;
					throw;
				}
				Console.WriteLine("Game server stand-in listening on " + baseUrl);
				return new StandInServer(listener, baseUrl, data);
			}
		}

		void Serve() {
			while (true) {
				HttpListenerContext context = _listener.GetContext();
				try {
					Answer(context);
				} catch (Exception e) {
					Console.Error.WriteLine("Game server stand-in: " + e);
					Write(context.Response, 500, "text/plain", e.Message);
				}
			}
		}

		void Answer(HttpListenerContext context) {
			string path = context.Request.Url.AbsolutePath;
			var param = ParseQuery(context.Request.Url.Query);
			if (context.Request.HasEntityBody) {
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) {
					foreach (var pair in ParseQuery(reader.ReadToEnd())) param[pair.Key] = pair.Value;
				}
			}
			Dictionary<string, object> reply = null;
			lock (_world) {
				if (path.StartsWith("/config/") && path.EndsWith(".json")) reply = _world.Config();
				else if (path.StartsWith("/api/")) reply = _world.Handle(path.Substring(5), param);
			}
			if (reply == null) Write(context.Response, 404, "text/plain", "Not found: " + path);
			else Write(context.Response, 200, "application/json", JsonSerializer.Serialize(reply));
		}

		static Dictionary<string, string> ParseQuery(string query) {
			var result = new Dictionary<string, string>();
			foreach (string pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				result[Unescape(key)] = Unescape(value);
			}
			return result;
		}

		static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		static void Write(HttpListenerResponse response, int status, string contentType, string body) {
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			response.StatusCode = status;
			response.ContentType = contentType + "; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
