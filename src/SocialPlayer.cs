using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The device's game service (login, achievements) through Unity's Social; off a mobile device the
/// game's own EditorLocalUser stands for the player. Race results go to the game server.
/// </summary>
public class SocialPlayer
{
	static readonly ILocalUser editorUser = new EditorLocalUser ();

	static ILocalUser LocalUser {
		get { return Application.isMobilePlatform ? Social.localUser : editorUser; }
	}

	public static bool IsLogined {
		get { return LocalUser.authenticated; }
	}

	/// <summary>On success the achievements earned so far are sent again.</summary>
	public static void Login (Action<bool> callback)
	{
		LocalUser.Authenticate (result => {
			var actions = UnityEngine.Object.FindObjectOfType<UserActionsManager> ();
			if (result && actions != null) {
				actions.UpdateActions ();
			}
			callback.CallCallback (result);
		});
	}

	public static void OpenAchievements ()
	{
		if (IsLogined) {
			Social.ShowAchievementsUI ();
			return;
		}
		Login (result => {
			if (result) {
				Social.ShowAchievementsUI ();
			}
		});
	}

	public static void TryToReport (string achievementKey)
	{
		if (IsLogined && !string.IsNullOrEmpty (achievementKey)) {
			Social.ReportProgress (achievementKey, 100.0, null);
		}
	}

	/// <summary>Pushes the finished race's points with the player's summary to the server's highscores.</summary>
	public static void UpdateOnFinish ()
	{
		Race race = DataModel.RaceManager.CurrentRace;
		GameServerClient.PushHighscore (race.Id, (int)race.PointsWithBonus, DataModel.PersonalizationManager.UserInformation, null);
	}
}
