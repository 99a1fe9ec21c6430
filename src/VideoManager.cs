/*
 * Thin wrapper over Unity Ads: it checks whether the default placement is ready and shows it,
 * passing the result to callback.
 */
using System;
using UnityEngine.Advertisements;

/// <summary>Rewarded videos through Unity Ads.</summary>
public class VideoManager
{
	public static bool CanShowVideo ()
	{
		return Advertisement.IsReady ();
	}

	public static void ShowVideo (Action<ShowResult> callback)
	{
		Advertisement.Show (null, new ShowOptions { resultCallback = callback });
	}
}
