/*
 * Runs a one-to-one realtime match through RealTime, with this object as listener. A successful
 * room connection records both participant ids, hides the last open window and loads the network
 * level with a free-ride race; a failed one shows only the error window. Other stays null until
 * then, so sending needs a connected room.
 */
using System.Text;
using RealtimeMultiplayer;
using UnityEngine;

/// <summary>
/// One-to-one realtime game: once the room is connected the network race starts; commands from
/// the other participant are delivered to NetworkPoint by name.
/// </summary>
public class Multiplayer : IRealTimeListener
{
	public Participant Me { get; private set; }
	public Participant Other { get; private set; }

	public void CreateQuickGame (MultiplayerType type)
	{
		RealTime.CreateQuickGame (1, 1, (uint)type, this);
	}

	public void CreateGame (string sessionName)
	{
		RealTime.Join (sessionName, this);
	}

	public void SendCommandToOtherone (string command, string value, bool reliable)
	{
		// Command and value travel as one UTF-8 text joined by a newline; the receiver splits at
		// the first newline only, so a command must not contain one.
		RealTime.SendMessage (reliable, Other.ParticipantId, Encoding.UTF8.GetBytes (command + "\n" + value));
	}

	public void OnRoomConnected (bool success)
	{
		if (!success) {
			WindowError.ShowText ();
			return;
		}
		Me = new Participant (RealTime.SelfId);
		Other = new Participant (RealTime.OtherId);
		var window = ME.Windows.GetLastWindow ();
		if (window != null) {
			window.Hide (0f);
		}

		Loading.sceneName = "network_level";
		Race.pickRaceMode = new PickRaceMode { missionType = Constants.MissionType.FreeRide };
		Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone ();
		DataModel.RaceManager.StartRace ();
		Loading.LoadScene ("network_level");
	}

	public void OnMessageReceived (bool reliable, string senderId, byte[] data)
	{
		if (NetworkPoint.Instance == null) {
			return;
		}
		string[] message = Encoding.UTF8.GetString (data).Split (new char[] { '\n' }, 2);
		NetworkPoint.Instance.gameObject.SendMessage (message [0], message [1]);
	}
}
