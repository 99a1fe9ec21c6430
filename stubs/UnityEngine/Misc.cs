// Stand-in for Unity 4's script attributes, Social (SocialPlatforms), the Android Java bridge and the UnityEngine.UI namespace (no engine here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
	}

	// Unity's Social API over an in-memory local user: achievements and scores are kept in the dictionaries below.
	public static class Social
	{
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public static bool AchievementsShown;
		public static ILocalUser localUser { get; } = new LocalUser();
		public static void LoadUsers(string[] userIds, Action<IUserProfile[]> callback) => callback?.Invoke(userIds.Select(id => (IUserProfile)new LocalUser { id = id, userName = id }).ToArray());
		/// <summary>
		/// ReportProgress and ReportScore only store the value, keeping the last one per id or
		/// board, and always report success; Unity hands them to the active social platform.
		/// </summary>
		public static void ReportProgress(string achievementId, double progress, Action<bool> callback) { Achievements[achievementId] = progress; callback?.Invoke(true); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Scores[board] = score; callback?.Invoke(true); }
		public static void ShowAchievementsUI() => AchievementsShown = true;

		class LocalUser : ILocalUser
		{
			public string userName { get; set; } = "Player";
			public string id { get; set; } = "local";
			public bool isFriend => false;
			public UserState state => UserState.Online;
			public Texture2D image => null;
			public IUserProfile[] friends => new IUserProfile[0];
			public bool authenticated { get; private set; }
			public bool underage => false;
			public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
			public void LoadFriends(Action<bool> callback) => callback?.Invoke(true);
		}
	}

	// The Android activity: package name and version come from Host.AndroidPackage/AndroidVersionName/AndroidVersionCode.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>
		/// Only getPackageManager, getPackageName and getPackageInfo give a value; any other method
		/// gives default(T) and makes no Java call, where Unity invokes the named Java method.
		/// </summary>
		public T Call<T>(string method, params object[] args) => (T)(method switch
		{
			"getPackageManager" => (object)new AndroidJavaObject("android.content.pm.PackageManager"),
			"getPackageName" => Host.AndroidPackage,
			"getPackageInfo" => new AndroidJavaObject("android.content.pm.PackageInfo"),
			_ => default(T)
		});
		public void Call(string method, params object[] args) { }
		public T Get<T>(string field) => (T)(field switch { "versionCode" => Host.AndroidVersionCode, "versionName" => Host.AndroidVersionName, _ => (object)default(T) });
		public T GetStatic<T>(string field) => field == "currentActivity" ? (T)(object)new AndroidJavaObject("android.app.Activity") : default;
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
	public interface IUserProfile { string userName { get; } string id { get; } bool isFriend { get; } UserState state { get; } Texture2D image { get; } }
	public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> callback); void LoadFriends(Action<bool> callback); IUserProfile[] friends { get; } bool authenticated { get; } bool underage { get; } }
}

namespace UnityEngine.UI
{
	static class Namespace { }
}
