/// <summary>
/// The race tracks, numbered from 0 without gaps.
/// </summary>
public enum RaceMap
{
	CityDay,
	CityNight,
	DesertDay,
	DesertNight,
	WinterDay,
	WinterNight
}
