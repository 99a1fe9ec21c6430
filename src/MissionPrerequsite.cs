using System;

/// <summary>
/// What a story mission asks of the player before it can be started.
/// </summary>
[Serializable]
public class MissionPrerequsite
{
	public int level;
	public int money;
	public int carRank;
	public BuyableItemType upgrade;
	public int upgradeLevel;

	/// <summary>
	/// The same checks WindowError.ShowPrerequisites lists when one fails.
	/// </summary>
	public bool IsPrerequisiteCompleted()
	{
		var info = DataModel.PlayerInfo;
		var inventory = DataModel.Inventory;
		return info.Level >= level
			&& info.Gold >= money
			&& inventory.CurrentCar.rank >= carRank
			&& (upgradeLevel <= 0 || inventory.IsCarUpgradeInInventory(upgrade, upgradeLevel));
	}
}
