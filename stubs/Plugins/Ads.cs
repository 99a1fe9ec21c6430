// Stand-in for the Google Mobile Ads plug-in and the Unity Ads package (no ad network here): an ad is always there and is watched to the end.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public InterstitialAd(string adUnitId) { }
		/// <summary>
		/// AdLoaded fires inside LoadAd in this stub, before LoadAd returns, while the real plug-in
		/// loads over the network and raises its events later.
		/// </summary>
		public void LoadAd(AdRequest request) { loaded = true; AdLoaded?.Invoke(this, EventArgs.Empty); }
		public bool IsLoaded() => loaded;
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			AdOpened?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
		public void Destroy() => loaded = false;
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }
		public static void Initialize(string appId, bool testMode = false) => isInitialized = true;
		public static bool isReady(string zoneId = null) => true;
		public static bool IsReady(string placementId = null) => true;
		public static void Show(string zoneId = null, ShowOptions options = null) => options?.resultCallback?.Invoke(ShowResult.Finished);
	}
}
