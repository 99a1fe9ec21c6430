using UnityEngine;

/// <summary>Hides its object once the player is logged in to the game service.</summary>
public class HideIfLoginedToSocial : MonoBehaviour
{
	void Start ()
	{
		if (SocialPlayer.IsLogined) {
			gameObject.SetActive (false);
		}
	}

	/// <summary>Starts the tutorial race.</summary>
	public static void ShowTutorial ()
	{
		Loading.sceneName = Constants.Scenes.RACE_TUTORIAL;
		Race.pickRaceMode = new PickRaceMode { missionType = Constants.MissionType.FreeRide };
		Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone ();
		DataModel.RaceManager.StartRace ();
		Loading.LoadLast ();
	}
}
