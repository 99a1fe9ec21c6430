// Stand-in for Master Audio (no audio here): volumes and buses keep their values; played sounds are recorded, nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public class GroupBus
{
	public string busName;
	public float volume = 1f;
}

public class MasterAudio : MonoBehaviour
{
	public static float MasterVolumeLevel { get; set; } = 1f;
	public static float PlaylistMasterVolume { get; set; } = 1f;
	public static readonly List<string> PlayedSounds = new List<string>();
	static readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();

	public static GroupBus GrabBusByName(string busName) => buses.TryGetValue(busName, out var b) ? b : buses[busName] = new GroupBus { busName = busName };

	public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
	{
		PlayedSounds.Add(sType);
		return true;
	}
}
