using UnityEngine;

/// <summary>
/// After a crash it offers a revive through the revive buttons (each counts down); when none is
/// left, the offer runs out or the race ends, it opens the finish window, once.
/// </summary>
public class ReviveManager : MonoBehaviour
{
	public static ReviveManager Instance { get; private set; }

	/// <summary>
	/// The revive buttons (reviveButtonTime), active while a revive is offered.
	/// </summary>
	public GameObject[] reviveButtons = new GameObject[0];

	private Race race;
	private bool finishShown;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		race = DataModel.RaceManager.CurrentRace;
		if (race != null)
		{
			race.RaceStatusChanged += OnRaceStatusChanged;
		}
	}

	void OnDestroy()
	{
		if (race != null)
		{
			race.RaceStatusChanged -= OnRaceStatusChanged;
		}
		if (Instance == this)
		{
			Instance = null;
		}
	}

	void OnRaceStatusChanged(Race race)
	{
		if (race.Status != RaceState.Killed || finishShown)
		{
			return;
		}
		if (race.CanRevive(ReviveReason.Ok) == ReviveStatus.AllUsed)
		{
			HideAndShowFinishWindow(false);
		}
		else
		{
			ShowRevive(true);
		}
	}

	void ShowRevive(bool show)
	{
		foreach (var button in reviveButtons)
		{
			button.SetActive(show);
		}
	}

	public void HideRevive()
	{
		ShowRevive(false);
	}

	/// <summary>
	/// The offer stops counting while the revive video plays; the video's end revives the car.
	/// </summary>
	public void WaitForContinue()
	{
		ShowRevive(false);
	}

	/// <summary>
	/// finished: the race reached its end (true) or was lost (false); both close the revive offer and
	/// open the finish window, which finishes the race.
	/// </summary>
	public void HideAndShowFinishWindow(bool finished)
	{
		ShowRevive(false);
		if (finishShown)
		{
			return;
		}
		finishShown = true;
		ME.Windows.Show(ME.Windows.WindowType.FinishGame);
	}
}
