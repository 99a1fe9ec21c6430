using System;

/// <summary>
/// Draws the tier and difficulty of a random mission pick.
/// </summary>
public class RandomMissionRandomizator
{
	const int MAX_DIFFICULTY = 5;

	static RandomMissionRandomizator instance;

	public static RandomMissionRandomizator Instance
	{
		get { return instance ?? (instance = new RandomMissionRandomizator()); }
	}

	/// <summary>
	/// Any colour and difficulty 1 to 5, the range of the TimeTrialSettings tables.
	/// </summary>
	public TierMission GetTierMission()
	{
		return new TierMission
		{
			color = (RaceColor)UnityEngine.Random.Range(0, Enum.GetValues(typeof(RaceColor)).Length),
			difficulty = UnityEngine.Random.Range(1, MAX_DIFFICULTY + 1)
		};
	}
}
