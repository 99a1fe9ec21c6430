/// <summary>
/// Tier of a mission, from easy to hard.
/// </summary>
public enum RaceColor
{
	Green,
	Yellow,
	Red
}
