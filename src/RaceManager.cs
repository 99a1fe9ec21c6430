using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Owns the current race: starts, pauses, finishes and leaves it, and keeps the best run, saved
/// under Prefs.RACE_MANAGER (the finish window pushes the highscore through SocialPlayer).
/// </summary>
public class RaceManager
{
	/// <summary>
	/// The scene of each RaceMap value, in the enum's order.
	/// </summary>
	private static readonly string[] maps =
	{
		Constants.Scenes.RACE_CITY_DAY, Constants.Scenes.RACE_CITY_NIGHT,
		Constants.Scenes.RACE_DESERT_DAY, Constants.Scenes.RACE_DESERT_NIGHT,
		Constants.Scenes.RACE_WINTER_DAY, Constants.Scenes.RACE_WINTER_NIGHT
	};

	private readonly BestStats bestStats = new BestStats();
	private UserActionsManager actions;

	public event Action<RaceManager, Race> RaceChanged;

	public Race CurrentRace { get; private set; }

	public RaceManager()
	{
		if (PlayerPrefs.HasKey(Constants.Prefs.RACE_MANAGER))
		{
			bestStats.Load(Json.Deserialize(PlayerPrefs.GetString(Constants.Prefs.RACE_MANAGER)) as Dictionary<string, object>);
		}
	}

	public static string MapForResult(RaceMap map)
	{
		return MapForResult((int)map);
	}

	public static string MapForResult(int map)
	{
		return maps[map % maps.Length];
	}

	/// <summary>
	/// A new race with the current car; the race scene is loaded by the caller.
	/// </summary>
	public void StartRace()
	{
		PauseManager.setPause(false, false);
		CurrentRace = new Race(DataModel.Inventory.CurrentCar);
		// Achievements and mission goals follow what the race reports.
		actions = UnityEngine.Object.FindObjectOfType<UserActionsManager>();
		if (actions != null)
		{
			CurrentRace.PointsChangedEvent += (race, points) => actions.RegisterEvent(UserActionCategory.Points, points);
			CurrentRace.TimeOnLaneChangedEvent += (race, seconds) => actions.RegisterEvent(UserActionCategory.OncomingLane, seconds);
			CurrentRace.NearMissMoneyChangedEvent += (race, money) => actions.RegisterEvent(UserActionCategory.NearMiss, 1);
			ComboManager.getInstance().OnNMComboAppear -= RegisterCombo;
			ComboManager.getInstance().OnNMComboAppear += RegisterCombo;
		}
		RaceChanged.CallCallback(this, CurrentRace);
	}

	void RegisterCombo(int combo)
	{
		actions.RegisterEvent(UserActionCategory.Combo, combo);
	}

	/// <summary>
	/// Finishes the race once (its gold is credited then); a new best run is saved.
	/// </summary>
	public void FinishRace()
	{
		var race = CurrentRace;
		if (race == null || race.IsFinished)
		{
			return;
		}
		race.Finish();
		if (bestStats.UpdateStats(race))
		{
			SaveBestStats();
		}
	}

	/// <summary>
	/// Leaves for the menu: an unfinished race is aborted, the pause ends and open windows close.
	/// </summary>
	public void ExitRace()
	{
		if (CurrentRace != null && !CurrentRace.IsFinished)
		{
			CurrentRace.Abort();
		}
		PauseManager.setPause(false, true);
		for (int i = ME.Windows.GetCountCreated() - 1; i >= 0; i--)
		{
			ME.Windows.GetWindow(i).Hide();
		}
		Loading.LoadScene(Constants.Scenes.MENU);
	}

	/// <summary>
	/// A finished or crashed race is neither paused nor resumed.
	/// </summary>
	public void PauseRace(bool pause)
	{
		var race = CurrentRace;
		if (race == null || race.IsFinished || race.Status == RaceState.Killed)
		{
			return;
		}
		race.Pause(pause);
	}

	private void SaveBestStats()
	{
		PlayerPrefs.SetString(Constants.Prefs.RACE_MANAGER, Json.Serialize(bestStats.Save()));
	}
}
