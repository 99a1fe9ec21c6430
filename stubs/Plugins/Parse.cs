// Stand-in for the Parse SDK for Unity 1.x (no backend here): an in-process store of objects and users, the cloud functions the game calls, and a config the host can fill; every call returns a completed task.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject : IEnumerable<KeyValuePair<string, object>>
	{
		internal static readonly List<ParseObject> Stored = new List<ParseObject>();
		readonly Dictionary<string, object> data = new Dictionary<string, object>();
		public ParseObject(string className) { ClassName = className; }
		public string ClassName { get; private set; }
		public string ObjectId { get; private set; }
		public IEnumerable<string> Keys => data.Keys;
		public object this[string key] { get => data[key]; set => data[key] = value; }
		public bool ContainsKey(string key) => data.ContainsKey(key);
		public T Get<T>(string key) => To<T>(data[key]);
		public bool TryGetValue<T>(string key, out T result) { var ok = data.TryGetValue(key, out var v); result = ok ? To<T>(v) : default; return ok; }
		/// <summary>
		/// The first save stores the object at once and gives it the id "obj" plus the store count.
		/// In the real SDK the server assigns the id.
		/// </summary>
		public Task SaveAsync() { if (ObjectId == null) { Stored.Add(this); ObjectId = "obj" + Stored.Count; } return Task.CompletedTask; }
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => data.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		internal static T To<T>(object v) => v is T t ? t : v == null ? default : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
	}

	public class ParseUser : ParseObject
	{
		string password;
		public ParseUser() : base("_User") { }
		public static ParseUser CurrentUser { get; internal set; }
		public static ParseQuery<ParseUser> Query => new ParseQuery<ParseUser>("_User");
		public string Username { get => ContainsKey("username") ? (string)this["username"] : null; set => this["username"] = value; }
		public string Password { set => password = value; }
		/// <summary>
		/// Nothing is checked here, and a username already in use is accepted. The real SignUpAsync
		/// fails when the username or password is missing or the name is taken.
		/// </summary>
		public Task SignUpAsync() { SaveAsync(); CurrentUser = this; return Task.CompletedTask; }
		public static void LogOut() => CurrentUser = null;
		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			var u = Stored.OfType<ParseUser>().FirstOrDefault(x => x.Username == username && x.password == password);
			// A wrong login fails with InvalidOperationException here. The real SDK fails with a
			// ParseException.
			if (u == null) return Task.FromException<ParseUser>(new InvalidOperationException("invalid login parameters"));
			return Task.FromResult(CurrentUser = u);
		}
	}

	// Signing in with a Facebook account: the Parse user of that Facebook id (made on the first sign-in) becomes the current user.
	public static class ParseFacebookUtils
	{
		public static Task<ParseUser> LogInAsync(string facebookId, string accessToken, DateTime expiration)
		{
			var u = ParseObject.Stored.OfType<ParseUser>().FirstOrDefault(x => x.ContainsKey("userId") && x["userId"]?.ToString() == facebookId);
			if (u == null) { u = new ParseUser(); u["userId"] = facebookId; u.SaveAsync(); }
			return Task.FromResult(ParseUser.CurrentUser = u);
		}
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		public ParseQuery(string className) { this.className = className; }
		public Task<IEnumerable<T>> FindAsync() => Task.FromResult<IEnumerable<T>>(ParseObject.Stored.OfType<T>().Where(o => o.ClassName == className).ToList());
	}

	// Cloud functions: users are kept as ParseUser objects keyed by their "userId" field.
	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			try { return Task.FromResult((T)Call(name, parameters)); }
			catch (Exception e) { return Task.FromException<T>(e); }
		}

		static ParseUser Find(object id) => ParseObject.Stored.OfType<ParseUser>().FirstOrDefault(u => u.ContainsKey("userId") && u["userId"]?.ToString() == id?.ToString());

		static ParseUser Upsert(object id)
		{
			var u = Find(id);
			if (u != null) return u;
			u = new ParseUser();
			u["userId"] = id;
			u.SaveAsync();
			return u;
		}

		static object Call(string name, IDictionary<string, object> p)
		{
			switch (name)
			{
				case "updateUser":
					var user = Upsert(p.TryGetValue("userId", out var id) ? id : p["id"]);
					foreach (var kv in p) user[kv.Key] = kv.Value;
					return user;
				case "updateWeeklyResult":
					user = Upsert(p["userId"]);
					user["result"] = p["result"];
					return user;
				case "getUserPrizes":
					return ((IEnumerable<string>)p["userIds"]).Append(p["userId"].ToString()).Distinct()
						.ToDictionary(i => i, i => Find(i) is ParseUser u && u.ContainsKey("result") ? u["result"] : null);
				case "getUsers":
					var key = p["orderKey"] as string;
					return ((IEnumerable<string>)p["userIds"]).Select(Find).Where(u => u != null)
						.OrderByDescending(u => key != null && u.ContainsKey(key) ? Convert.ToDouble(u[key], CultureInfo.InvariantCulture) : double.MinValue)
						.Cast<object>().ToList();
				default:
					throw new InvalidOperationException("no cloud function " + name);
			}
		}
	}

	public class ParseConfig
	{
		// What the server holds; the host or a test fills it, GetAsync fetches it into CurrentConfig.
		public static readonly Dictionary<string, object> ServerValues = new Dictionary<string, object>();
		readonly Dictionary<string, object> values;
		ParseConfig(IDictionary<string, object> values) { this.values = new Dictionary<string, object>(values); }
		public static ParseConfig CurrentConfig { get; private set; } = new ParseConfig(new Dictionary<string, object>());
		public static Task<ParseConfig> GetAsync() => Task.FromResult(CurrentConfig = new ParseConfig(ServerValues));
		/// <summary>
		/// A missing key gives default here. The real ParseConfig.Get throws KeyNotFoundException.
		/// </summary>
		public T Get<T>(string key) => values.TryGetValue(key, out var v) ? ParseObject.To<T>(v) : default;
		public bool TryGetValue<T>(string key, out T result) { var ok = values.TryGetValue(key, out var v); result = ok ? ParseObject.To<T>(v) : default; return ok; }
	}
}
