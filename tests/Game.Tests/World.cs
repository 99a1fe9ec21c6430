using System;
using System.IO;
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
		HTTPClient.Server = Server.Address;
		CountryUtils.LookupUrl = Server.Address + "/json";
		return folder;
	}
}
