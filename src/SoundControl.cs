/*
 * Applies master volume once in Awake, then for in-game sounds multiplies by the DriveSounds bus
 * each frame: 0.8, master 0.5, bus 0.5 gives 0.2.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundControl : MonoBehaviour {

    GroupBus ingamebus;
    public bool isIngameSound = true;
    float startVolume;

	void Awake () {
        audio.volume *= MasterAudio.MasterVolumeLevel;
        startVolume = audio.volume;

        ingamebus = MasterAudio.GrabBusByName("DriveSounds");
	}
	
	void Update () {
        if (isIngameSound)
        {
            audio.volume = startVolume * ingamebus.volume;
        }
	}
}
