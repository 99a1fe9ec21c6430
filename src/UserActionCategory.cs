/// <summary>
/// What an achievement or a mission goal counts.
/// </summary>
public enum UserActionCategory
{
	NearMiss,
	OncomingLane,
	Points,
	Combo,
	BuyCar
}
