/// <summary>
/// Tier and difficulty (1 to 5) of a random mission.
/// </summary>
public class TierMission
{
	public RaceColor color;
	public int difficulty;
}
