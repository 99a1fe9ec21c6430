using UnityEngine;

/// <summary>
/// The reward window of a level-up or a mission: Show opens it with the gold and premium gold that
/// were credited.
/// </summary>
public class GoldForLevelupAmount : MonoBehaviour
{
	public enum RewardType
	{
		LEVELUP,
		MISSION_REWARD
	}

	private static int gold;
	private static int premium;
	private static RewardType rewardType;

	public UILabel titleLabel;
	public UILabel goldLabel;
	public UILabel premiumLabel;

	public static void Show(int gold, int premium, RewardType type)
	{
		GoldForLevelupAmount.gold = gold;
		GoldForLevelupAmount.premium = premium;
		rewardType = type;
		ME.Windows.Show(ME.Windows.WindowType.GoldForLevelUpWindow);
	}

	void Start()
	{
		titleLabel.text = Localization.Get(rewardType == RewardType.LEVELUP ? "LevelKey" : "MissionCompletedKey");
		goldLabel.text = gold.ToString();
		premiumLabel.text = premium.ToString();
	}
}
