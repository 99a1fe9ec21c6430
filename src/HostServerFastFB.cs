using UnityEngine;

/// <summary>Hosts a realtime game under the player's own name.</summary>
public class HostServerFastFB : MonoBehaviour
{
	public string sessionName;

	void OnClick ()
	{
		DataModel.Multiplayer.CreateGame (sessionName);
	}
}
