/// <summary>
/// What a race booster multiplies.
/// </summary>
public enum BoosterType
{
	Health,
	Money,
	Scores
}
