using UnityEngine;

/// <summary>Opens the game's page in the store.</summary>
public class RateMeController
{
	static RateMeController instance;

	public static RateMeController Instance {
		get { return instance ?? (instance = new RateMeController ()); }
	}

	public void OpenURL ()
	{
		Application.OpenURL ("market://details?id=" + BundleUtilities.BundleIdentifier);
	}
}
