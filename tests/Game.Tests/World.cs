using System;
using System.IO;
using Parse;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh world for each test: its own data folder, and the game server stand-in on a free loopback port.
public static class World
{
	static GameServer.Server server;

	public static GameServer.Server Server
	{
		get { return server ?? (server = new GameServer.Server(0, NewFolder())); }
	}

	public static string NewFolder()
	{
		var folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// Starts over in a new data folder (keep = the folder of an earlier start, for a second run).
	public static string Fresh(string keep = null)
	{
		var folder = keep ?? NewFolder();
		Host.Reset(folder);
		// The game's statics outlive a world: each test starts them as a fresh process has them.
		Loading.sceneName = null;
		Race.pickRaceMode = null;
		PickRaceMode.createdRandom = null;
		EldenexParametersInfo.info = null;
		PromocodeManager.rewards.Clear();
		ChangePlayerName.racesCount = 0;
		DataModel.isRegistering = false;
		Constants.Default.controllType = Constants.ControllType.WHEEL;
		Constants.Default.GameCameraSettings = Constants.CameraType.NEAR;
		Constants.Default.HDAndroid = false;
		MasterAudio.PlaylistMasterVolume = MasterAudio.MasterVolumeLevel = 1;
		LocalNotifications.Scheduled.Clear();
		JoinGroupShower.racesCount = VipWindowController.racesCount = 0;
		FB.Logout();
		Unibiller.TestPaid = false;
		NGUITools.soundVolume = 1;
		if (keep == null) ParseConfig.ServerValues.Clear();
		BoltNetwork.Shutdown();
		foreach (var hint in new[] { "firstRun", "showed" }) typeof(UseBrakeNotification).GetField(hint, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		// The combo singleton hooks the race manager of the world that made it.
		typeof(ComboManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		((System.Collections.IDictionary)typeof(AssetBundleManager).GetField("assetBundles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		// Open windows leave the list only when they hide; a world torn down leaves them behind.
		((System.Collections.IList)typeof(ME.Windows).GetField("windows", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		HTTPClient.Server = Server.Address;
		CountryUtils.LookupUrl = Server.Address + "/json";
		return folder;
	}

	// The player's start: the host's scenes, then Loading, run until the menu is up.
	public static string Boot(string keep = null)
	{
		var folder = Fresh(keep);
		Program.fast = true;
		GameScenes.Register();
		Application.LoadLevel(Constants.Scenes.LOADING);
		for (int i = 0; i < 900 && Application.loadedLevelName != Constants.Scenes.MENU; i++) Host.Step(1 / 30f);
		Host.Run(0.5f);
		return folder;
	}

	// A player's command, as typed into the host (click, tap, type, key, wait, ...).
	public static void Play(params string[] commands)
	{
		foreach (var command in commands) Program.Run(command);
	}
}
