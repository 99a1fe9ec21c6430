/// <summary>
/// Outcome of a revive check: allowed, unaffordable, or none left.
/// </summary>
public enum ReviveStatus
{
	Success,
	NoGold,
	AllUsed
}
