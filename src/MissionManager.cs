using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story missions in their order; the player's progress is the mission index kept by UserActionsManager.
/// Lives on the kept DataModel object (or keeps itself), so the race scenes reach it too.
/// </summary>
public class MissionManager : MonoBehaviour
{
	public static MissionManager Instance { get; private set; }

	public List<PickRaceMode> missions = new List<PickRaceMode>();

	/// <summary>
	/// After the last mission the last one stays current.
	/// </summary>
	public static PickRaceMode CurrentMission
	{
		get { return Instance.missions[Mathf.Min(Progress.MissionIndex, Instance.missions.Count - 1)]; }
	}

	static UserActionsManager Progress
	{
		get { return DataModel.Instance.GetComponent<UserActionsManager>(); }
	}

	void Awake()
	{
		if (Instance != null) return;
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public int FindIndex(PickRaceMode pick)
	{
		return missions.IndexOf(pick);
	}

	/// <summary>
	/// Only finishing the current mission opens the next one.
	/// </summary>
	public void IncreaseMission(PickRaceMode pick)
	{
		if (FindIndex(pick) == Progress.MissionIndex) Progress.IncreaseMission();
	}
}
