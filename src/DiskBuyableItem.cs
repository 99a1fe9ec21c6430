/*
 * Wheel-disk part holding the disk transform to show and a fuel bonus field; its only listed
 * property is the item bonus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DiskBuyableItem : PartBuyableItem
{
	public Transform disk;
	public float fuelBonus = 1f;

    public DiskBuyableItem()
    {
        itemType = BuyableItemType.Disk;
    }

	public override List<ItemProperty> GetProperties()
	{
	    return new List<ItemProperty> {new ItemProperty("BonusKey", ((float) itemBonus).PlusPercent())};
	}
}
