// Idle, Playing and Racing are one state: the callers name the running race by all three.
public enum RaceState
{
	Playing,
	Idle = Playing,
	Racing = Playing,
	Paused,
	Killed,
	Finished,
	Aborted
}
