using UnityEngine;

/// <summary>Joins the realtime game hosted under the chosen friend's name.</summary>
public class JoinFastFB : MonoBehaviour
{
	public string sessionName;

	void OnClick ()
	{
		DataModel.Multiplayer.CreateGame (sessionName);
	}
}
