/*
 * Mission kinds as bit flags, so several can be combined with |.
 */
using System;

namespace Constants
{
	[Flags]
	public enum MissionType
	{
		Distance = 1,
		TimeTrial = 2,
		Erasing = 4,
		FreeRide = 8
	}
}
