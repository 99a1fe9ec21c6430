/// <summary>
/// How progress is counted: the latest count of a race, the sum of all races, or the sum within one race.
/// </summary>
public enum UserActionCheckerType
{
	OneRaceMax,
	Sum,
	SumOneRace
}
