/*
 * Abstract base for a purchasable item: subclasses supply the bonus, price, delay cost and time,
 * and car compatibility, while the base derives slot indexes from itemType, checks the player's
 * level and reports purchases to analytics.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public abstract class BuyableItem : SerializableClass
{
	// Parameters specific to BuyableItem

	public BuyableItemType itemType;
	public string id = string.Empty;
	public ObscuredInt minLevel = 1;

	public abstract float ItemBonus { get; }
	
	public abstract Price Price { get; }
	public abstract Price DelayCost { get; }
	public abstract int DelaySeconds { get; }

	public abstract bool CanBeUsed(string carId);

	public int SlotIndex
	{
		get { return (int)itemType; }
	}

	public int UpgradeIndex
	{
		// Shifts the type value down by five, so a type whose value is 5 gives index 0 and lower
		// values go negative.
		get { return (int)itemType - 5; }
	}


	public virtual List<ItemProperty> GetProperties()
    {
		return new List<ItemProperty>();
    }

    protected BuyableItem()
	{
	}

	public bool MinLevelOk
	{
		get
		{
			// True once the player's level reaches minLevel, e.g. minLevel 1 passes from level 1
			// up.
			return minLevel <= DataModel.PlayerInfo.Level;
		}
	}

	public virtual bool IsUpgradeAvailable()
	{
		return false;
	}

	public virtual string UpgradeLevel
	{
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Overrides that extend purchase handling should call this base so the analytics buy event
	/// still fires.
	/// </summary>
	public virtual void MarkAsBought()
	{
		GameAnalyticsEvents.Buy(this);
	}
}

public class ItemProperty
{
	public readonly string value;
	public readonly string caption;
	public readonly string money;

	public ItemProperty(string caption, string value, string money = null)
	{
	    this.caption = caption;
		this.value = value;
		this.money = money;
	}
}
