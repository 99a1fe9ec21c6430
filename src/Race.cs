/*
 * Tracks one race's state and turns distance, time on lane, time at speed and near-miss money into
 * points, firing events as values change. Changes are accepted only while the race is Playing or
 * Killed and the new value actually differs. The gold payout comes from these totals, scaled by
 * the static raceCombos multipliers, plus a pursuit share when cops are enabled. Finish credits
 * that gold to the player, and each gold revive costs more than the last.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Race
{
	private float oldPos;
	private float accDelta;

	public readonly CarBuyableItem car;

	public event Action<Race> DistanceChangedEvent;
	public event Action<Race> HealthChangedEvent;
	public event Action<Race, int> NearMissMoneyChangedEvent;
	public event Action<Race, int> PointsChangedEvent;
	public event Action<Race> RaceStatusChanged;
	public event Action<Race, int> TimeOnLaneChangedEvent;

	private ObscuredInt coins;
	public ObscuredInt nearMissCombos;
	private ObscuredFloat health;
	private ObscuredInt reviveCount;
	private ObscuredFloat timeOnSpeed;

	public static RaceCombos raceCombos;
	public static PickRaceMode pickRaceMode;

	public Race(CarBuyableItem car)
	{
		ChangePlayerName.racesCount++;
		VipWindowController.racesCount++;
		JoinGroupShower.racesCount++;
		this.car = car;
		nearMissCombos = 0;
		if (raceCombos == null)
		{
			raceCombos = new RaceCombos();
		}
		// StartingHealth is the car's health times the health booster, and it caps every later
		// Health value.
		this.Health = StartingHealth = car.Health * raceCombos.healthBonus;
		if (EldenexParametersInfo.info != null)
		{
			Health = EldenexParametersInfo.info.health;
		}
		GameAnalyticsEvents.ReportStart(this, pickRaceMode);
		reviveCount = Constants.Default.REVIVE_COUNT;
		status = RaceState.Playing;
	}

	private int timeOnLaneInt;
	private int previousPoints;

	public void RegisterNearMiss(int comboLevel)
	{
		if (Status != RaceState.Playing)
		{
			return;
		}
		++nearMissCombos;
		ObscuredInt money = 0;
		// Example: combo 10 with rank 4 gives (int)(0.5*4*15) = 30; the result is clamped to
		// 1..300.
		int extraMoney = Mathf.Clamp((int)((comboLevel / 20f) * ((int)car.rank) * 15f), 1, 300);
		money += extraMoney;
		NearMissMoney += money;
	}

	#region General

	public string Id { get { return Application.loadedLevelName; } }

	RaceState status;
	public RaceState Status
	{
		get { return status; }
		set
		{
			status = value;
			RaceStatusChanged.CallCallback(this);
		}
	}

	public ObscuredInt TimeOnSpeedMoney
	{
		get
		{
			return (int)(TimeOnSpeed * Constants.Default.TIME_OVER_N_MULTIPLIER_MONEY);
		}
	}

	public float TimeOnSpeed
	{
		get { return timeOnSpeed; }
	}

	public void AddTimeOnSpeed(float delta)
	{
		if (!CanBeChanged(delta))
		{
			return;
		}
		timeOnSpeed += delta;
		AddPoints(delta * Constants.Default.TIME_OVER_N_SCORE_MULTIPLIER);
	}

	public ObscuredInt DistanceMoney
	{
		get
		{
			return (int)((float)Distance * Constants.Default.DISTANCE_MULTIPLIER_MONEY);
		}
	}

	public ObscuredFloat Distance { get; private set; }

	public void AddDistance(float delta)
	{
		if (!CanBeChanged(delta))
		{
			return;
		}

		Distance += delta;
		accDelta += delta;
		// Points and the event fire only after more than 0.02 of distance has built up since the
		// last report; accDelta carries the skipped deltas, so no points are lost.
		if ((float)Distance - oldPos > 0.02f)
		{
			oldPos = Distance;
			AddPoints(accDelta * Constants.Default.DISTANCE_SCORE_MULTIPLIER);
			accDelta = 0;

			DistanceChangedEvent.CallCallback(this);
		}
	}

	public float TimeOnLane { get; private set; }

	public void AddTimeOnLane(float delta)
	{

		if (!CanBeChanged(delta))
		{
			return;
		}
		TimeOnLane += delta;

		// Whole seconds crossed since the last call are reported: going from 1.9 to 3.2 reports 2
		// seconds.
		int newTimeInt = (int)TimeOnLane;
		int secondsGained = newTimeInt - timeOnLaneInt;
		timeOnLaneInt = newTimeInt;
		if (secondsGained > 0)
		{
			TimeOnLaneChangedEvent.CallCallback(this, secondsGained);
		}
		AddPoints(delta * Constants.Default.TIME_ON_LANE_SCORE_MULTIPLIER);
	}

	public ObscuredInt TimeOnLaneMoney
	{
		get
		{
			// Example: 2 seconds on lane gives 30^1.2 ≈ 59.2; with rank 10 the factor is 0.5,
			// giving 29 money.
			var scaledTime = Math.Pow((this.TimeOnLane * 15f),1.2f);
			double rankFactor = ((int)car.rank / 20.0);
			ObscuredInt money = (int)(rankFactor * scaledTime);
			return money;
		}
	}

	public float Health
	{
		get { return health; }

		set
		{
			if (!CanBeChanged(health, value))
			{
				return;
			}

			// Clamped to 0..StartingHealth; setting the current value was already rejected above,
			// so no event fires for it.
			health = Mathf.Clamp(value, 0, StartingHealth);
			HealthChangedEvent.CallCallback(this);
		}
	}

	public ObscuredInt NearMissMoney
	{
		get { return coins; }

		set
		{
			if (!CanBeChanged(coins, value))
			{
				return;
			}

			// The difference drives points and the event, so a decrease lowers Points without
			// raising PointsChanged.
			int delta = value - coins;
			coins = value;
			AddPoints(delta * Constants.Default.NEAR_MISS_SCORE_MULTIPLIER);

			NearMissMoneyChangedEvent.CallCallback(this, delta);
		}
	}

	public ObscuredFloat Points { get; private set; }

	void AddPoints(float delta)
	{
		Points += delta;
		// previousPoints advances only on gains, so after a drop the event waits until the
		// whole-number total passes its earlier high.
		int newPoints = (int)(float)Points;
		int pointsGained = newPoints - previousPoints;
		if (pointsGained > 0)
		{
			previousPoints = newPoints;
			PointsChangedEvent.CallCallback(this, pointsGained);
		}
	}

	public ObscuredFloat PointsWithBonus
	{
		get
		{
			return Points * car.CarBonus * raceCombos.pointsBonus;
		}
	}

	public ObscuredInt PursuitGold
	{
		get
		{
			// The pursuit share is pursuitLevel/10 of the boosted money and zero without cops.
			float pursuitGold = pickRaceMode.copsEnabled? ((float)pickRaceMode.pursuitLevel / 10) : 0;

			return (int)(((int)DistanceMoney + (int)TimeOnSpeedMoney + (int)NearMissMoney + (int)TimeOnLaneMoney) * raceCombos.goldBonus * pursuitGold);
		}
	}
	public ObscuredInt Gold
	{
		get
		{
			// Example: money parts summing to 100 with goldBonus 2 give 200, and pursuit level 5
			// adds 100*2*0.5 = 100, for 300.
			return (int)(((int)DistanceMoney + (int)TimeOnSpeedMoney + (int)NearMissMoney + (int)TimeOnLaneMoney) * raceCombos.goldBonus) + PursuitGold;
		}
	}

	public void Kill()
	{
		// Status is set first; Killed still accepts changes, so Health drops to 0 and
		// HealthChanged fires.
		Status = RaceState.Killed;
		Health = 0;
	}

	public void Abort()
	{
		Status = RaceState.Aborted;
		Health = 0;
	}

	public void Finish()
	{
		Status = RaceState.Finished;
		Health = 0;

		GameAnalyticsEvents.ReportFinish(this, RaceMode.Stars, pickRaceMode);

		var playerInfo = DataModel.PlayerInfo;
		// Gold is computed once at finish and added to the player's total.
		playerInfo.Gold += Gold;
	}

	public void Pause(bool pause)
	{
		Status = pause ? RaceState.Paused : RaceState.Playing;
	}

	#endregion

	#region Revive

	public ObscuredInt ReviveCost
	{
		get
		{
			// Each used revive lowers reviveCount and so raises this cost by one more REVIVE_COST.
			return Constants.Default.REVIVE_COST * (4 - reviveCount);
		}
	}

	public ReviveStatus CanRevive(ReviveReason reason)
	{
		// Tutorial scenes allow a revive whatever the remaining count or gold.
		if (Constants.Scenes.IsTutorial())
		{
			return ReviveStatus.Success;
		}
		if (reviveCount == 0)
		{
			return ReviveStatus.AllUsed;
		}

		if (reason == ReviveReason.Gold && ReviveCost > DataModel.PlayerInfo.Gold)
		{
			return ReviveStatus.NoGold;
		}

		return ReviveStatus.Success;
	}

	public ReviveStatus Revive(ReviveReason reason)
	{
		var result = CanRevive(reason);
		if (result != ReviveStatus.Success)
		{
			return result;
		}

		if (reason == ReviveReason.Gold)
		{
			var playerInfo = DataModel.PlayerInfo;
			playerInfo.Gold -= ReviveCost;
		}
		reviveCount--;

		// Health is restored while the pre-revive status is still in place, so the setter accepts
		// it only if that status is Playing or Killed.
		Health = StartingHealth;

		Status = RaceState.Playing;

		return ReviveStatus.Success;
	}

	#endregion

	#region Health

	public float StartingHealth { get; private set; }

	private bool CanBeChanged(object oldObj, object newObj)
	{
		// Equals compares the boxed values, so setting the current value is ignored.
		return (Status == RaceState.Playing || Status == RaceState.Killed) && !Equals(oldObj, newObj);
	}

	private bool CanBeChanged(float value)
	{
		return (Status == RaceState.Playing || Status == RaceState.Killed) && value != 0;
	}

	public bool IsFinished
	{ get { return Status == RaceState.Aborted || Status == RaceState.Finished; } }

	public void RepairCar()
	{
		Health = StartingHealth;
	}

	#endregion
}
