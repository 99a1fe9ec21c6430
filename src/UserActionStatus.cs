/// <summary>
/// Progress state of an achievement or mission goal: active, done, or bought.
/// </summary>
public enum UserActionStatus
{
	Active,
	Done,
	Bought
}
