using UnityEngine;

/// <summary>
/// Rules of the running race: the car's speed becomes race distance, the race is lost when health
/// runs out, revives, a car off the road is put back on it, and the finish slows time down.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
	public static GamePlayManager instance;

	/// <summary>
	/// Closer than this to the left border the car is in the opposing lane.
	/// </summary>
	public float opposingLaneDistance = 5f;

	/// <summary>
	/// Race distance in km per unit of speed and second: speed 1 (30 m/s) covers 0.03 km a second.
	/// </summary>
	public float distancePerSpeed = 0.03f;

	/// <summary>
	/// Faster than this the time counts as time on speed.
	/// </summary>
	public float highSpeed = Constants.Default.SPEED_OVER_N;

	public float roadHeight = 0.5f;
	public float finishTimeScale = 0.3f;
	public GameObject networkCarLod;

	[HideInInspector]
	public UITexture bloodTexture;

	[HideInInspector]
	public UITexture glassTexture;

	private Race race;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		race = DataModel.RaceManager.CurrentRace;
		if (race != null)
		{
			race.HealthChangedEvent += OnHealthChanged;
		}
	}

	void OnDestroy()
	{
		if (race != null)
		{
			race.HealthChangedEvent -= OnHealthChanged;
		}
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Health at 0 kills a running race; the screen shows cracks and blood until a revive.
	/// </summary>
	void OnHealthChanged(Race race)
	{
		if (race.Health > 0f)
		{
			return;
		}
		if (race.Status == RaceState.Playing)
		{
			race.Kill();
		}
		ShowCrash(true);
	}

	void ShowCrash(bool show)
	{
		if (glassTexture != null)
		{
			glassTexture.enabled = show;
		}
		if (bloodTexture != null)
		{
			bloodTexture.enabled = show;
		}
	}

	public bool IsGameOver()
	{
		var race = DataModel.RaceManager.CurrentRace;
		return race == null || race.IsFinished || race.Status == RaceState.Killed;
	}

	/// <summary>
	/// Called every frame with the car's speed.
	/// </summary>
	public void SetDistance(float speed)
	{
		var race = DataModel.RaceManager.CurrentRace;
		race.AddDistance(speed * distancePerSpeed * Time.deltaTime);
		if (speed > highSpeed)
		{
			race.AddTimeOnSpeed(Time.deltaTime);
		}
	}

	public void SetPursuitLevel(int level)
	{
		if (CopStarsGuiManager.instance != null)
		{
			CopStarsGuiManager.instance.SetPursuitLevel(level);
		}
	}

	/// <summary>
	/// A successful revive restores health, clears the crash and closes the revive offer.
	/// </summary>
	public ReviveStatus ReviveCar(ReviveReason reason)
	{
		var status = DataModel.RaceManager.CurrentRace.Revive(reason);
		if (status == ReviveStatus.Success)
		{
			ShowCrash(false);
			ReviveManager.Instance.HideRevive();
		}
		return status;
	}

	/// <summary>
	/// Puts the car back on the road: moved sideways by side (positive is right), set on the road
	/// facing along it; a car that fell also loses its speed.
	/// </summary>
	public void ExtremeRevive(int side, bool keepSpeed)
	{
		CarControl control = LocalPlayer.instance.motor.control;
		Transform car = control.transform;
		Vector3 position = car.position - Vector3.Cross(control.splineDirection, Vector3.up) * side;
		position.y = roadHeight;
		car.position = position;
		if (control.splineDirection.sqrMagnitude > 0f)
		{
			car.rotation = Quaternion.LookRotation(control.splineDirection);
		}
		control.rigidbody.angularVelocity = Vector3.zero;
		if (!keepSpeed)
		{
			control.rigidbody.velocity = Vector3.zero;
		}
	}

	public void FinishEffect()
	{
		Time.timeScale = finishTimeScale;
	}
}
