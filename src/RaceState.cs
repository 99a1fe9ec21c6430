public enum RaceState
{
	Idle,
	Playing,
	Racing,
	Paused,
	Killed,
	Finished,
	Aborted
}
