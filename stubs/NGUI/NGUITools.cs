// Stand-in for NGUI 3.x's NGUITools and Localization: sounds are recorded, texts come from the game's Localization.txt.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;
	public static readonly List<AudioClip> playedSounds = new List<AudioClip>();

	// No audio here: an audible sound is recorded in playedSounds.
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip != null && volume * soundVolume > 0.01f) playedSounds.Add(clip);
		return null;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

// Lines "key=text" ("\n" in a text is a line break); an unknown key gives the key back.
public static class Localization
{
	static Dictionary<string, string> table;

	public static string Get(string key)
	{
		if (table == null)
		{
			table = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Localization.txt");
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int i = line.IndexOf('=');
					if (i > 0) table[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
				}
		}
		return key != null && table.TryGetValue(key, out string text) ? text : key;
	}
}
