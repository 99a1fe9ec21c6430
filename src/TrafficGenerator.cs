using UnityEngine;

/// <summary>
/// Road traffic of the race: density and speed of both directions, set by the race mode, and the
/// cop now chasing the player.
/// </summary>
public class TrafficGenerator : MonoBehaviour
{
	public static TrafficGenerator instance;

	public float TrafficDensity;
	public float TrafficSpeed;
	public float ReversedTrafficDensity;
	public float ReversedTrafficSpeed;

	[HideInInspector]
	public CopBotAi currentPursuitCop;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
