// Stand-in for the game's server and for the country look-up service (neither can be reached here):
// a small HTTP program on loopback that answers the routes HTTPClient, DownloadNewAssets and
// CountryUtils call, from what it was sent. Start: dotnet run --project stubs/GameServer -- [port] [data folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		public const string Salt = "SIGNATURE_SALT_PLACEHOLDER";

		readonly HttpListener listener = new HttpListener();
		readonly object sync = new object();
		readonly HashSet<string> tokens = new HashSet<string>();
		readonly HashSet<string> uids = new HashSet<string>();
		readonly Dictionary<string, string> saves = new Dictionary<string, string>();
		readonly Dictionary<string, Dictionary<string, string>> profiles = new Dictionary<string, Dictionary<string, string>>();
		// best score per race id and uid, with the user data sent along
		readonly Dictionary<(string hsid, string uid), (long score, string data)> scores = new Dictionary<(string, string), (long, string)>();

		public string DataFolder { get; }
		public string Address { get; }

		public Server(int port, string dataFolder)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			DataFolder = dataFolder;
			Address = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Address + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop() { listener.Close(); }

		public static void Main(string[] args)
		{
			var port = args.Length > 0 ? int.Parse(args[0]) : 3754;
			var data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
			var server = new Server(port, data);
			Console.WriteLine("game server stand-in on " + server.Address);
			Thread.Sleep(Timeout.Infinite);
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(context); }
				catch (Exception e) { try { Reply(context, 500, Json(new { error = e.Message })); } catch (Exception) { } }
			}
		}

		void Answer(HttpListenerContext context)
		{
			var path = context.Request.Url.AbsolutePath;
			if (path == "/json")
			{
				Reply(context, 200, Json(LookUpCountry(context.Request.RemoteEndPoint.Address.ToString())));
				return;
			}
			if (path.StartsWith("/assets/"))
			{
				var file = Path.Combine(DataFolder, "assets", Path.GetFileName(path));
				if (File.Exists(file)) Reply(context, 200, File.ReadAllBytes(file));
				else Reply(context, 404, Json(new { error = "no such asset" }));
				return;
			}
			var form = ReadForm(context.Request);
			string uid = Field(form, "uid");
			lock (sync)
			{
				if (path == "/api/token")
				{
					var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
					tokens.Add(token);
					Reply(context, 200, Json(new { token }));
					return;
				}
				var given = Field(form, "_token");
				if (uid == null || given == null || !tokens.Contains(given) || Field(form, "_signature") != Md5(given + ":" + Salt))
				{
					Reply(context, 403, Json(new { error = "wrong signature" }));
					return;
				}
				object answer;
				switch (path)
				{
					case "/api/register": answer = new { new_uid = uids.Add(uid) }; break;
					case "/api/save": saves[uid] = Field(form, "payload"); answer = new { save = true }; break;
					case "/api/load": answer = new { payload = saves.GetValueOrDefault(uid) }; break;
					case "/api/profile":
						profiles[uid] = form.Where(f => !f.Key.StartsWith("_")).ToDictionary(f => f.Key, f => f.Value);
						answer = new { save = true };
						break;
					case "/api/highscorePush":
						var key = (Field(form, "hsid") ?? "", uid);
						var score = long.Parse(Field(form, "highscore"));
						if (!scores.TryGetValue(key, out var old) || old.score < score) scores[key] = (score, Field(form, "data"));
						answer = new { save = true };
						break;
					case "/api/highscore": answer = Ranking(uid, null); break;
					case "/api/highscoreFacebook":
						var ids = (Field(form, "ids") ?? "").Trim('[', ']').Split(',').Select(i => i.Trim().Trim('"')).ToHashSet();
						answer = Ranking(uid, ids);
						break;
					case "/api/ping": answer = new { updates = TakePings(uid) }; break;
					case "/api/assets":
						var folder = Path.Combine(DataFolder, "assets");
						var files = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).Select(f => "/assets/" + Path.GetFileName(f)).ToArray() : new string[0];
						answer = new { update = files };
						break;
					default: Reply(context, 404, Json(new { error = "no such route" })); return;
				}
				Reply(context, 200, Json(answer));
			}
		}

		// Best score per uid, highest first; uids limits the board to those users (or their facebook ids).
		object Ranking(string uid, HashSet<string> ids)
		{
			var best = scores.Where(s => ids == null || ids.Contains(s.Key.uid) || ids.Contains(profiles.GetValueOrDefault(s.Key.uid)?.GetValueOrDefault("facebookID") ?? ""))
				.GroupBy(s => s.Key.uid)
				.Select(g => g.OrderByDescending(s => s.Value.score).First())
				.OrderByDescending(s => s.Value.score).ToList();
			var rows = best.Select((s, i) => new Dictionary<string, object> { { "rank", i + 1 }, { "highscore", s.Value.score }, { "data", Parse(s.Value.data) } }).ToList();
			var own = best.FindIndex(s => s.Key.uid == uid);
			return new { highscores = rows, highscore = new { rank = own + 1, highscore = own < 0 ? 0 : best[own].Value.score } };
		}

		// The queue of server messages for a uid: lines "action<TAB>json arguments" in ping/<uid>.txt, handed out once.
		List<string[]> TakePings(string uid)
		{
			var file = Path.Combine(DataFolder, "ping", uid + ".txt");
			if (!File.Exists(file)) return new List<string[]>();
			var lines = File.ReadAllLines(file).Where(l => l.Contains('\t')).Select(l => l.Split('\t', 2)).ToList();
			File.Delete(file);
			return lines;
		}

		// Places an address through the table countries.txt: lines "address prefix|country|countryCode|city".
		object LookUpCountry(string address)
		{
			var file = Path.Combine(DataFolder, "countries.txt");
			var row = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('|')).FirstOrDefault(r => r.Length == 4 && address.StartsWith(r[0])) : null;
			if (row == null) return new { status = "fail", message = "unknown address", query = address };
			return new { status = "success", country = row[1], countryCode = row[2], city = row[3], query = address };
		}

		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			var fields = new Dictionary<string, string>();
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			var type = request.ContentType ?? "";
			if (type.StartsWith("multipart/form-data"))
			{
				var boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
				foreach (var part in body.Split(boundary))
				{
					var nameAt = part.IndexOf("name=\"");
					var bodyAt = part.IndexOf("\r\n\r\n");
					if (nameAt < 0 || bodyAt < 0) continue;
					var name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
					fields[name] = part.Substring(bodyAt + 4).TrimEnd('\r', '\n');
				}
				return fields;
			}
			foreach (var pair in (body + "&" + request.Url.Query.TrimStart('?')).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				var kv = pair.Split('=', 2);
				fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			return fields;
		}

		static string Field(Dictionary<string, string> form, string name) { return form.TryGetValue(name, out var v) ? v : null; }

		static object Parse(string json)
		{
			try { return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize<JsonElement>(json); }
			catch (JsonException) { return json; }
		}

		static string Md5(string text) { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant(); }

		static byte[] Json(object value) { return JsonSerializer.SerializeToUtf8Bytes(value); }

		static void Reply(HttpListenerContext context, int status, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
