// Stand-in for the Unbiased Time plug-in (cheat-proof device time): the device clock.
using System;

public class UnbiasedTime
{
	public static UnbiasedTime Instance { get; } = new UnbiasedTime();
	public DateTime Now() => DateTime.Now;
}
