// Stand-in for Unity 4's WWW, WWWForm and AssetBundle (no engine here): real HTTP through System.Net.Http, file:// read from disk; completion is seen by the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		internal readonly Task<(byte[], string)> task;
		byte[] data;
		string err;
		bool done;
		AssetBundle bundle;
		string cacheFile;
		public string url { get; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			var post = form?.data; var type = form?.headers["Content-Type"];
			task = Task.Run(() => Fetch(url, post, type));
			Host.downloads.Add(this);
		}

		static async Task<(byte[], string)> Fetch(string url, byte[] post, string type)
		{
			try
			{
				if (url.StartsWith("file://")) return (File.ReadAllBytes(new Uri(url).LocalPath), null);
				var body = post == null ? null : new ByteArrayContent(post);
				body?.Headers.TryAddWithoutValidation("Content-Type", type);
				using var r = body == null ? await http.GetAsync(url) : await http.PostAsync(url, body);
				var bytes = await r.Content.ReadAsByteArrayAsync();
				return (bytes, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
			}
			catch (Exception e) { return (null, e.Message); }
		}

		internal bool Poll()
		{
			if (done || !task.IsCompleted) return done;
			(data, err) = task.Result; done = true;
			if (err == null && cacheFile != null) { Directory.CreateDirectory(Path.GetDirectoryName(cacheFile)); File.WriteAllBytes(cacheFile, data); }
			return true;
		}

		public bool isDone => done;
		/// <summary>
		/// Progress jumps from 0 to 1 when a poll sees the task finished; Unity reports values in
		/// between while data arrives.
		/// </summary>
		public float progress => done ? 1 : 0;
		public string error => err;
		public byte[] bytes => data ?? new byte[0];
		public string text => data == null ? "" : Encoding.UTF8.GetString(data);
		public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(data); return t; } }
		public AssetBundle assetBundle => bundle ??= done && err == null && data != null ? new AssetBundle { data = data } : null;
		/// <summary>
		/// Does nothing, so a request that is still running goes on; Unity's Dispose aborts a
		/// download in progress.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) => HttpUtility.UrlEncode(s);
		// The device's cache: each downloaded bundle is kept under the data folder by URL and version, and read from there once there.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var file = Path.Combine(Host.DataFolder, "Cache", Uri.EscapeDataString(url) + "." + version);
			return File.Exists(file) ? new WWW(new Uri(file).AbsoluteUri) : new WWW(url) { cacheFile = file };
		}
	}

	// Url-encoded fields, or multipart/form-data once binary data is added.
	public class WWWForm
	{
		const string Boundary = "StandInFormBoundary";
		readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
		public void AddField(string name, string value) => fields.Add((name, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		public void AddField(string name, int value) => AddField(name, value.ToString());
		public void AddBinaryData(string name, byte[] contents, string fileName = null, string mimeType = null) => fields.Add((name, contents, fileName ?? name + ".dat", mimeType ?? "application/octet-stream"));
		bool Multipart => fields.Any(f => f.file != null);
		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = Multipart ? "multipart/form-data; boundary=" + Boundary : "application/x-www-form-urlencoded" };
		public byte[] data
		{
			get
			{
				if (!Multipart) return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value)))));
				var m = new MemoryStream();
				void Put(string t) => m.Write(Encoding.UTF8.GetBytes(t));
				foreach (var f in fields)
				{
					Put("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.file == null ? "" : "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime) + "\r\n\r\n");
					m.Write(f.value); Put("\r\n");
				}
				Put("--" + Boundary + "--\r\n");
				return m.ToArray();
			}
		}
	}

	// Its content is read by AssetBundle.Reader (bundle bytes, asset name), which another part supplies; without it Load gives null.
	public class AssetBundle : Object
	{
		internal byte[] data;
		public Object Load(string name) => data == null ? null : BundleFormat.Read(data, name);
		/// <summary>
		/// unloadAllLoadedObjects is ignored and objects already loaded from the bundle stay alive,
		/// where Unity destroys them when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { data = null; dead = true; }
	}
}
