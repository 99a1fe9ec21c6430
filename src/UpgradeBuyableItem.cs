/*
 * A one-time booster purchase that multiplies the player's race combo for its booster type.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UpgradeBuyableItem : PartBuyableItem
{
    public BoosterType booster;

    public string localizationKey;
    public float bonus = 2;

    protected UpgradeBuyableItem()
    {
        itemType = BuyableItemType.Upgrade;
    }

    public override void MarkAsBought()
    {
        var info = DataModel.PlayerInfo;
        // The combo is multiplied before the player info is marked changed, then the item goes
        // into the inventory and the purchase is reported to analytics.
        info.raceCombos.Multiply(booster, bonus);
        info.MarkAsChanged();
        DataModel.Inventory.AddItem(this);
        GameAnalyticsEvents.Buy(this);   
    }

    public override List<ItemProperty> GetProperties()
    {
        // Lists the boost and a fixed ads-off line.
        return new List<ItemProperty>
        {
            new ItemProperty(localizationKey, bonus.PlusPercent()),
            new ItemProperty("AdsKey", Localization.Get("OffKey"))
        };
    }
}
