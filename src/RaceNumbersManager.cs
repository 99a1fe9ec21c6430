/*
 * Finds the serialized race-number entry that matches the current pick mode's color and
 * difficulty, for entries whose star mode equals RaceMode.Stars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RaceNumbersManager
{
	public List<RaceNumber> raceNumbers = new List<RaceNumber>();

	public RaceNumber Get(Race race)
	{
		PickRaceMode pickMode = Race.pickRaceMode;
		foreach (var number in raceNumbers)
		{
			// The first matching entry wins, so later duplicates are never returned.
			if(number.color == pickMode.raceColor &&
				number.raceChereps == pickMode.difficultyStars &&
				number.raceStar == RaceMode.Stars)
				return number;
		}

		// With no match the method throws instead of returning null.
		throw new NotImplementedException("Race number for cherep is not available: color - " + pickMode.raceColor + ", difficulty: " + pickMode.difficultyStars);
	}
}

[Serializable]
public class RaceNumber
{
	public RaceColor color;
	public int raceChereps;
	public int raceStar;
	public int money;
	public int exp;
}
