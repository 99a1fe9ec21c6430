/*
 * Opens the player-name window once the player has finished more than two races, has not confirmed
 * a name change in prefs and still has the name "Player"; it never opens on the WP8 player.
 */
using UnityEngine;

public class ChangePlayerName : MonoBehaviour {

	/// <summary>
	/// Static race counter checked at Start; it starts at 0.
	/// </summary>
	public static int racesCount = 0;

	const string CHANGE_NAME="changeName";

	void Start () {
		if (Application.platform == RuntimePlatform.WP8Player)
			return;

		bool changeConfirmed = PlayerPrefs.GetInt (CHANGE_NAME, 0) == 1;
		bool nameChanged = !DataModel.PlayerInfo.PlayerName.Equals ("Player");

		if (!nameChanged && !changeConfirmed && racesCount > 2) {
			ME.Windows.Show (ME.Windows.WindowType.PlayerNameWindow);
		}
	}
}
