// Stand-in for the Facebook SDK for Unity 6.x (no network here): one fixed stand-in user, logged out until Login; API answers the graph queries the game makes from that user.
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public enum HttpMethod { GET, POST, DELETE }

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; set; }
}

public static class FB
{
	public const string StandInUserId = "100000000000001", StandInUserName = "Stand-in User";
	public static string AppId { get; set; } = "0";
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId => IsLoggedIn ? StandInUserId : "";
	public static string AccessToken => IsLoggedIn ? "stand-in-token" : "";
	// What was posted: each Feed call's arguments, and the photos uploaded to /me/photos.
	public static readonly List<Dictionary<string, string>> Feeds = new List<Dictionary<string, string>>();
	public static readonly List<object> Photos = new List<object>();

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null) { IsInitialized = true; onInitComplete?.Invoke(); }

	/// <summary>
	/// Login succeeds at once with no dialog, calls back before returning and ignores the scope,
	/// while the SDK shows a login dialog and grants only the permissions asked for.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		callback?.Invoke(new FBResult(Json.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId }, { "access_token", AccessToken } })));
	}

	public static void Logout() => IsLoggedIn = false;

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null) => callback?.Invoke(Answer(query, method, formData));

	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData) => callback?.Invoke(Answer(query, method, formData));

	/// <summary>
	/// No dialog is shown, and only the first six arguments are recorded; mediaSource, actionName,
	/// actionLink, reference and properties are ignored in this stub, whereas the SDK opens a feed
	/// dialog for the user.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Feeds.Add(new Dictionary<string, string> { { "toId", toId }, { "link", link }, { "linkName", linkName }, { "linkCaption", linkCaption }, { "linkDescription", linkDescription }, { "picture", picture } });
		callback?.Invoke(new FBResult(Json.Serialize(new Dictionary<string, object> { { "id", StandInUserId + "_" + Feeds.Count } })));
	}

	static Dictionary<string, object> Picture(string id) => new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", BlankPicture() }, { "is_silhouette", false } } } };

	// pictures are blank placeholders in the data folder, so fetching them stays on this machine
	static string BlankPicture()
	{
		var file = System.IO.Path.Combine(Application.persistentDataPath, "fb_picture.png");
		if (!System.IO.File.Exists(file)) System.IO.File.WriteAllBytes(file, new Texture2D(50, 50).EncodeToPNG());
		return "file://" + file;
	}

	static FBResult Answer(string query, HttpMethod method, object formData)
	{
		if (!IsLoggedIn) return new FBResult("", "not logged in");
		var parts = query.Split('?');
		var seg = parts[0].Trim('/').Split('/');
		if (seg[0] == "me") seg[0] = StandInUserId;
		var path = string.Join("/", seg);
		var fields = parts.Length > 1 ? parts[1] : "";
		var empty = new Dictionary<string, object> { { "data", new List<object>() } };
		object answer;
		if (path == StandInUserId + "/photos" && method == HttpMethod.POST)
		{
			Photos.Add(formData);
			answer = new Dictionary<string, object> { { "id", "photo_" + Photos.Count }, { "post_id", StandInUserId + "_photo_" + Photos.Count } };
		}
		else if (seg.Length == 2 && seg[1] == "picture") answer = Picture(seg[0]);
		else if (seg.Length == 2 && (seg[1] == "friends" || seg[1] == "scores")) answer = empty;
		else if (path == StandInUserId)
		{
			var me = new Dictionary<string, object> { { "id", StandInUserId }, { "name", StandInUserName }, { "first_name", "Stand-in" }, { "last_name", "User" } };
			if (fields.Contains("friends")) me["friends"] = empty;
			if (fields.Contains("picture")) me["picture"] = Picture(StandInUserId);
			answer = me;
		}
		else if (path.StartsWith("photo_")) answer = new Dictionary<string, object> { { "id", path }, { "source", BlankPicture() } };
		else return new FBResult("", "unsupported request " + query);
		// A picture request gets JSON data and also a blank 50x50 texture in this stub, whereas
		// the Graph API answers such a request with the image itself unless redirect=false is
		// given, and with JSON only then.
		return new FBResult(Json.Serialize(answer)) { Texture = seg[seg.Length - 1] == "picture" ? new Texture2D(50, 50) : null };
	}
}
