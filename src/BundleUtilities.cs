/*
 * Reads the running app's Android package details through Unity's Java bridge. The current
 * activity comes from UnityPlayer, and its package manager returns the package info that holds
 * versionName and versionCode. Every property access looks up the activity again and makes fresh
 * Java calls, so these properties rely on running on Android.
 */
using System;
using UnityEngine;

public class BundleUtilities
{
	public BundleUtilities()
	{
	}
	
	public static string BundleIdentifier {
		get{
			return CurrentActivity.Call< string >("getPackageName"); 
		}
	}

	public static string BundleLink {
		get{
			return "https://link.example/trafficnation";
		}
	}
	
	public static string BundleVersion
	{
		get{
			AndroidJavaObject currentActivity = CurrentActivity;
			String packageName = currentActivity.Call< String >("getPackageName"); 
			AndroidJavaObject packageInfo = GetPackageInfo(packageName, currentActivity);
			return packageInfo.Get<string>("versionName");
		}
	}

	public static int BundleVersionCode
	{
		get{
			AndroidJavaObject currentActivity = CurrentActivity;
			String packageName = currentActivity.Call< String >("getPackageName"); 
			AndroidJavaObject packageInfo = GetPackageInfo(packageName, currentActivity);
			return packageInfo.Get<int>("versionCode");
		}
	}

	private static AndroidJavaObject CurrentActivity{
		get {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			return unityPlayer.GetStatic< AndroidJavaObject > ("currentActivity"); 
		}
	}

	/// <summary>
	/// When no activity is passed, the current one is fetched. The options value is passed as the
	/// flags argument of getPackageInfo and is 0 by default.
	/// </summary>
	private static AndroidJavaObject GetPackageInfo(string packageName, AndroidJavaObject mCurrentActivity = null, int options = 0)
	{
		if(mCurrentActivity == null)
		{
			mCurrentActivity = CurrentActivity;
		}

		return mCurrentActivity.Call<AndroidJavaObject>("getPackageManager")
				.Call <AndroidJavaObject>("getPackageInfo", packageName, options);
	}
}
