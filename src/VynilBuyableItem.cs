/*
 * Vynil part naming the texture to load; its only listed property is the item bonus.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class VynilBuyableItem : PartBuyableItem
{
	public string textureName;

    public VynilBuyableItem()
    {
        itemType = BuyableItemType.Vynil;
    }

	public override List<ItemProperty> GetProperties()
	{
	    return new List<ItemProperty> {new ItemProperty("BonusKey", ((float) itemBonus).PlusPercent())};
	}
}
